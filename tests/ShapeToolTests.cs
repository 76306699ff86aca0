/*
 * Drives the ShapeTool window and its PolyCanvas through private handlers reached by reflection,
 * checking layer points, the layer list, buttons and the pixels that DrawUpdate paints. Each test
 * builds and shows its own tool, and Dispose closes it. DrawLayer clicks x,y pairs onto the
 * current layer, then presses the New/End button to finish it. Paint renders the canvas into a
 * bitmap of the same size, so colours can be read at chosen pixels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ShapeMotion.Tests
{
	/// <summary>
	/// The Shape Tool window and its PolyCanvas, driven through the window's handlers.
	/// </summary>
	public class ShapeToolTests : IDisposable
	{
		ShapeTool m_zTool = new ShapeTool();
		PolyCanvas m_zPolyCanvas;

		public ShapeToolTests()
		{
			m_zTool.Show();
			m_zPolyCanvas = Reach.Get<PolyCanvas>( m_zTool, "m_zPolyCanvas" );
		}

		public void Dispose()
		{
			m_zTool.Dispose();
		}

		T Control<T>( string sName )
		{
			return Reach.Get<T>( m_zTool, sName );
		}

		void Mouse( string sHandler, MouseButtons eButton, int nX, int nY )
		{
			Reach.Call( m_zTool, sHandler, m_zPolyCanvas, new MouseEventArgs( eButton, 1, nX, nY, 0 ) );
		}

		void Click( string sHandler )
		{
			Reach.Call( m_zTool, sHandler, null, EventArgs.Empty );
		}

		void DrawLayer( params int[] arrayXY )
		{
			for ( int i = 0; i < arrayXY.Length; i += 2 )
				Mouse( "m_zPolyCanvas_MouseDown", MouseButtons.Left, arrayXY[i], arrayXY[i + 1] );
			Click( "btnNewPoly_Click" );
		}

		Bitmap Paint()
		{
			Bitmap zBitmap = new Bitmap( m_zPolyCanvas.Width, m_zPolyCanvas.Height );
			// DrawUpdate gets a Graphics over the bitmap, so the check reads exactly what the
			// canvas paints.
			Reach.Call( m_zPolyCanvas, "DrawUpdate", Graphics.FromImage( zBitmap ) );
			return zBitmap;
		}

		[Fact]
		public void OpensOnLayer1InAddModeAndEndFinishesIt()
		{
			CheckedListBox zLayers = Control<CheckedListBox>( "checkedListBoxPoly" );
			Assert.Equal( "Layer1", zLayers.Items[0] );
			Assert.Equal( "End", Control<Button>( "btnNewPoly" ).Text );
			// A square from (100, 100) to (200, 200); after End, the button reads New, the layer
			// list is enabled, and the inside at (150, 150) paints white.
			DrawLayer( 100, 100, 200, 100, 200, 200, 100, 200 );
			Assert.Equal( 4, m_zPolyCanvas.GetCurrentPolyPointCount() );
			Assert.Equal( "New", Control<Button>( "btnNewPoly" ).Text );
			Assert.True( zLayers.Enabled );
			Assert.Equal( Color.White.ToArgb(), Paint().GetPixel( 150, 150 ).ToArgb() );
		}

		[Fact]
		public void PointsAreSelectedDraggedInsertedAndRemoved()
		{
			DrawLayer( 100, 100, 200, 100, 200, 200 );
			// (198, 102) is near the second point (200, 100), so index 1 is selected and its x
			// fills the position box.
			Mouse( "m_zPolyCanvas_MouseDown", MouseButtons.Left, 198, 102 );
			Assert.Equal( 1, m_zPolyCanvas.PointIndex );
			Assert.Equal( 200, Control<NumericUpDown>( "numericPosX" ).Value );
			Assert.True( Control<Button>( "btnEditCurve" ).Enabled );

			// A left move carries the selected point to the cursor.
			Mouse( "m_zPolyCanvas_MouseMove", MouseButtons.Left, 250, 120 );
			Assert.Equal( new PointF( 250, 120 ), m_zPolyCanvas.GetCurrentPoint() );

			// Insert adds a point at index 2, halfway between the selected (250, 120) and the next
			// point (200, 200), which gives (225, 160).
			Click( "btnInsertPoint_Click" );
			Assert.Equal( 4, m_zPolyCanvas.GetCurrentPolyPointCount() );
			Assert.Equal( new PointF( 225, 160 ), m_zPolyCanvas.CurrentPoly[2].GetPointF() );
			// Delete removes the selected point and leaves no point selected.
			Click( "btnDeletePoint_Click" );
			Assert.Equal( 3, m_zPolyCanvas.GetCurrentPolyPointCount() );
			Assert.Equal( -1, m_zPolyCanvas.PointIndex );

			// A click away from every point selects none, and a right drag then moves the layer.
			Mouse( "m_zPolyCanvas_MouseDown", MouseButtons.Left, 400, 400 );
			Assert.Equal( -1, m_zPolyCanvas.PointIndex );
			// The right drag from (10, 10) to (20, 15) adds (10, 5) to each point of the layer, so
			// (100, 100) becomes (110, 105).
			Mouse( "m_zPolyCanvas_MouseDown", MouseButtons.Right, 10, 10 );
			Mouse( "m_zPolyCanvas_MouseMove", MouseButtons.Right, 20, 15 );
			Assert.Equal( new PointF( 110, 105 ), m_zPolyCanvas.CurrentPoly[0].GetPointF() );
		}

		[Fact]
		public void RightDragMovesEveryLayerWithMoveAllPolys()
		{
			DrawLayer( 100, 100, 150, 100, 150, 150 );
			m_zPolyCanvas.AddPoly( "Second" );
			m_zPolyCanvas.AddPoint( 300, 300 );
			// The enum type is read from the field's current value, and MovePoints is parsed into
			// it by name.
			Reach.Set( m_zTool, "m_eDrawMode", Enum.Parse( Reach.Get<object>( m_zTool, "m_eDrawMode" ).GetType(), "MovePoints" ) );
			Control<CheckBox>( "checkMoveAllPolys" ).Checked = true;
			// With Move All Polys checked, the right drag of (5, 7) shifts both layers.
			Mouse( "m_zPolyCanvas_MouseDown", MouseButtons.Right, 0, 0 );
			Mouse( "m_zPolyCanvas_MouseMove", MouseButtons.Right, 5, 7 );
			Assert.Equal( new PointF( 105, 107 ), m_zPolyCanvas.GetShape()[0][0].GetPointF() );
			Assert.Equal( new PointF( 305, 307 ), m_zPolyCanvas.GetShape()[1][0].GetPointF() );
		}

		[Fact]
		public void EditCurveDragsBothHandlesAndTheEdgeIsDrawnCurved()
		{
			DrawLayer( 100, 100, 300, 100, 300, 300, 100, 300 );
			// Selecting point 0 and pressing Edit Curve makes it a curve point and changes the
			// button text to Apply Curve.
			Mouse( "m_zPolyCanvas_MouseDown", MouseButtons.Left, 100, 100 );
			Click( "btnEditCurve_Click" );
			Assert.Equal( "Apply Curve", Control<Button>( "btnEditCurve" ).Text );
			Point_F zPoint = m_zPolyCanvas.CurrentPoly[0];
			Assert.Equal( PointType.Curve, zPoint.Type );

			// The presses at (110, 110) and (90, 90) grab handle A and handle B in turn, and each
			// move puts that handle at the cursor.
			Mouse( "m_zPolyCanvas_MouseDown", MouseButtons.Left, 110, 110 );
			Mouse( "m_zPolyCanvas_MouseMove", MouseButtons.Left, 150, 20 );
			Mouse( "m_zPolyCanvas_MouseDown", MouseButtons.Left, 90, 90 );
			Mouse( "m_zPolyCanvas_MouseMove", MouseButtons.Left, 250, 20 );
			Assert.Equal( new PointF( 150, 20 ), new PointF( zPoint.CurveA_X, zPoint.CurveA_Y ) );
			Assert.Equal( new PointF( 250, 20 ), new PointF( zPoint.CurveB_X, zPoint.CurveB_Y ) );
			// Applying the curve sets the button text back to Edit Curve.
			Click( "btnEditCurve_Click" );
			Assert.Equal( "Edit Curve", Control<Button>( "btnEditCurve" ).Text );

			// The bulge above the top edge is filled.
			Assert.Equal( Color.White.ToArgb(), Paint().GetPixel( 200, 70 ).ToArgb() );
			// Removing the curve makes the point straight again, and the pixel above the top edge
			// goes back to black.
			m_zPolyCanvas.RemoveCurrentPointCurve();
			Assert.Equal( PointType.Straight, zPoint.Type );
			Assert.Equal( Color.Black.ToArgb(), Paint().GetPixel( 200, 70 ).ToArgb() );
		}

		[Fact]
		public void ColourAndDisplayOptionsChangeTheDrawing()
		{
			DrawLayer( 100, 100, 200, 100, 200, 200, 100, 200 );
			// The red, green and blue boxes colour the current layer, as its filled inside shows.
			Control<NumericUpDown>( "numericRed" ).Value = 10;
			Control<NumericUpDown>( "numericGreen" ).Value = 20;
			Control<NumericUpDown>( "numericBlue" ).Value = 30;
			Assert.Equal( Color.FromArgb( 10, 20, 30 ).ToArgb(), Paint().GetPixel( 150, 150 ).ToArgb() );
			Click( "btnWhite_Click" );
			Assert.Equal( Color.White.ToArgb(), m_zPolyCanvas.CurrentPoly.m_zColor.ToArgb() );
			Click( "btnBlack_Click" );
			Assert.Equal( Color.Black.ToArgb(), m_zPolyCanvas.CurrentPoly.m_zColor.ToArgb() );
			// Black applies even while blue already holds 0.
			Control<NumericUpDown>( "numericRed" ).Value = 10;
			// With red at 10 and blue already 0, Black still resets all three parts of the colour.
			Click( "btnBlack_Click" );
			Assert.Equal( Color.Black.ToArgb(), m_zPolyCanvas.CurrentPoly.m_zColor.ToArgb() );

			// The point at (100, 100) is drawn blue while points are shown, and black once points
			// and edges are off; edges alone then colour (150, 100) on the top edge.
			Assert.Equal( Color.Blue.ToArgb(), Paint().GetPixel( 100, 100 ).ToArgb() );
			Control<CheckBox>( "checkDrawPoints" ).Checked = false;
			Control<CheckBox>( "checkDrawEdges" ).Checked = false;
			Assert.Equal( Color.Black.ToArgb(), Paint().GetPixel( 100, 100 ).ToArgb() );
			Control<CheckBox>( "checkDrawEdges" ).Checked = true;
			Assert.NotEqual( Color.Black.ToArgb(), Paint().GetPixel( 150, 100 ).ToArgb() );
			Control<CheckBox>( "checkDrawPointNumbers" ).Checked = true;
			Assert.True( m_zPolyCanvas.m_bDrawPointNumbers );
		}

		[Fact]
		public void LayersAreDuplicatedHiddenReorderedAndDrawnAll()
		{
			DrawLayer( 100, 100, 200, 100, 200, 200, 100, 200 );
			CheckedListBox zLayers = Control<CheckedListBox>( "checkedListBoxPoly" );
			// Duplicate adds the copy as layer 1 and selects it; moving the copy by 300 leaves
			// (150, 150) outside the current layer.
			Click( "btnDuplicate_Click" );
			Assert.Equal( 2, m_zPolyCanvas.GetShape().Count );
			Assert.Equal( 1, zLayers.SelectedIndex );
			m_zPolyCanvas.TranslateSelectedPoly( 300, 0 );

			// Only the current layer is drawn until Draw All Layers is checked.
			Assert.Equal( Color.Black.ToArgb(), Paint().GetPixel( 150, 150 ).ToArgb() );
			// Draw All Layers paints the first layer again, and unchecking it in the list hides
			// it.
			Control<CheckBox>( "checkDrawAllLayers" ).Checked = true;
			Assert.Equal( Color.White.ToArgb(), Paint().GetPixel( 150, 150 ).ToArgb() );
			zLayers.SetItemChecked( 0, false );
			Assert.Equal( Color.Black.ToArgb(), Paint().GetPixel( 150, 150 ).ToArgb() );

			zLayers.Focus();
			// Ctrl+Up moves the selected copy, with x of 400, to index 0, and the unchecked
			// original at index 1 stays unchecked.
			Reach.Call( m_zTool, "ProcessDialogKey", Keys.Control | Keys.Up );
			Assert.Equal( 0, zLayers.SelectedIndex );
			Assert.Equal( 400f, m_zPolyCanvas.GetShape()[0][0].X );
			Assert.False( zLayers.GetItemChecked( 1 ) );
			// Layer 0 can't move further up, so ChangePolyOrder(-1) returns false.
			Assert.False( m_zPolyCanvas.ChangePolyOrder( -1 ) );

			// A copy of a layer above the last is added and selected at the end.
			Click( "btnDuplicate_Click" );
			// Duplicating layer 0 appends the copy at index 2 rather than beside it.
			Assert.Equal( 2, zLayers.SelectedIndex );
			Assert.Equal( 400f, m_zPolyCanvas.CurrentPoly[0].X );
		}

		[Fact]
		public void SaveAndOpenBringTheSameLayersBack()
		{
			string sFile = Path.Combine( Path.GetTempPath(), "ShapeToolTest.xsh" );
			DrawLayer( 100, 100, 200, 100, 200, 200 );
			// The tool adds a layer named Top, and the second DrawLayer fills it and ends it.
			Reach.Call( m_zTool, "AddPoly", "Top" );
			DrawLayer( 10, 10, 20, 10, 20, 20 );

			// File > New, answered Cancel in the save prompt, keeps the layers.
			Timer zTimer = new Timer();
			// menuFileNew_Click shows a modal save prompt, so the timer, ticking on that prompt's
			// message loop, closes the first modal form it finds with Cancel.
			zTimer.Tick += ( s, e ) => { foreach ( Form zForm in Application.OpenForms ) if ( zForm.Modal ) { zForm.DialogResult = DialogResult.Cancel; break; } };
			zTimer.Start();
			Click( "menuFileNew_Click" );
			// Cancel leaves both layers in place.
			zTimer.Dispose();
			Assert.Equal( 2, m_zPolyCanvas.GetShape().Count );

			Reach.Set( m_zTool, "m_sCurrentFile", sFile );
			// With m_sCurrentFile set, InitSave(false) returns true, and the title shows the file
			// name.
			Assert.True( (bool)Reach.Call( m_zTool, "InitSave", false ) );
			Assert.Equal( "Shape Tool - ShapeToolTest.xsh", m_zTool.Text );

			// ResetPolyCanvas clears the canvas, so the checks below see only what the file held.
			m_zPolyCanvas.ResetPolyCanvas();
			Assert.True( (bool)Reach.Call( m_zTool, "OpenFormData", sFile ) );
			CheckedListBox zLayers = Control<CheckedListBox>( "checkedListBoxPoly" );
			// The layer names come back in order, and the third point of Layer1 is still at (200,
			// 200).
			Assert.Equal( new object[] { "Layer1", "Top" }, new[] { zLayers.Items[0], zLayers.Items[1] } );
			Assert.Equal( 2, zLayers.Items.Count );
			Assert.Equal( new PointF( 200, 200 ), m_zPolyCanvas.GetShape()[0][2].GetPointF() );
			File.Delete( sFile );
		}
	}
}
