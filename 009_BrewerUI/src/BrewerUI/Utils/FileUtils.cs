using Alvavex.Wrappers;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace BrewerUI.Utils
{
    internal static class FileUtils
    {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHGetKnownFolderPath(
           [MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
           uint dwFlags,
           IntPtr hToken,
           out IntPtr pszPath);

        /// <summary>
        /// Asks the shell for the known folder and falls back to a folder under the user profile if
        /// the call fails.
        /// </summary>
        public static string GetDownloadPath()
        {
            if (SHGetKnownFolderPath(new Guid(ala.bat.Va()), 0, IntPtr.Zero, out IntPtr outPath) != 0 || outPath == IntPtr.Zero)
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ala.bat.VB());
            }

            try
            {
                return Marshal.PtrToStringUni(outPath);
            }
            finally
            {
                // The shell allocates the string with the COM allocator, so it must be freed here
                // even if conversion throws.
                Marshal.FreeCoTaskMem(outPath);
            }
        }

        /// <summary>
        /// Hands the path to the converter executable, which performs the deletion; nothing is
        /// deleted here.
        /// </summary>
        private static void RegisterDeletionOnRestart(string Path)
        {
            Process.Start(AlvavexPdfBrewerApiLibrary.GetConverterExePath(), ala.bat.Vb() + Path + ala.bat.BI());
        }

        public static void DeleteFileOnRestart(string TmpFile)
        {
            if (File.Exists(TmpFile))
            {
                RegisterDeletionOnRestart(TmpFile);
            }
        }

        public static void DeleteDirectoryOnRestart(string Dir)
        {
            if (Directory.Exists(Dir))
            {
                RegisterDeletionOnRestart(Dir);
            }
        }

        /// <summary>
        /// Opening with FileShare.None fails while any other handle is open, which counts as
        /// locked.
        /// </summary>
        internal static bool IsFileLocked(string fileName)
        {
            FileInfo file = new FileInfo(fileName);
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                // Any IOException, including a missing file, is reported as locked.
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            return false;
        }
    }
}
