/*
 * Saves and loads layers with XmlDocument: a Shape root, one Poly element per layer carrying name,
 * draw flag and colour, and one Point child per point carrying type, position and both handles.
 * Floats are written in round-trip form with invariant culture, so values read back unchanged on
 * any locale. Any failure yields null or false.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace ShapeMotion
{
	/// <summary>
	/// Reads and writes a shape, every layer with its name, shown flag, colour and points, as an
	/// .xsh XML file.
	/// </summary>
	public class XMLShapeManager
	{
		/// <summary>
		/// Returns null when the file can't be read as a shape.
		/// </summary>
		public static PolyCollection GetPolyCollection( string sFileName )
		{
			try
			{
				XmlDocument zDoc = new XmlDocument();
				zDoc.Load( sFileName );
				// A well-formed file with another root is refused, and a missing or bad attribute
				// further on makes a Parse throw, so the whole load returns null.
				if ( "Shape" != zDoc.DocumentElement.Name )
					return null;

				PolyCollection zCollection = new PolyCollection();
				// SelectNodes takes only the root's direct Poly children, in document order, which
				// keeps the saved layer order and so the draw order.
				foreach ( XmlElement zPolyElement in zDoc.DocumentElement.SelectNodes( "Poly" ) )
				{
					Poly zPoly = new Poly( zPolyElement.GetAttribute( "Name" ) );
					zPoly.m_bDraw = Boolean.Parse( zPolyElement.GetAttribute( "Draw" ) );
					zPoly.SetColor( Int32.Parse( zPolyElement.GetAttribute( "Red" ) ),
						Int32.Parse( zPolyElement.GetAttribute( "Green" ) ),
						Int32.Parse( zPolyElement.GetAttribute( "Blue" ) ) );
					foreach ( XmlElement zPointElement in zPolyElement.SelectNodes( "Point" ) )
					{
						Point_F zPoint = new Point_F( GetFloat( zPointElement, "X" ), GetFloat( zPointElement, "Y" ) );
						// The type is set before the handles are read, so the handle values from
						// the file are the ones kept. Position and Straight share one value, so
						// Enum.Parse reads either name as the same type.
						zPoint.SetPointType( (PointType)Enum.Parse( typeof( PointType ), zPointElement.GetAttribute( "Type" ) ) );
						zPoint.CurveA_X = GetFloat( zPointElement, "CurveA_X" );
						zPoint.CurveA_Y = GetFloat( zPointElement, "CurveA_Y" );
						zPoint.CurveB_X = GetFloat( zPointElement, "CurveB_X" );
						zPoint.CurveB_Y = GetFloat( zPointElement, "CurveB_Y" );
						zPoly.Add( zPoint );
					}
					zCollection.Add( zPoly );
				}
				return zCollection;
			}
			catch ( Exception )
			{
				return null;
			}
		}

		public static bool WriteXML( string sFileName, PolyCollection zCollection )
		{
			try
			{
				XmlDocument zDoc = new XmlDocument();
				XmlElement zShape = zDoc.CreateElement( "Shape" );
				zDoc.AppendChild( zShape );
				foreach ( Poly zPoly in zCollection )
				{
					XmlElement zPolyElement = zDoc.CreateElement( "Poly" );
					zPolyElement.SetAttribute( "Name", zPoly.m_sName );
					zPolyElement.SetAttribute( "Draw", zPoly.m_bDraw.ToString() );
					// Only red, green and blue are stored, each 0 to 255, taken from the colour's
					// bytes.
					zPolyElement.SetAttribute( "Red", zPoly.m_zColor.R.ToString() );
					zPolyElement.SetAttribute( "Green", zPoly.m_zColor.G.ToString() );
					zPolyElement.SetAttribute( "Blue", zPoly.m_zColor.B.ToString() );
					foreach ( Point_F zPoint in zPoly )
					{
						XmlElement zPointElement = zDoc.CreateElement( "Point" );
						zPointElement.SetAttribute( "Type", zPoint.Type.ToString() );
						SetFloat( zPointElement, "X", zPoint.X );
						SetFloat( zPointElement, "Y", zPoint.Y );
						SetFloat( zPointElement, "CurveA_X", zPoint.CurveA_X );
						SetFloat( zPointElement, "CurveA_Y", zPoint.CurveA_Y );
						SetFloat( zPointElement, "CurveB_X", zPoint.CurveB_X );
						SetFloat( zPointElement, "CurveB_Y", zPoint.CurveB_Y );
						zPolyElement.AppendChild( zPointElement );
					}
					zShape.AppendChild( zPolyElement );
				}
				zDoc.Save( sFileName );
				return true;
			}
			catch ( Exception )
			{
				return false;
			}
		}

		static float GetFloat( XmlElement zElement, string sName )
		{
			return Single.Parse( zElement.GetAttribute( sName ), CultureInfo.InvariantCulture );
		}

		static void SetFloat( XmlElement zElement, string sName, float fValue )
		{
			// The R format writes a string that parses back to exactly the same float, such as
			// 12.5 written as "12.5".
			zElement.SetAttribute( sName, fValue.ToString( "R", CultureInfo.InvariantCulture ) );
		}
	}
}
