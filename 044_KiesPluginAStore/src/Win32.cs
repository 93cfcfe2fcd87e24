/*
 * Declares the user32 calls for mapping client coordinates to the screen and moving a window, plus
 * a POINT struct for them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

internal static class Win32
{
	[DllImport("user32.dll")]
	internal static extern bool ClientToScreen(IntPtr hWnd, ref Win32.POINT lpPoint);

	[DllImport("user32.dll")]
	internal static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

	public struct POINT
	{
		public int X;

		public int Y;

		public POINT(int x, int y)
		{
			this.X = x;
			this.Y = y;
		}

		/// <summary>
		/// Convert.ToInt32 rounds halves to even: 2.5 becomes 2, 3.5 becomes 4.
		/// </summary>
		public POINT(Point pt)
		{
			this.X = Convert.ToInt32((double)pt.X);
			this.Y = Convert.ToInt32((double)pt.Y);
		}
	}
}
