/*
 * The folders and address of the summary window, and the licences that its toolbox and brewer
 * API jobs are given: none ships here, so both libraries answer unlicensed.
 */
using System.IO;

namespace BrewerUI.Summarize
{
    internal static class BrewerPaths
    {
        public const string Name = "ALVAVEX";
        public const string BrewerUri = "https://www.example.com/pdfbrewer";

        /// <summary>
        /// The folder of the trace logs, ending in a separator so that a file name can follow.
        /// </summary>
        public static string LogsDir => Path.Combine(Path.GetTempPath(), Name, "Logs") + Path.DirectorySeparatorChar;

        public static void EnsureLogsDir() => Directory.CreateDirectory(LogsDir);
    }

    internal static class ToolboxLicense
    {
        public static string GetCompany() => "";
        public static string GetKey() => "";
    }

    internal static class BrewerApiLicense
    {
        public static string GetCompany() => "";
        public static string GetKey() => "";
    }
}
