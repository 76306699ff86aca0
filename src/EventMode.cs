using System;

namespace ShapeMotion
{
	/// <summary>
	/// NoEvents tells the value handlers to ignore changes made by the code itself.
	/// </summary>
	public enum EventMode
	{
		Normal,
		NoEvents
	}
}
