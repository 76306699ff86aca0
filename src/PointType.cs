using System;

namespace ShapeMotion
{
	/// <summary>
	/// How the edge from a point to the next one is drawn. A plain corner point is Position,
	/// also named Straight, and is the default value; Curve draws a Bezier through the point's
	/// two handles.
	/// </summary>
	public enum PointType
	{
		Position = 0,
		Straight = Position,
		Curve
	}
}
