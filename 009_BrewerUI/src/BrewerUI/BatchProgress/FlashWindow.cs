/*
 * Flashes a window's taskbar button (FlashWindowEx of user32): until it is stopped, as the batch
 * progress does when its jobs end, or until the window comes to the front, as the merge window
 * does when files are handed to it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace BrewerUI
{
    internal static class FlashWindow
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        private const uint FLASHW_STOP = 0;
        private const uint FLASHW_ALL = 3;
        private const uint FLASHW_TIMERNOFG = 12;

        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        private static bool Send(Window Window, uint Flags, uint Count)
        {
            var Info = new FLASHWINFO
            {
                hwnd = new WindowInteropHelper(Window).Handle,
                dwFlags = Flags,
                uCount = Count
            };
            Info.cbSize = (uint)Marshal.SizeOf(Info);
            return FlashWindowEx(ref Info);
        }

        public static bool Flash(Window Window, uint Count) => Send(Window, FLASHW_ALL, Count);

        public static bool StopFlash(Window Window) => Send(Window, FLASHW_STOP, 0);

        public static bool FlashUntilActivated(Window Window) => Send(Window, FLASHW_ALL | FLASHW_TIMERNOFG, 0);
    }
}
