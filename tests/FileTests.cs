/*
 * Checks that XMLShapeManager.WriteXML and GetPolyCollection round-trip a shape's layers with
 * their name, draw flag, colour, points, point types and curve handles. It also checks that a
 * well-formed document with a different root element reads back as null, and that a shape given to
 * a Canvas through SetPolyShape is painted at the key point in a rendered frame. Shape builds the
 * two-layer fixture that both tests start from.
 */
using System.Drawing;
using System.IO;
using Xunit;

namespace ShapeMotion.Tests
{
	/// <summary>
	/// .xsh shapes: written and read back, and drawn in every frame once loaded.
	/// </summary>
	public class FileTests
	{
		/// <summary>
		/// Builds two layers: an empty "Base" first, then a red, hidden "Top" of three points whose
		/// middle point is a curve with one handle coordinate set by hand, so the read-back can
		/// check both point types.
		/// </summary>
		static PolyCollection Shape()
		{
			Poly zPoly = new Poly( "Top" );
			zPoly.SetColor( 255, 0, 0 );
			zPoly.m_bDraw = false;
			zPoly.Add( new Point_F( 0, 0 ) );
			zPoly.Add( new Point_F( 30.5f, 0 ) );
			zPoly.Add( new Point_F( 30.5f, 30 ) );
			zPoly[1].SetPointType( PointType.Curve );
			zPoly[1].CurveB_Y = 12.25f;
			PolyCollection zShape = new PolyCollection();
			zShape.Add( new Poly( "Base" ) );
			zShape.Add( zPoly );
			return zShape;
		}

		[Fact]
		public void ShapeFileKeepsEveryLayerAndCurveHandle()
		{
			string sFile = Path.GetTempFileName();
			Assert.True( XMLShapeManager.WriteXML( sFile, Shape() ) );
			PolyCollection zShape = XMLShapeManager.GetPolyCollection( sFile );

			// The layers come back in the order they were written, so index 1 is Top.
			Assert.Equal( 2, zShape.Count );
			Poly zPoly = zShape[1];
			Assert.Equal( "Top", zPoly.m_sName );
			Assert.False( zPoly.m_bDraw );
			Assert.Equal( Color.FromArgb( 255, 0, 0 ), zPoly.m_zColor );
			Assert.Equal( 3, zPoly.Count );
			Assert.Equal( PointType.Straight, zPoly[0].Type );
			Assert.Equal( PointType.Curve, zPoly[1].Type );
			Assert.Equal( 30.5f, zPoly[1].X );
			Assert.Equal( 40.5f, zPoly[1].CurveA_X );
			Assert.Equal( 12.25f, zPoly[1].CurveB_Y );

			// A PathSet root is valid XML but not a shape document, and GetPolyCollection answers
			// it with null rather than an empty collection.
			File.WriteAllText( sFile, "<PathSet />" );
			Assert.Null( XMLShapeManager.GetPolyCollection( sFile ) );
			File.Delete( sFile );
		}

		[Fact]
		public void LoadedShapeIsDrawnInTheFrames()
		{
			// Top is made drawn and Base is dropped, leaving one red layer to paint.
			PolyCollection zShape = Shape();
			zShape[1].m_bDraw = true;
			zShape.RemoveAt( 0 );
			Canvas zCanvas = new Canvas();
			zCanvas.AddPoint( 100, 100 );
			zCanvas.SetPolyShape( zShape );
			zCanvas.CreateAllAnimations( 1, 1, 0 );

			Bitmap zBitmap = new Bitmap( 720, 480 );
			zCanvas.RenderFrame( 0, Graphics.FromImage( zBitmap ) );
			// Canvas's buffers start at 60, so the key point sits at (40, 40) of the stage.
			Assert.Equal( Color.FromArgb( 255, 0, 0 ).ToArgb(), zBitmap.GetPixel( 45, 42 ).ToArgb() );
			// (200, 200) lies away from the drawn shape and keeps the black background.
			Assert.Equal( Color.Black.ToArgb(), zBitmap.GetPixel( 200, 200 ).ToArgb() );
		}
	}
}
