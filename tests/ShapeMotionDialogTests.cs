/*
 * Drives the main ShapeMotionDialog through its private mouse, click and key handlers, reached by
 * reflection, and checks the canvas and controls that follow. xUnit builds a new instance of the
 * class for each test, so each test gets a freshly shown dialog that Dispose closes. Mouse passes
 * the canvas as sender with a one-click MouseEventArgs. AddPoints feeds x,y pairs to the left
 * mouse-down handler, which in AddPoints mode appends a point to the selected line.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ShapeMotion.Tests
{
	/// <summary>
	/// The main window, driven through its own handlers.
	/// </summary>
	public class ShapeMotionDialogTests : IDisposable
	{
		ShapeMotionDialog m_zDialog = new ShapeMotionDialog();
		Canvas m_zCanvas;

		public ShapeMotionDialogTests()
		{
			m_zDialog.Show();
			// The canvas is read from the dialog's private field, so the asserts and the handlers
			// work on the same object.
			m_zCanvas = Reach.Get<Canvas>( m_zDialog, "m_zCanvas" );
		}

		public void Dispose()
		{
			m_zDialog.Dispose();
		}

		T Control<T>( string sName )
		{
			return Reach.Get<T>( m_zDialog, sName );
		}

		void Mouse( string sHandler, MouseButtons eButton, int nX, int nY )
		{
			Reach.Call( m_zDialog, sHandler, m_zCanvas, new MouseEventArgs( eButton, 1, nX, nY, 0 ) );
		}

		/// <summary>
		/// Takes a flat list of x,y pairs, so it needs an even count: (100, 100, 200, 150) adds two
		/// points.
		/// </summary>
		void AddPoints( params int[] arrayXY )
		{
			for ( int i = 0; i < arrayXY.Length; i += 2 )
				Mouse( "m_zCanvas_MouseDown", MouseButtons.Left, arrayXY[i], arrayXY[i + 1] );
		}

		[Fact]
		public void StartsWithOneCheckedLineInAddPointsMode()
		{
			CheckedListBox zLines = Control<CheckedListBox>( "cListBoxLines" );
			ListBox zModes = Control<ListBox>( "listBoxMode" );
			Assert.Equal( "Shape Motion", m_zDialog.Text );
			Assert.Equal( new object[] { "Line1" }, new object[] { zLines.Items[0] } );
			Assert.Single( zLines.Items );
			Assert.True( zLines.GetItemChecked( 0 ) );
			Assert.Equal( new[] { "AddPoints", "MovePoints", "Frames" }, new[] { zModes.Items[0], zModes.Items[1], zModes.Items[2] } );
			Assert.Equal( 0, zModes.SelectedIndex );
			Assert.True( m_zDialog.Controls.Contains( m_zCanvas ) );
		}

		[Fact]
		public void AddPointsFollowsTrackBarAndRaisesFrameMinimum()
		{
			// Three points give a track bar range of 0..2, a label on the last point, a frame
			// count and minimum of 3, and a trailing asterisk on the title.
			AddPoints( 100, 100, 200, 150, 300, 100 );
			Assert.Equal( 3, m_zCanvas.GetPointCount() );
			Assert.Equal( 2, Control<TrackBar>( "trackPoints" ).Maximum );
			Assert.Equal( "Point 3 of 3", Control<Label>( "lblTrackInfo" ).Text );
			NumericUpDown zFrames = Control<NumericUpDown>( "numericFrames" );
			Assert.Equal( 3, zFrames.Value );
			Assert.Equal( 3, zFrames.Minimum );
			Assert.EndsWith( "*", m_zDialog.Text );
		}

		[Fact]
		public void MovePointsSelectsDragsEditsInsertsAndRemoves()
		{
			AddPoints( 100, 100, 200, 150 );
			Control<ListBox>( "listBoxMode" ).SelectedIndex = 1;
			// (103, 98) is within a few pixels of the first point (100, 100), so mouse-down
			// selects it and the track bar moves to index 0.
			Mouse( "m_zCanvas_MouseDown", MouseButtons.Left, 103, 98 );
			Assert.Equal( 0, Control<TrackBar>( "trackPoints" ).Value );

			// With the point selected, a left move puts it at the cursor, and the position boxes
			// follow.
			Mouse( "m_zCanvas_MouseMove", MouseButtons.Left, 120, 130 );
			Assert.Equal( 120f, m_zCanvas.GetPoint( 0 ).m_zPointF.X );
			Assert.Equal( 130, Control<NumericUpDown>( "numericPositionY" ).Value );

			Control<NumericUpDown>( "numericRotation" ).Value = 45;
			Control<NumericUpDown>( "numericPointFrameCount" ).Value = 5;
			Assert.Equal( 45f, m_zCanvas.GetPoint( 0 ).m_fRotation );
			Assert.Equal( 5, m_zCanvas.GetPoint( 0 ).m_nFrameCount );

			// A right drag moves the whole line.
			Mouse( "m_zCanvas_MouseDown", MouseButtons.Right, 10, 10 );
			// The right press at (10, 10) sets the anchor, and the move to (15, 20) adds (5, 10)
			// to every point, so x goes from 120 to 125 on the first point and y from 150 to 160
			// on the second.
			Mouse( "m_zCanvas_MouseMove", MouseButtons.Right, 15, 20 );
			Assert.Equal( 125f, m_zCanvas.GetPoint( 0 ).m_zPointF.X );
			Assert.Equal( 160f, m_zCanvas.GetPoint( 1 ).m_zPointF.Y );

			// Insert takes the line from two points to three; of the four deletes that follow, the
			// count stops at one, so the last point stays.
			Reach.Call( m_zDialog, "btnInsertPoint_Click", null, EventArgs.Empty );
			Assert.Equal( 3, m_zCanvas.GetPointCount() );
			for ( int i = 0; i < 4; i++ )
				Reach.Call( m_zDialog, "btnDeletePoint_Click", null, EventArgs.Empty );
			Assert.Equal( 1, m_zCanvas.GetPointCount() );
		}

		[Fact]
		public void LinesDuplicateHideAndReorder()
		{
			AddPoints( 100, 100 );
			CheckedListBox zLines = Control<CheckedListBox>( "cListBoxLines" );
			// The line is added to the canvas and to the list separately; selecting list item 1
			// then sends the next two points to it.
			m_zCanvas.AddLine( "Second" );
			zLines.Items.Add( "Second", CheckState.Checked );
			zLines.SelectedIndex = 1;
			AddPoints( 400, 300, 450, 300 );

			// Duplicate copies the selected two-point line and selects the copy at index 2.
			Reach.Call( m_zDialog, "btnDuplicatePath_Click", null, EventArgs.Empty );
			Assert.Equal( 3, zLines.Items.Count );
			Assert.Equal( 2, zLines.SelectedIndex );
			Assert.Equal( 2, m_zCanvas.GetPointCount() );

			// Unchecking the item clears the enable flag of the selected canvas line.
			zLines.SetItemChecked( 2, false );
			Assert.False( m_zCanvas.SelectedLineEnable );

			// Mono's SendKeys reaches no window here; its key routing gives Ctrl+Up to the form.
			zLines.Focus();
			// Each Ctrl+Up moves the selected item and its canvas line up one place, so two calls
			// take the copy from index 2 to 0, still unchecked and still hidden.
			Reach.Call( m_zDialog, "ProcessDialogKey", Keys.Control | Keys.Up );
			Reach.Call( m_zDialog, "ProcessDialogKey", Keys.Control | Keys.Up );
			Assert.Equal( 0, zLines.SelectedIndex );
			Assert.Equal( "Second", zLines.Items[0] );
			Assert.False( zLines.GetItemChecked( 0 ) );
			Assert.Equal( 0, m_zCanvas.SelectedLineIndex );
			Assert.False( m_zCanvas.SelectedLineEnable );
			// The top line can't move further up.
			Assert.False( m_zCanvas.ChangeLineOrder( -1 ) );

			// The copy count box writes to the selected line, here the hidden copy at index 0.
			Control<NumericUpDown>( "numericNumPolys" ).Value = 3;
			Assert.Equal( 3, m_zCanvas.SelectedLinePolyCount );

			// Moving the checked "Line1" above the hidden copy leaves the copy hidden.
			zLines.SelectedIndex = 1;
			// Moving Line1 up puts it at 0 and the hidden copy back at 1, which the canvas still
			// reports as disabled.
			Reach.Call( m_zDialog, "ProcessDialogKey", Keys.Control | Keys.Up );
			m_zCanvas.SelectedLineIndex = 1;
			Assert.False( m_zCanvas.SelectedLineEnable );

			// A copy of a line above the last is added and selected at the end.
			zLines.SelectedIndex = 1;
			// Duplicating index 1 appends the new line at index 3 rather than beside its source,
			// and the new line keeps the source's copy count of 3.
			Reach.Call( m_zDialog, "btnDuplicatePath_Click", null, EventArgs.Empty );
			Assert.Equal( 3, zLines.SelectedIndex );
			Assert.Equal( 3, m_zCanvas.SelectedLinePolyCount );
			// The source line is still hidden after being copied.
			m_zCanvas.SelectedLineIndex = 1;
			Assert.False( m_zCanvas.SelectedLineEnable );
		}

		[Fact]
		public void FramesModeBuildsFramesForTheTrackBar()
		{
			AddPoints( 100, 100, 200, 100 );
			Control<ListBox>( "listBoxMode" ).SelectedIndex = 2;
			// Two points make 13 frames, so the track bar runs 0..12, the label counts from 1, and
			// line editing is turned off while frames are shown.
			Assert.Equal( 13, m_zCanvas.GetFrameCount() );
			Assert.Equal( 12, Control<TrackBar>( "trackPoints" ).Maximum );
			Assert.False( Control<GroupBox>( "groupLineControl" ).Enabled );
			Assert.Equal( "Frame 1 of 13", Control<Label>( "lblTrackInfo" ).Text );
		}

		[Fact]
		public void SaveNewAndOpenBringTheLinesBack()
		{
			string sFile = Path.Combine( Path.GetTempPath(), "ShapeMotionTest.xpa" );
			AddPoints( 100, 100, 200, 150 );
			// The size box changes the last-added point, index 1, which is the one checked after
			// reopening.
			Control<NumericUpDown>( "numericSizeX" ).Value = 2.5M;
			Control<NumericUpDown>( "numericNumPolys" ).Value = 4;
			m_zCanvas.AddLine( "Second" );
			Control<CheckedListBox>( "cListBoxLines" ).Items.Add( "Second", CheckState.Checked );
			Control<CheckedListBox>( "cListBoxLines" ).SelectedIndex = 1;
			AddPoints( 400, 300 );

			// With m_sCurrentFile set, InitSave(false) returns true, and the title shows the file
			// name without a trailing asterisk.
			Reach.Set( m_zDialog, "m_sCurrentFile", sFile );
			Assert.True( (bool)Reach.Call( m_zDialog, "InitSave", false ) );
			Assert.Equal( "Shape Motion - ShapeMotionTest.xpa", m_zDialog.Text );

			// New empties the canvas and resets the title, so the checks after reopening can only
			// pass from what the file held.
			Reach.Call( m_zDialog, "menuFileNew_Click", null, EventArgs.Empty );
			Assert.Equal( "Shape Motion", m_zDialog.Text );
			Assert.Equal( 0, m_zCanvas.GetPointCount() );

			// Both lines come back in order; the first keeps its size, position and copy count of
			// 4, and the second keeps the default count of 1.
			Assert.True( (bool)Reach.Call( m_zDialog, "OpenFormData", sFile ) );
			CheckedListBox zLines = Control<CheckedListBox>( "cListBoxLines" );
			Assert.Equal( new object[] { "Line1", "Second" }, new[] { zLines.Items[0], zLines.Items[1] } );
			Assert.Equal( 2, m_zCanvas.GetPointCount() );
			Assert.Equal( 2.5f, m_zCanvas.GetPoint( 1 ).m_fSizeX );
			Assert.Equal( 150f, m_zCanvas.GetPoint( 1 ).m_zPointF.Y );
			Assert.Equal( 4, m_zCanvas.SelectedLinePolyCount );
			m_zCanvas.SelectedLineIndex = 1;
			Assert.Equal( 400f, m_zCanvas.GetPoint( 0 ).m_zPointF.X );
			Assert.Equal( 1, m_zCanvas.SelectedLinePolyCount );
			File.Delete( sFile );
		}

		[Fact]
		public void OpeningAFileThatIsNoPathSetFails()
		{
			string sFile = Path.GetTempFileName();
			File.WriteAllText( sFile, "not xml" );
			// Text that is not XML makes OpenFormData return false, and a Shape root makes
			// XMLPathSetManager.ReadXML return null.
			Assert.False( (bool)Reach.Call( m_zDialog, "OpenFormData", sFile ) );
			File.WriteAllText( sFile, "<Shape />" );
			Assert.Null( XMLPathSetManager.ReadXML( sFile ) );
			File.Delete( sFile );
		}
	}
}
