/*
 * Reports whether a driver folder, and a DLL inside it, exist under the 64-bit Program Files
 * directory. Each answer is checked once per process and cached in a nullable field.
 */
using System;
using System.IO;

namespace BrewerUI.Utils
{
    public static class Setup
    {
        /// <summary>
        /// Null means the check has not run yet; after the first read, the cached result is
        /// returned without touching the disk.
        /// </summary>
        private static Nullable<Boolean> IsDriverlessInternal = null;
        public static Boolean IsDriverless 
        {
            get
            {
                if (!IsDriverlessInternal.HasValue)
                {
                    // ProgramW6432 is the environment variable for the 64-bit Program Files
                    // folder.
                    String ProgramFiles = Environment.GetEnvironmentVariable("ProgramW6432");
                    ProgramFiles = Path.Combine(ProgramFiles, "PDF Settings", "PDF Printer Driver");
                    IsDriverlessInternal = File.Exists(Path.Combine(ProgramFiles, "PDFPrinterDriver.dll"));
                }
                return IsDriverlessInternal.Value;
            }
        }
        
        private static Nullable<Boolean> HasProgramFilesInternal = null;
        public static Boolean HasProgramFiles 
        {
            get
            {
                if (!HasProgramFilesInternal.HasValue)
                {
                    String ProgramFiles = Environment.GetEnvironmentVariable("ProgramW6432");
                    ProgramFiles = Path.Combine(ProgramFiles, "PDF Settings", "PDF Printer Driver");
                    HasProgramFilesInternal = Directory.Exists(ProgramFiles);
                }
                return HasProgramFilesInternal.Value;
            }
        }
    }
}
