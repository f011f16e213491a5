using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace AddinRibbon.Utils
{
	/// <summary>Removes the icon from a dialog's title bar (called from SourceInitialized).</summary>
	public static class IconHelper
	{
		private const int GWL_EXSTYLE = -20;
		private const int WS_EX_DLGMODALFRAME = 0x0001;
		private const int WM_SETICON = 0x0080;
		private const uint SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_NOZORDER = 0x0004, SWP_FRAMECHANGED = 0x0020;

		[DllImport("user32.dll")]
		private static extern int GetWindowLong(IntPtr hwnd, int index);

		[DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

		public static void RemoveIcon(Window window)
		{
			IntPtr hwnd = new WindowInteropHelper(window).Handle;
			// A modal dialog frame has no icon; clearing both icons removes what the class set.
			SetWindowLong(hwnd, GWL_EXSTYLE, GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_DLGMODALFRAME);
			SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
			SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
			SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
		}
	}
}
