/*
 * Centres a window in one of two ways: in the work area of the monitor under the cursor, or over
 * its owner. Both work in physical pixels through Win32 calls. Each gives up silently when a
 * handle or any Win32 query fails, and only moves the window, never resizing, reordering or
 * activating it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace FensaTo.Utils
{
	public static class WindowPositioning
	{
		public static void CenterOnCursorMonitor(Window Window)
		{
			IntPtr windowHandle = new WindowInteropHelper(Window).Handle;
			// A zero handle means the window has no native window yet, so this must run after it
			// is created.
			if (windowHandle == IntPtr.Zero)
			{
				return;
			}

			if (!User32Utils.GetCursorPos(out User32Utils.POINT Cursor))
			{
				return;
			}

			IntPtr monitor = User32Utils.MonitorFromPoint(Cursor, User32Utils.MONITOR_DEFAULTTONEAREST);
			if (monitor == IntPtr.Zero)
			{
				return;
			}

			User32Utils.MONITORINFO monitorInfo = new User32Utils.MONITORINFO
			{
				cbSize = Marshal.SizeOf(typeof(User32Utils.MONITORINFO))
			};

			if (!User32Utils.GetMonitorInfo(monitor, ref monitorInfo))
			{
				return;
			}

			if (!User32Utils.GetWindowRect(windowHandle, out User32Utils.RECT WindowRect))
			{
				return;
			}

			int windowWidth = WindowRect.Right - WindowRect.Left;
			int windowHeight = WindowRect.Bottom - WindowRect.Top;

			// A work area 0 to 1920 wide and an 800-pixel window give x = 0 + (1120 / 2) = 560; a
			// window wider than the area gets a negative offset.
			int x = monitorInfo.rcWork.Left + ((monitorInfo.rcWork.Right - monitorInfo.rcWork.Left - windowWidth) / 2);
			int y = monitorInfo.rcWork.Top + ((monitorInfo.rcWork.Bottom - monitorInfo.rcWork.Top - windowHeight) / 2);

			User32Utils.SetWindowPos(
				windowHandle,
				IntPtr.Zero,
				x,
				y,
				0,
				0,
				User32Utils.SWP_NOSIZE |
				User32Utils.SWP_NOZORDER |
				User32Utils.SWP_NOACTIVATE
			);
		}

		public static void CenterOnOwner(Window Window)
		{
			if (Window.Owner == null)
			{
				return;
			}

			IntPtr ownerHandle = new WindowInteropHelper(Window.Owner).Handle;
			IntPtr windowHandle = new WindowInteropHelper(Window).Handle;
			if (ownerHandle == IntPtr.Zero || windowHandle == IntPtr.Zero)
			{
				return;
			}

			if (!User32Utils.GetWindowRect(ownerHandle, out User32Utils.RECT OwnerRect))
			{
				return;
			}

			// The window's own rectangle gives its size in pixels, as for the owner; WPF's Width is
			// NaN when unset and ActualWidth is still 0 when the source is initialised.
			if (!User32Utils.GetWindowRect(windowHandle, out User32Utils.RECT WindowRect))
			{
				return;
			}

			int Width = WindowRect.Right - WindowRect.Left;
			int Height = WindowRect.Bottom - WindowRect.Top;

			int x = OwnerRect.Left + ((OwnerRect.Right - OwnerRect.Left - Width) / 2);
			int y = OwnerRect.Top + ((OwnerRect.Bottom - OwnerRect.Top - Height) / 2);

			User32Utils.SetWindowPos(
				windowHandle,
				IntPtr.Zero,
				x,
				y,
				0,
				0,
				User32Utils.SWP_NOSIZE |
				User32Utils.SWP_NOZORDER |
				User32Utils.SWP_NOACTIVATE
			);
		}
	}
}
