using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using AddinRibbon.Utils;
using Excel = Microsoft.Office.Interop.Excel;

namespace EMFShared
{
    /// <summary>
    /// Reads the drawing records of a workbook's printed pages: Excel exports the workbook through
    /// the installed fixed-format converter (a COM class), which hands back the records as JSON.
    /// </summary>
    public static class EMFHelper
    {
        /// <summary>Null when the converter is not installed or its output cannot be read.</summary>
        public static List<EMFRecordMetadata> ProcessDocumentEMF(Dispatcher Dispatcher, Excel.Workbook Workbook)
        {
            List<EMFRecordMetadata> Records = null;
            // Runs on the dispatcher thread, where the Excel COM calls are made.
            Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
            {
                try
                {
                    Type ConverterType = Type.GetTypeFromCLSID(Guid.Parse("{115AE597-FA4A-4F81-B9D7-60337BD81F09}"));
                    object Converter = Activator.CreateInstance(ConverterType);
                    UnknownWrapper Wrapper = new UnknownWrapper(Converter);
                    Workbook.ExportAsFixedFormat(Excel.XlFixedFormatType.xlTypePDF, Path.Combine(FileUtils.GetDownloadPath(), "dummy.xps"),
                        Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, false, Wrapper);

                    // The converter returns a pointer to a UTF-16 string whose width follows the
                    // process bitness.
                    object OutString = ConverterType.InvokeMember("GetMetadataOutput", BindingFlags.InvokeMethod, null, Converter, null);
                    if (OutString is UInt32 Pointer32)
                    {
                        Records = EMFRecordMetadata.ParseRecords(Marshal.PtrToStringUni(new IntPtr(Pointer32)));
                    }
                    else if (OutString is UInt64 Pointer64)
                    {
                        Records = EMFRecordMetadata.ParseRecords(Marshal.PtrToStringUni(new IntPtr((long)Pointer64)));
                    }
                }
                catch (Exception ex) { QuickLogger.LogError($"EMFHelper.ProcessDocumentEMF: {ex.Message}"); }
            }));
            return Records;
        }

        /// <summary>The smallest box that holds all the records.</summary>
        public static Rect JoinEMFRecords(IEnumerable<EMFRecordMetadata> Records)
        {
            return Records.Select(r => r.Rectangle).Aggregate(Rect.Union);
        }
    }
}
