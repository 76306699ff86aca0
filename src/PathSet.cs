using System;
using System.Xml.Serialization;

namespace ShapeMotion
{
	/// <summary>
	/// The saved form of every line (.xpa): one PolyAnim entry a line, with its key points.
	/// </summary>
	[ Serializable() ]
	[ XmlRoot( "PathSet" ) ]
	public class PathSet
	{
		[ XmlElement( "PolyAnim" ) ]
		public PathSetPolyAnim[] PolyAnim;
	}

	[ Serializable() ]
	public class PathSetPolyAnim
	{
		public string Name;
		public string PolyCount;
		public string PolySpacing;

		[ XmlElement( "KeyPoint" ) ]
		public PathSetKeyPoint[] KeyPoint;
	}

	[ Serializable() ]
	public class PathSetKeyPoint
	{
		public float X;
		public float Y;
		public float SizeX;
		public float SizeY;
		public float Rotation;
		public bool TweenSize;
		public bool TweenRotate;
		public int FrameCount;
		public float PolyOffsetX;
		public float PolyOffsetY;
	}
}
