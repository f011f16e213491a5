using System.IO;

namespace FensaTo.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// The client's own folder below the user's temp folder, created when missing.
        /// </summary>
        public static string GetVellatixTempFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Vellatix")).FullName;
        }
    }
}
