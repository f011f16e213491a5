/*
 * Hands a native window handle (Excel's window) to WinForms as a dialog owner.
 */
using System;
using System.Windows.Forms;

namespace SharedExcel
{
    public class Win32WindowWrapper : IWin32Window
    {
        public IntPtr Handle { get; }

        private Win32WindowWrapper(IntPtr Handle)
        {
            this.Handle = Handle;
        }

        public static Win32WindowWrapper FromHandle(int Hwnd)
        {
            return new Win32WindowWrapper(new IntPtr(Hwnd));
        }
    }
}
