/*
 * Switches Excel's active printer to the printer named by BrewerPrinterName unless it is already
 * selected, and always returns the printer string that was active on entry, so a caller can later
 * restore it with SetPrinter. The resolution comes from the second comma-separated field of that
 * printer's entry under a per-user registry key. A missing key or a missing entry is logged and
 * raised as NotSupportedException.
 */
using AddinRibbon.Utils;
using Alvavex.Wrappers.BrewerApi;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System;

namespace SharedExcel
{
    public class PrinterUtils
    {
        public static string UseBrewerPrinterIfNotDefault(Application Application)
        {
            string PreviousDefaultPrinter = Application.ActivePrinter;
            string BrewerPrinterName = AlvavexPdfbrewerApiJob.BrewerPrinterName;
            // A prefix test is used because Excel's ActivePrinter string carries a port suffix
            // after the printer name.
            if (!PreviousDefaultPrinter.StartsWith(BrewerPrinterName))
            {
                string Resolution = string.Empty;

                using (RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\MarkStudio Ltd\PDFSupreme5\DriverMappings"))
                {
                    if (Key != null)
                    {
                        object value = Key.GetValue(BrewerPrinterName);
                        if (value != null)
                        {
                            string[] BrewerValues = value.ToString().Split(',');
                            // With fewer than two fields, Resolution stays empty and still goes
                            // into the printer string below.
                            if (BrewerValues.Length >= 2)
                            {
                                Resolution = BrewerValues[1];
                            }
                        }
                        else
                        {
                            QuickLogger.LogError("BrewerPrinterName");
                            throw new NotSupportedException("Could not find Brewer Driver Resolution");
                        }
                        // The second-to-last space-separated token of the current printer string
                        // is reused in the new one; with fewer than three tokens the active
                        // printer is left as it was.
                        string[] Tokens = Application.ActivePrinter.Split(' ');
                        if (Tokens.Length >= 3)
                        {
                            Application.ActivePrinter = $"{BrewerPrinterName} {Tokens[Tokens.Length - 2]}, point 4 inches wide by 4.5 inches high, {Resolution} dots per inch";
                        }
                    }
                    else
                    {
                        QuickLogger.LogError("DriverMappings");
                        throw new NotSupportedException("Could not find Brewer Driver Mappings");
                    }
                }
            }
            // Returned even when no switch happened.
            return PreviousDefaultPrinter;
        }

        public static void SetPrinter(Application Application, string defaultPrinterName)
        {
            Application.ActivePrinter = defaultPrinterName;
        }
    }
}
