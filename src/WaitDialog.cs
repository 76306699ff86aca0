// SKELETON: to be replaced by the real class.
using System;
using System.Threading;
using System.Windows.Forms;

namespace ShapeMotion
{
	public class WaitDialog : Form
	{
		public WaitDialog( int nProgressBars, ThreadStart zThreadStart, string sTitle, string[] arrayDescriptions, int nWidth ) { }
		public static WaitDialog Instance() { return null; }
		public string StatusText { set { } }
		public bool ThreadSuccess { get { return false; } set { } }
		public void ProgressReset( int nBar, int nMin, int nMax, int nValue ) { }
		public void ProgressStep( int nBar ) { }
		public new void Close() { }
	}
}
