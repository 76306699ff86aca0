// SKELETON: to be replaced by the real class.
using System;
using System.Windows.Forms;

namespace ShapeMotion
{
	public class AVIExportUI : Form
	{
		public decimal FrameRate { get { return 29.97M; } }
		public string FileName { get { return string.Empty; } }
	}
}
