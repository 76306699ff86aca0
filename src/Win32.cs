using System;
using System.Runtime.InteropServices;

namespace ShapeMotion
{
	public class Win32
	{
		[DllImport("kernel32.dll")]
		static extern IntPtr GetConsoleWindow();
		[DllImport("user32.dll")]
		static extern bool ShowWindow( IntPtr hWnd, int nCmdShow );

		/// <summary>
		/// Shows or hides the console window on Windows; elsewhere there is none to touch.
		/// </summary>
		public static void ShowConsole( bool bShow )
		{
			if ( PlatformID.Win32NT == Environment.OSVersion.Platform )
			{
				ShowWindow( GetConsoleWindow(), bShow ? 5 : 0 );
			}
		}
	}
}
