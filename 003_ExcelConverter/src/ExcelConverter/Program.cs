/*
 * Checks the command line, then drives a hidden Excel instance over COM to open the input workbook
 * and export it as a PDF at the output path. DoConvert runs the whole job between Hook and Unhook
 * so progress windows are hidden. Its finally block closes the workbook, quits Excel and releases
 * the COM references whether or not the export worked. The process exits with 0 only when Main
 * falls through every check.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System;

namespace ExcelConverter
{
    static class Program
    {

        /// <summary>
        /// Returns true only when both Open and ExportAsFixedFormat finish. Any exception gives
        /// false, including the one raised when activation yields no Application.
        /// </summary>
        private static bool DoConvert(string inputFilename, string outputFilename)
        {
            // The hook goes in before Excel starts, so even the first progress window is caught.
            var hook = OfficeConverterHelper.Hook();

            // These are declared outside try so that finally can tell which objects were created
            // and release only those.
            Application excelApp = null;
            _Workbook excelWorkbook = null;

            try
            {

                // Set Excel stuff.
                excelApp = Activator.CreateInstance(
                    Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046"))
                ) as Application;
                // Disabling macros this way applies to workbooks opened afterwards, so this
                // setting must come before Workbooks.Open.
                excelApp.AutomationSecurity = MsoAutomationSecurity.msoAutomationSecurityForceDisable;
                // Each setting is best effort. If one throws, the empty catch skips the settings
                // after it and the conversion goes on.
                try
                {
                    excelApp.DisplayAlerts = false;
                    excelApp.Visible = false;
                    excelApp.WindowState = XlWindowState.xlMinimized;
                    excelApp.ScreenUpdating = false;
                } catch { }

                // Load the workbook.
                excelWorkbook = excelApp.Workbooks.Open(
                    Filename: inputFilename,
                    ReadOnly: true,
                    Origin: XlPlatform.xlWindows,
                    AddToMru: false,
                    CorruptLoad: XlCorruptLoad.xlRepairFile,
                    UpdateLinks: 2,
                    Format: 4,      // Semicolons
                    Password: "",  // None
                    WriteResPassword: "fake",
                    IgnoreReadOnlyRecommended: true,
                    Delimiter: "",
                    Editable: false,
                    Notify: false,
                    Local: true
                );

                // Export as PDF.
                excelWorkbook.ExportAsFixedFormat(
                    Type: XlFixedFormatType.xlTypePDF,
                    Filename: outputFilename,
                    Quality: XlFixedFormatQuality.xlQualityStandard,
                    IncludeDocProperties: true,
                    IgnorePrintAreas: false,
                    OpenAfterPublish: false
                );

                // Cool, it worked.
                return true;

            }
            catch (Exception)
            {
                // Main only ever sees false here, and the finally block still runs after this
                // return.
                return false;
            }

            // Cleanup stuff...
            finally
            {

                // Garbage collect excelStuff.
                GC.Collect();
                // Collecting first lets finalizers release wrappers that were never stored in a
                // variable, such as the Workbooks collection used by Open.
                GC.WaitForPendingFinalizers();

                // Close the workbook.
                if (excelWorkbook != null)
                {
                    // The workbook is closed without saving, so the source file is left as it was.
                    // Releasing the wrapper drops this process's reference to the workbook.
                    try
                    {
                        excelWorkbook.Close(SaveChanges: false);
                    }
                    catch { }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(excelWorkbook);
                }

                // Quit Excel.
                if (excelApp != null)
                {
                    // Quit comes after the workbook is closed, and releasing the Application
                    // reference lets the Excel process end.
                    excelApp.Quit();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(excelApp);
                }

                // Delete Excel from RAM!
                GC.Collect();
                // A second pass collects the wrappers released just above.
                GC.WaitForPendingFinalizers();

                excelApp = null;


                // The hook is removed last, so any progress window shown while Excel closes is
                // still hidden.
                OfficeConverterHelper.Unhook(hook);

            }

        }

        /// <summary>
        /// Office automation objects expect a single-threaded apartment on the calling thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length != 2) // Convert only allows two things: input file and output file.
            {
                // Environment.Exit ends the process at once, so no later check runs.
                Environment.Exit(1);
            }

            // File.Exists also returns false for directories, invalid paths and files the process
            // may not read, and all of these end with code 2.
            if (!System.IO.File.Exists(args[0])) // Input file does not exist.
            {
                Environment.Exit(2);
            }

            // The output path is not checked beforehand. An unwritable path shows up as an export
            // exception, which ends with code 3.
            if (!DoConvert(args[0], args[1]))
            { // Just an error when doing a conversion.
                Environment.Exit(3);
            }

        }
    }
}
