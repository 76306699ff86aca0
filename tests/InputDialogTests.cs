/*
 * Checks the three InputDialog factories: the text prompt hands back typed text, the pull-down the
 * chosen index and its item, and the combo text typed into its box.
 */
using System.Windows.Forms;
using Xunit;

namespace ShapeMotion.Tests
{
	public class InputDialogTests
	{
		[Fact]
		public void EachPromptHandsBackWhatWasTypedOrChosen()
		{
			InputDialog zText = InputDialog.InputDialogText( "Line Name", "Name:", "Line", false, false );
			Assert.NotNull( zText.Icon );
			Reach.Get<TextBox>( zText, "txtInput" ).Text = "Path";
			Assert.Equal( "Path", zText.StringEntered );
			// A text prompt has no list, so its index stays at -1.
			Assert.Equal( -1, zText.SelectedIndex );

			InputDialog zPullDown = InputDialog.InputDialogPullDown( "Pick", "Pick one:", new[] { "A", "B" } );
			Reach.Get<ComboBox>( zPullDown, "comboSelect" ).SelectedIndex = 1;
			Assert.Equal( 1, zPullDown.SelectedIndex );
			Assert.Equal( "B", zPullDown.StringEntered );

			InputDialog zCombo = InputDialog.InputDialogCombo( "Pick", "Pick or type:", new[] { "A" } );
			Reach.Get<ComboBox>( zCombo, "comboSelect" ).Text = "Typed";
			Assert.Equal( "Typed", zCombo.StringEntered );
		}
	}
}
