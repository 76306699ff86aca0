using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ShapeMotion.Tests
{
	/// <summary>
	/// File > Export Avi: the export thread under the wait dialog, through AVIWrap and the
	/// AviWriter stand-in.
	/// </summary>
	public class ExportTests
	{
		static DialogResult Export( ShapeMotionDialog zDialog, string sFile )
		{
			AVIExportUI zExport = new AVIExportUI();
			Reach.Get<TextBox>( zExport, "txtFileName" ).Text = sFile;
			Reach.Get<NumericUpDown>( zExport, "numericFrameRate" ).Value = 15;
			Reach.Set( zDialog, "m_zExport", zExport );
			WaitDialog zWait = new WaitDialog( 1, new ThreadStart( delegate { Reach.Call( zDialog, "ExportAviThread" ); } ), "Exporting...", null, 200 );
			return zWait.ShowDialog( zDialog );
		}

		[Fact]
		public void ExportWritesTheFramesAsA720x480Avi()
		{
			ShapeMotionDialog zDialog = new ShapeMotionDialog();
			zDialog.Show();
			Canvas zCanvas = Reach.Get<Canvas>( zDialog, "m_zCanvas" );
			zCanvas.AddPoint( 100, 100 );
			zCanvas.AddPoint( 300, 200 );
			zCanvas.CreateAllAnimations( 2, 1, 0 );
			string sFile = Path.Combine( Path.GetTempPath(), "ShapeMotionTest.avi" );

			Assert.Equal( DialogResult.OK, Export( zDialog, sFile ) );
			byte[] arrayData = File.ReadAllBytes( sFile );
			Assert.Equal( "RIFF", Encoding.ASCII.GetString( arrayData, 0, 4 ) );
			Assert.Equal( "AVI ", Encoding.ASCII.GetString( arrayData, 8, 4 ) );
			Assert.Equal( arrayData.Length - 8, BitConverter.ToInt32( arrayData, 4 ) );
			Assert.Equal( 1000000 / 15, BitConverter.ToInt32( arrayData, 32 ) );
			Assert.Equal( 13, BitConverter.ToInt32( arrayData, 48 ) );
			Assert.Equal( 720, BitConverter.ToInt32( arrayData, 64 ) );
			Assert.Equal( 480, BitConverter.ToInt32( arrayData, 68 ) );

			// The first frame shows the white default square at the first key point, which is
			// (40, 40) on the stage; the rows are stored bottom-up.
			int nFrame = Encoding.ASCII.GetString( arrayData ).IndexOf( "00db" ) + 8;
			Assert.Equal( 255, arrayData[nFrame + ( 479 - 40 ) * 2160 + 40 * 3] );
			Assert.Equal( 0, arrayData[nFrame + ( 479 - 300 ) * 2160 + 300 * 3] );

			// A folder that does not exist ends the export without a file.
			Assert.Equal( DialogResult.Abort, Export( zDialog, "/nonexistent/folder/x.avi" ) );
			zDialog.Dispose();
			File.Delete( sFile );
		}
	}
}
