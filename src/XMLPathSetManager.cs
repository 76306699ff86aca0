/*
 * Converts the animation lines to and from the serializable PathSet and stores it as XML. Saving
 * runs GetPathSet then WriteXML, and opening runs ReadXML then GetAnimationSequence, which copies
 * every key point field back by name. Both file methods catch any exception and report it as false
 * or null instead.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ShapeMotion
{
	/// <summary>
	/// Turns the lines into a PathSet and back, and reads and writes PathSets as .xpa XML files.
	/// </summary>
	public class XMLPathSetManager
	{
		/// <summary>
		/// Keeps list order at both levels, so zLines[i][j] becomes PolyAnim[i].KeyPoint[j] and
		/// reads back in the same place.
		/// </summary>
		public static PathSet GetPathSet( AnimationSequence zLines )
		{
			PathSet zPathSet = new PathSet();
			zPathSet.PolyAnim = new PathSetPolyAnim[zLines.Count];
			for ( int i = 0; i < zLines.Count; i++ )
			{
				PolyFrameCollection zLine = zLines[i];
				PathSetPolyAnim zAnim = new PathSetPolyAnim();
				zAnim.Name = zLine.m_sName;
				// Count and spacing are stored as text, for example 3 as "3", so
				// GetAnimationSequence parses both back with Int32.Parse.
				zAnim.PolyCount = zLine.m_nPolyCount.ToString();
				zAnim.PolySpacing = zLine.m_nPolySpace.ToString();
				zAnim.KeyPoint = new PathSetKeyPoint[zLine.Count];
				for ( int j = 0; j < zLine.Count; j++ )
				{
					PolyFrame zFrame = zLine[j];
					PathSetKeyPoint zPoint = new PathSetKeyPoint();
					zPoint.X = zFrame.m_zPointF.X;
					zPoint.Y = zFrame.m_zPointF.Y;
					zPoint.SizeX = zFrame.m_fSizeX;
					zPoint.SizeY = zFrame.m_fSizeY;
					zPoint.Rotation = zFrame.m_fRotation;
					zPoint.TweenSize = zFrame.m_bTweenSize;
					zPoint.TweenRotate = zFrame.m_bTweenRotate;
					zPoint.FrameCount = zFrame.m_nFrameCount;
					zPoint.PolyOffsetX = zFrame.m_fPolyOffsetX;
					zPoint.PolyOffsetY = zFrame.m_fPolyOffsetY;
					zAnim.KeyPoint[j] = zPoint;
				}
				zPathSet.PolyAnim[i] = zAnim;
			}
			return zPathSet;
		}

		/// <summary>
		/// Expects a non-null PolyAnim, which ReadXML ensures by returning null for a file with no
		/// line.
		/// </summary>
		public static AnimationSequence GetAnimationSequence( PathSet zPathSet )
		{
			AnimationSequence zLines = new AnimationSequence();
			foreach ( PathSetPolyAnim zAnim in zPathSet.PolyAnim )
			{
				PolyFrameCollection zLine = new PolyFrameCollection( zAnim.Name );
				// Int32.Parse throws on missing or non-numeric text, and this method does not
				// catch it.
				zLine.m_nPolyCount = Int32.Parse( zAnim.PolyCount );
				zLine.m_nPolySpace = Int32.Parse( zAnim.PolySpacing );
				// An empty line is written without KeyPoint elements and read back as null.
				if ( null != zAnim.KeyPoint )
				{
					foreach ( PathSetKeyPoint zPoint in zAnim.KeyPoint )
					{
						PolyFrame zFrame = new PolyFrame();
						zFrame.m_zPointF.X = zPoint.X;
						zFrame.m_zPointF.Y = zPoint.Y;
						zFrame.m_fSizeX = zPoint.SizeX;
						zFrame.m_fSizeY = zPoint.SizeY;
						zFrame.m_fRotation = zPoint.Rotation;
						zFrame.m_bTweenSize = zPoint.TweenSize;
						zFrame.m_bTweenRotate = zPoint.TweenRotate;
						zFrame.m_nFrameCount = zPoint.FrameCount;
						zFrame.m_fPolyOffsetX = zPoint.PolyOffsetX;
						zFrame.m_fPolyOffsetY = zPoint.PolyOffsetY;
						zLine.Add( zFrame );
					}
				}
				zLines.Add( zLine );
			}
			return zLines;
		}

		/// <summary>
		/// The using block closes the writer on both paths, and any failure, from opening the file
		/// to serializing, returns false.
		/// </summary>
		public static bool WriteXML( string sFileName, PathSet zPathSet )
		{
			try
			{
				using ( StreamWriter zWriter = new StreamWriter( sFileName ) )
				{
					new XmlSerializer( typeof( PathSet ) ).Serialize( zWriter, zPathSet );
				}
				return true;
			}
			catch ( Exception )
			{
				return false;
			}
		}

		/// <summary>
		/// Returns null when the file can't be read or holds no line.
		/// </summary>
		public static PathSet ReadXML( string sFileName )
		{
			try
			{
				using ( StreamReader zReader = new StreamReader( sFileName ) )
				{
					// Malformed XML or a root other than PathSet makes Deserialize throw, which
					// the catch turns into null.
					PathSet zPathSet = (PathSet)new XmlSerializer( typeof( PathSet ) ).Deserialize( zReader );
					if ( null == zPathSet.PolyAnim || 0 == zPathSet.PolyAnim.Length )
						return null;
					return zPathSet;
				}
			}
			catch ( Exception )
			{
				return null;
			}
		}
	}
}
