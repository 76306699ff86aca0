/*
 * Wraps three native functions from AviWriter.dll around one handle. The constructor opens the
 * handle from a frame rate, a file path and a bitmap handle, and passes no wave format. AddFrame
 * forwards each bitmap to that handle, and CloseAvi shuts it down. Expected order: construct,
 * check IsValidAvi, add frames, then close.
 */
using System;
using System.Runtime.InteropServices;

namespace ShapeMotion
{
	public class AVIWrap
	{
		//HANDLE CreateAvi(int nFrameRate, LPTSTR sFile, WAVEFORMATEX* nPtrWaveFormat, HBITMAP pBitmap);
		[DllImport("AviWriter.dll")]
		static extern IntPtr CreateAvi(int nFrameRate, string sFile, IntPtr nPtrWaveFormat, IntPtr pBitmap);
		//int AddFrame(HANDLE nPtr, HBITMAP pBitmap);
		[DllImport("AviWriter.dll")]
		static extern int AddFrame(IntPtr nPtr, IntPtr pBitmap);
		//void ShutdownAvi(HANDLE nPtr);
		[DllImport("AviWriter.dll")]
		static extern void ShutdownAvi(IntPtr nPtr);

		IntPtr m_IPAvi = IntPtr.Zero;

		public AVIWrap( int nFrameRate, string sFile, IntPtr pBitmap )
		{
			m_IPAvi = CreateAvi( nFrameRate, sFile, IntPtr.Zero, pBitmap);
		}

		public bool IsValidAvi()
		{
			return m_IPAvi != IntPtr.Zero;
		}

		public bool AddFrame( IntPtr pBitmap )
		{
			if ( IntPtr.Zero != m_IPAvi )
			{
				AddFrame( m_IPAvi, pBitmap );
				return true;
			}
				return false;
		}

		public void CloseAvi()
		{
			if ( IntPtr.Zero != m_IPAvi )
			{
				ShutdownAvi( m_IPAvi );
				// Clearing the handle makes later AddFrame calls return false and stops the
				// finalizer from shutting it down a second time.
				m_IPAvi = IntPtr.Zero;
			}
		}

		~AVIWrap()
		{
			if ( IntPtr.Zero != m_IPAvi )
			{
				ShutdownAvi( m_IPAvi );
			}
		}
	}
}
