/*
 * Plain Win32 calls that WindowNeo makes: user32 window and monitor queries, WM_COPYDATA sending,
 * the shcore DPI query and the system window corner radius.
 */
using System;
using System.Runtime.InteropServices;

namespace STACK.ASPD.Internals
{
    /// <summary>
    /// Window messages handled by WindowNeo's hook.
    /// </summary>
    public enum WM
    {
        GETMINMAXINFO = 0x0024,
        COPYDATA = 0x004A,
        NCHITTEST = 0x0084
    }

    public static class User32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        public delegate bool EnumWindowsProc(IntPtr Hwnd, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

        [DllImport("user32.dll")]
        public static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        [DllImport("user32.dll")]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Copies a structure into newly allocated unmanaged memory; FreePtr releases it.
        /// </summary>
        public static IntPtr StructAlloc<T>(T Structure) where T : struct
        {
            IntPtr Pointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
            Marshal.StructureToPtr(Structure, Pointer, false);
            return Pointer;
        }

        /// <summary>
        /// Frees memory from StructAlloc or StringToHGlobalAnsi and clears the pointer; zero is ignored.
        /// </summary>
        public static void FreePtr(ref IntPtr Pointer)
        {
            if (Pointer != IntPtr.Zero)
                Marshal.FreeHGlobal(Pointer);
            Pointer = IntPtr.Zero;
        }
    }

    public static class ShCore
    {
        public enum MonitorDpiType
        {
            MDT_EFFECTIVE_DPI = 0,
            MDT_ANGULAR_DPI = 1,
            MDT_RAW_DPI = 2
        }

        [DllImport("shcore.dll")]
        public static extern uint GetDpiForMonitor(IntPtr hmonitor, MonitorDpiType dpiType, out uint dpiX, out uint dpiY);
    }

    public static class SystemUtils
    {
        /// <summary>
        /// Windows 11 (build 22000 and later) draws windows with 8 px rounded corners; earlier
        /// systems use square ones.
        /// </summary>
        public static double SystemWindowCornerRadius()
        {
            Version OS = Environment.OSVersion.Version;
            return OS.Major >= 10 && OS.Build >= 22000 && Environment.OSVersion.Platform == PlatformID.Win32NT ? 8 : 0;
        }
    }
}
