/*
 * The user32 calls that SaveBeforeExitDialog makes through "pinvoke.user32": the owner window's
 * placement, whose showCmd tells whether it is minimized or maximized.
 */
using System;
using System.Runtime.InteropServices;
using STACK.ASPD.Internals;

namespace pinvoke
{
    public static class user32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            public int length;
            public uint flags;
            public uint showCmd;
            public User32.POINT ptMinPosition;
            public User32.POINT ptMaxPosition;
            public User32.RECT rcNormalPosition;
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// The shell icon of a file (FileAdd, PostOptionsHybrid), or null when the file has none;
        /// Small gives it at 16 x 16.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource getIcon(string path, bool Small)
        {
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            using (var Icon = System.Drawing.Icon.ExtractAssociatedIcon(path))
            {
                var Handle = Icon.Handle;
                var Size = Small ? System.Windows.Media.Imaging.BitmapSizeOptions.FromWidthAndHeight(16, 16) : System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions();
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(Handle, System.Windows.Int32Rect.Empty, Size);
            }
        }
    }
}
