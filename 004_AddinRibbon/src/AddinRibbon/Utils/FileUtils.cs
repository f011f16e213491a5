/*
 * Resolves a known folder path through SHGetKnownFolderPath, with a path under the user profile as
 * fallback.
 */
using System;
using System.Runtime.InteropServices;

namespace AddinRibbon.Utils
{
    internal static class FileUtils
    {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHGetKnownFolderPath([MarshalAs(
          UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken,
          out IntPtr pszPath);

        public static string GetDownloadPath()
        {
            IntPtr PathPointer;

            // A nonzero HRESULT or a null pointer selects the fallback path.
            if (SHGetKnownFolderPath(new Guid(kt.qq.cP()), 0,
              IntPtr.Zero, out PathPointer) != 0 || PathPointer == IntPtr
              .Zero)
                return System.IO.Path.Combine(Environment.GetFolderPath(
                  Environment.SpecialFolder.UserProfile), kt.qq.cp());

            try
            {
                return Marshal.PtrToStringUni(PathPointer);
            }
            finally
            {
                // The shell allocates the returned string with CoTaskMemAlloc, so it is freed here
                // even if conversion throws.
                Marshal.FreeCoTaskMem(PathPointer);
            }
        }
    }
}
