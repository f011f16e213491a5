using System;
using System.Runtime.InteropServices;

namespace AddinRibbon.Utils
{
	/// <summary>
	/// user32 window calls used by the dialogs and the e-invoice error popup: active window, window
	/// position and placement, the class style, and the WinEvent hook that lets a popup follow the
	/// host window.
	/// </summary>
	public static class WindowsUtils
	{
		public enum EventConstant : uint
		{
			EVENT_SYSTEM_FOREGROUND = 0x0003,
			EVENT_SYSTEM_MOVESIZESTART = 0x000A,
			EVENT_SYSTEM_MOVESIZEEND = 0x000B,
			EVENT_SYSTEM_MINIMIZESTART = 0x0016,
			EVENT_SYSTEM_MINIMIZEEND = 0x0017,
			EVENT_OBJECT_LOCATIONCHANGE = 0x800B
		}

		[Flags]
		public enum SetWindowPosFlags : uint
		{
			SWP_NOSIZE = 0x0001,
			SWP_NOMOVE = 0x0002,
			SWP_NOZORDER = 0x0004,
			SWP_NOACTIVATE = 0x0010,
			SWP_NOCOPYBITS = 0x0100
		}

		public enum ShowWindowCommands
		{
			Hide = 0,
			Normal = 1,
			ShowMinimized = 2,
			ShowMaximized = 3
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public int Width => Right - Left;
			public int Height => Bottom - Top;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int X;
			public int Y;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct WINDOWPLACEMENT
		{
			public int Length;
			public int Flags;
			public ShowWindowCommands ShowCmd;
			public POINT MinPosition;
			public POINT MaxPosition;
			public RECT NormalPosition;
		}

		public delegate void WinEventProc(IntPtr hWinEventHook, EventConstant iEvent, IntPtr hWnd, int idObject, int idChild, int dwEventThread, int dwmsEventTime);

		[DllImport("user32.dll")]
		public static extern IntPtr SetWinEventHook(EventConstant eventMin, EventConstant eventMax, IntPtr hmodWinEventProc, WinEventProc lpfnWinEventProc, int idProcess, int idThread, int dwFlags);

		[DllImport("user32.dll")]
		public static extern bool UnhookWinEvent(IntPtr hWinEventHook);

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags uFlags);

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags uFlags);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32.dll")]
		public static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

		[DllImport("user32.dll")]
		public static extern IntPtr GetActiveWindow();

		[DllImport("user32.dll")]
		public static extern IntPtr SetActiveWindow(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "GetClassLong")]
		public static extern int GetClassLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "SetClassLong")]
		public static extern int SetClassLong(IntPtr hWnd, int nIndex, int dwNewLong);
	}
}
