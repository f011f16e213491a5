/*
 * The add-in opens downloadable e-invoice sample workbooks and exports sheets to PDF.
 * NavigateToEInvoiceExample maps a format to a key and a friendly file name. It downloads and
 * opens the workbook on a BackgroundWorker while a modal progress dialog is shown, then creates a
 * pane for the opened window on the dispatcher. RecreatedSheetConversion builds a workbook copy
 * through ExcelLayoutTool, caches its layout info in ExcelLayoutCache by window handle, exports
 * the copy and processes its EMF layout; if that fails with anything other than CancelException,
 * it falls back to ExcelDefaultPDFConversion. That fallback centers the page setup of the target
 * sheet, keeping the old flags in SheetsPageSetup, and restores them afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Linq;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;
using System.Threading;

using Excel = Microsoft.Office.Interop.Excel;
using System.ComponentModel.Composition;
using SharedExcel;
using AddinRibbon.Dialogs;
using System.ComponentModel.Composition.Primitives;
using AddinRibbon.Exceptions;
using AddinRibbon;
using System.Windows.Controls;

namespace ValbeVio
{
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase, IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout
    {

        /// <summary>
        /// Navigate to a public repository with an EInvoice example by format
        /// </summary>
        public void NavigateToEInvoiceExample(EInvoiceFormat Format)
        {
            // Exceptions from the format switch, the progress dialog or the dispatcher step are
            // logged as errors and swallowed here, not rethrown to the caller.
            try
            {
                ExcelUtils.RemoveEditingMode(Globals.ThisAddIn.Application);
                string Key = ""; string FriendlyName = "";
                // Each format selects an example key and a friendly file name, and all four
                // XRechnung versions share one example. Unknown formats start a process with
                // ExampleHashDefault and return without downloading anything.
                switch (Format)
                {
                    case EInvoiceFormat.ZUGFeRD10Basic:
                        Key = EInvoiceConstants.ExampleHashZUGFeRD10Basic;
                        FriendlyName = EInvoiceConstants.FriendlyFileNameZUGFeRD10Basic;
                        break;
                    case EInvoiceFormat.ZUGFeRD10Comfort:
                        Key = EInvoiceConstants.ExampleHashZUGFeRD10Comfort;
                        FriendlyName = EInvoiceConstants.FriendlyFileNameZUGFeRD10Comfort;
                        break;
                    case EInvoiceFormat.ZUGFeRD23Basic:
                        Key = EInvoiceConstants.ExampleHashZUGFeRD23Basic;
                        FriendlyName = EInvoiceConstants.FriendlyFileNameZUGFeRD23Basic;
                        break;
                    case EInvoiceFormat.ZUGFeRD23Comfort:
                        Key = EInvoiceConstants.ExampleHashZUGFeRD23Comfort;
                        FriendlyName = EInvoiceConstants.FriendlyFileNameZUGFeRD23Comfort;
                        break;
                    case EInvoiceFormat.ZUGFeRD23Extended:
                        Key = EInvoiceConstants.ExampleHashZUGFeRD23Extended;
                        FriendlyName = EInvoiceConstants.FriendlyFileNameZUGFeRD23Extended;
                        break;
                    case EInvoiceFormat.XRechnung200:
                    case EInvoiceFormat.XRechnung220:
                    case EInvoiceFormat.XRechnung231:
                    case EInvoiceFormat.XRechnung302:
                        Key = EInvoiceConstants.ExampleHashXRechnung;
                        FriendlyName = EInvoiceConstants.FriendlyFileNameXRechnung;
                        break;
                    case EInvoiceFormat.FatturaPA:
                        Key = EInvoiceConstants.ExampleHashFatturaPA;
                        FriendlyName = EInvoiceConstants.FriendlyFileNameFatturaPA;
                        break;
                    default:
                        Process.Start(EInvoiceConstants.ExampleHashDefault);
                        return;
                }
                // A format whose key constant is empty or whitespace ends here with nothing
                // downloaded.
                if (string.IsNullOrWhiteSpace(Key)) return;

                // create a new thread to download the eInvoice example
                BackgroundWorker worker = new BackgroundWorker();
                // These locals are captured by both lambdas: the worker writes them, and the UI
                // thread reads them only after ShowDialog returns. Success is also handed to the
                // progress dialog as a result delegate.
                bool Success = false;
                Excel.Window OpenedWindow = null;
                Excel.Workbook OpenedWorkbook = null;
                Excel.Worksheet OpenedWorksheet = null;
                int OpenedHwnd = 0;
                worker.DoWork += (s, e) =>
                {
                    try
                    {
                        // The OR adds TLS 1.2 to the enabled protocols and keeps the ones already
                        // set.
                        ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                        using (var webClient = new TimedWebClient())
                        {
                            webClient.Timeout = 15; // timeout in seconds
                            string FileName;

                            // the Path may not exists when selecting the "Do not show downloads as notification" option inside Mozilla Firefox
                            // use a temporary folder in this case
                            var DownloadPath = FileUtils.GetDownloadPath();
                            if (Directory.Exists(DownloadPath))
                            {
                                // Existing files are not overwritten; a counter suffix is added
                                // instead. Example: if "Name.xlsx" and "Name_1.xlsx" exist, the
                                // loop tries "Name_1.xlsx", then "Name_2.xlsx", and saves there.
                                FileName = DownloadPath + @"\" + FriendlyName + ".xlsx";
                                int Count = 1;
                                while (File.Exists(FileName))
                                {
                                    FileName = DownloadPath + string.Format(@"\{0}_{1}.xlsx", FriendlyName, Count++);
                                }
                            }
                            else
                            {
                                // The new GUID subfolder is unique on each call, so this branch
                                // needs no collision loop.
                                var TempDownloadPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp-Brew-XL", "UnreadableDownloadFolder", Guid.NewGuid().ToString()); // guid is needed when downloading files with the same name.
                                Directory.CreateDirectory(TempDownloadPath);
                                FileName = TempDownloadPath + @"\" + FriendlyName + ".xlsx";
                            }

                            // The URL is the base address followed by the key. A failed or
                            // timed-out download lands in the catch below and leaves Success
                            // false.
                            webClient.DownloadFile("https://share.example/index.php/s/" + Key, FileName);
                            OpenedWorkbook = Application.Workbooks.Open(FileName);
                            OpenedWorksheet = OpenedWorkbook.ActiveSheet;
                            // The first window of the opened workbook is used, or the
                            // application's active window if the workbook has none. Its Hwnd later
                            // identifies the pane.
                            OpenedWindow = OpenedWorkbook.Windows.Count > 0 ? OpenedWorkbook.Windows[1] : Application.ActiveWindow;
                            OpenedHwnd = OpenedWindow.Hwnd;
                        }
                        Success = true;
                    }
                    catch (Exception ex)
                    {
                        // Download and open errors are logged only as warnings; the UI thread then
                        // stops at the Success check.
                        QuickLogger.LogWarning(string.Format(Ribbon.ResourceManager.GetString("EInvoiceDependencyUnavailable"), ex));
                    }
                };
                // The dialog runs the worker and receives the Success delegate, so the outcome is
                // read after the worker finishes.
                ProgressDialog dependencyDownload = new ProgressDialog(Ribbon.ResourceManager, worker, Ribbon.ResourceManager.GetString("ProgressOpenSampleFile"), () => Success, null, Ribbon.ResourceManager.GetString("ProgressCancel"), false);
                // Centers the dialog over the active Excel window and passes whether that window
                // is maximized.
                RibbonUtils.CenterOnOwner(dependencyDownload, (IntPtr)Application.ActiveWindow.Hwnd, Application.ActiveWindow.WindowState == XlWindowState.xlMaximized);
                dependencyDownload.ShowDialog();

                // When the download or open failed, no pane is created and nothing else happens.
                if (!Success) return;

                // create a new instance on the ui thread
                Dispatcher.Invoke(new Action(() =>
                {
                    // The pane is built for the opened window's handle, workbook, sheet and
                    // format, then that window is activated and the ribbon tab shown.
                    CreatePane(OpenedHwnd, OpenedWorkbook, OpenedWorksheet, Format, false);
                    OpenedWindow.Activate();
                    Ribbon.ActivateTab();
                }));
            }
            catch (Exception ex)
            {
                QuickLogger.LogError(String.Format(Ribbon.ResourceManager.GetString("ProgressFailedOpenFile"), ex));
            }
        }

        /// <summary>
        /// Saves each named sheet's current centering flags into SheetsPageSetup, keyed by sheet
        /// name, then turns both on. ReSetPreviousValues must run afterwards with the same list, or
        /// the sheets keep the forced centering. The only caller here passes zero or one name.
        /// </summary>
        private void SetValuesBeforeExporting(List<string> sheetsToExport)
        {
            foreach (string s in sheetsToExport)
            {
                Excel.Worksheet ws = Application.Sheets[s];
                SheetsPageSetup[s] = new SheetPageSetup
                {
                    centeredH = ws.PageSetup.CenterHorizontally,
                    centeredV = ws.PageSetup.CenterVertically
                };
                ws.PageSetup.CenterHorizontally = true;
                ws.PageSetup.CenterVertically = true;

            }
        }

        /// <summary>
        /// Restores the flags only for sheets that have a saved entry, then removes that entry.
        /// Sheets without an entry are left unchanged.
        /// </summary>
        private void ReSetPreviousValues(List<string> sheetsToExport)
        {
            foreach (string s in sheetsToExport)
            {
                Excel.Worksheet ws = Application.Sheets[s];
                if (SheetsPageSetup.TryGetValue(s, out SheetPageSetup defaultvalues))
                {
                    ws.PageSetup.CenterHorizontally = defaultvalues.centeredH;
                    ws.PageSetup.CenterVertically = defaultvalues.centeredV;
                    SheetsPageSetup.Remove(s);
                }
            }
        }

        /// <summary>
        /// Reads the merge cache stored for the active window's handle. It returns "" when the
        /// window has no cached layout or the cache is null.
        /// </summary>
        public string PageContentCombineProperty()
        {
            if (ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExcelLayoutInfo layoutInfo) && layoutInfo.PageMergeCache != null)
            {
                return ExcelPageContentCombine.PageContentCombineProperty(layoutInfo.PageMergeCache);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Uses the same lookup as PageContentCombineProperty and returns false when no cached
        /// merge info exists for the active window.
        /// </summary>
        public Boolean NeedsToCombineContent()
        {
            if (ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExcelLayoutInfo layoutInfo) && layoutInfo.PageMergeCache != null)
            {
                return ExcelPageContentCombine.NeedsToCombineContent(layoutInfo.PageMergeCache);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Tries the layout-tool export first. Any failure except cancellation falls back to the
        /// plain Excel export of the same sheet into the same FileName.
        /// </summary>
        private void RecreatedSheetConversion(string FileName, string TempPath, ConversionInfo ConversionParameters, string sheetName)
        {
            var Application = this.Application;

            ExcelLayoutTool ExcelLayoutTool = null;
            string workbookcopyfilename = "";
            try
            {
                // Constructing ExcelLayoutTool yields both the layout info and the workbook copy's
                // file name. The layout is cached under the application's Hwnd, and the combine
                // methods above read the cache by the active window's Hwnd.
                QuickLogger.LogExecutionTime(() =>
                {
                    ExcelLayoutTool = new ExcelLayoutTool(Application, Ribbon.ResourceManager, Dispatcher, TempPath, sheetName, ConversionParameters);
                    ExcelLayoutCache[Application.Hwnd] = ExcelLayoutTool.WorkbookLayoutInfo;
                    workbookcopyfilename = ExcelLayoutTool.WorkbookCopyFileName;
                }, "ExcelLayoutTool.PrecacheLayout", 26);

                // Alerts are off only while the copy opens, so repair or link prompts don't
                // interrupt. The finally block restores the user's setting even if Open throws.
                bool DisplayAlerts = Application.DisplayAlerts;
                Application.DisplayAlerts = false;
                try
                {
                    // The copy is opened with UpdateLinks false, ReadOnly true and Editable false,
                    // and with xlRepairFile as the corrupt-load mode.
                    Application.Workbooks.Open(workbookcopyfilename, false, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlCorruptLoad.xlRepairFile);
                }
                finally
                {
                    Application.DisplayAlerts = DisplayAlerts;
                }

                // Setting IsAddin hides the copy's workbook window, so the user does not see it
                // during export.
                foreach (Excel.Workbook wk in Application.Workbooks)
                {
                    if (wk.Name.Equals(Path.GetFileName(workbookcopyfilename)))
                    {
                        wk.IsAddin = true;
                    }
                }

                // The copy is found by its file name alone, just as the loop above matched it.
                Excel.Workbook workbook = Application.Workbooks[Path.GetFileName(workbookcopyfilename)];

                // The fourth argument (IgnorePrintAreas true) exports the whole sheet content and
                // ignores any print areas.
                workbook.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, FileName,
                    Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                // EMF processing runs only when the tool produced sheet layout info. The formulas
                // and comments flags are refreshed first so ProcessEMFLayout sees the current
                // state.
                if (ExcelLayoutTool != null && ExcelLayoutTool.WorkbookLayoutInfo != null && ExcelLayoutTool.WorkbookLayoutInfo.SheetsLayoutInfo != null)
                {
                    ConversionParameters.formulas = ContainsFormulas();
                    ConversionParameters.comments = ContainsComments();

                    QuickLogger.LogExecutionTime(() =>
                    {
                        ProcessEMFLayout(workbook, ConversionParameters);
                    }, "ExcelLayoutTool.PrecacheLayout", 65);
                }
                // On success the copy is closed without saving and its file deleted.
                Application.Workbooks[Path.GetFileName(workbookcopyfilename)].Close(false);
                File.Delete(workbookcopyfilename);
            }
            catch (Exception ex)
            {
                // On failure, CloseWorkbookCopy removes the copy first. A CancelException is
                // rethrown so a user cancel stops the export, while any other error triggers the
                // default conversion.
                QuickLogger.LogError("Recreate converstion: " + ex.Message);
                CloseWorkbookCopy(workbookcopyfilename);
                if (ex is CancelException)
                {
                    throw;
                }
                else
                {
                    ExcelDefaultPDFConversion(FileName, sheetName);
                }
            }
        }

        /// <summary>
        /// Cleanup is best-effort. An empty name returns at once, only the first workbook with a
        /// matching name is closed, and any error is logged as a warning instead of thrown.
        /// </summary>
        private void CloseWorkbookCopy(string workbookcopyfilename)
        {
            try
            {
                if (string.IsNullOrEmpty(workbookcopyfilename)) return;
                string copyName = Path.GetFileName(workbookcopyfilename);
                foreach (Excel.Workbook wk in Application.Workbooks)
                {
                    if (wk.Name.Equals(copyName))
                    {
                        wk.Close(false);
                        break;
                    }
                }
                if (File.Exists(workbookcopyfilename)) File.Delete(workbookcopyfilename);
            }
            catch (Exception ex)
            {
                QuickLogger.LogWarning("Workbook copy cleanup: " + ex.Message);
            }
        }

        /// <summary>
        /// An empty sheetName gives an empty list, so no page setup is changed and the active sheet
        /// is exported. Otherwise only the named sheet's centering is forced during the export.
        /// </summary>
        private void ExcelDefaultPDFConversion(string FileName, string sheetName, SheetBookMenu selectionToConvert = SheetBookMenu.CurrentSheet)
        {
            var sheetsToExport = string.IsNullOrEmpty(sheetName) ? new List<string>() : new List<string> { sheetName };
            SetValuesBeforeExporting(sheetsToExport);
            try
            {
                // For SelectedExportArea the range comes from the ExportAreaCache entry of the
                // active window.
                if (selectionToConvert == SheetBookMenu.SelectedExportArea)
                {
                    Range ExportArea = null;
                    if (ExportAreaCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExportAreaHelper helper))
                    {
                        ExportArea = helper.ExportAreaSelection;
                    }
                    ExportArea.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, FileName,
                          Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
 
                else if (!string.IsNullOrEmpty(sheetName))
                {
                    // IgnorePrintAreas true exports the whole sheet content, not just a defined
                    // print area.
                    Application.Sheets[sheetName].ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, FileName,
                          IgnorePrintAreas: true);
                }
                else
                {
                    Application.ActiveSheet.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, FileName,
                        IgnorePrintAreas: true);
                }
            }
            catch (COMException ex)
            {
                // On a COM failure, screen updating is turned back on, the error box is shown on
                // the dispatcher, and an InvalidOperationException with the same message is thrown
                // to the caller.
                QuickLogger.LogError(string.Format(Ribbon.ResourceManager.GetString("MsgClipboard"), ex));
                Application.ScreenUpdating = true;
                Dispatcher.Invoke(() =>
                {
                    CustomizedErrorMsgBox customMsgBox = new CustomizedErrorMsgBox(Ribbon.ResourceManager.GetString("MsgClipboard"));
                    RibbonUtils.CenterOnOwner(customMsgBox, (IntPtr)Application.ActiveWindow.Hwnd, Application.ActiveWindow.WindowState == XlWindowState.xlMaximized);
                    customMsgBox.ShowDialog();
                });
                throw new System.InvalidOperationException(Ribbon.ResourceManager.GetString("MsgClipboard"));
            }
            finally
            {
                // Runs after both success and failure, so the sheet's saved centering flags are
                // restored and its SheetsPageSetup entry removed.
                ReSetPreviousValues(sheetsToExport);
            }

        }
  
    }
}
