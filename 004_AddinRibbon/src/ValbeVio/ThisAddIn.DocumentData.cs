/*
 * Connects Excel's active window to the add-in's per-window caches and exposes workbook operations
 * through the interfaces it implements. Export-area and layout state are looked up by the active
 * window's handle in ExportAreaCache and ExcelLayoutCache. Clearing the export area collapses a
 * multi-cell selection, resets the menu choice, unhooks the sheet-selection handler and refreshes
 * the ribbon. CreateRibbonExtensibilityObject loads BrewerSettings and Culture before the ribbon
 * is built from them. GetPDF reads per-window flags to choose between a recreated-sheet conversion
 * and Excel's own export, then restores the printer and screen updating.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using AddinRibbon.Dialogs;
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;
using ValbeVio.Properties;
using Microsoft.Office.Interop.Excel;
using SharedExcel;
using Application = Microsoft.Office.Interop.Excel.Application;
using Shape = Microsoft.Office.Interop.Excel.Shape;
using Window = Microsoft.Office.Interop.Excel.Window;
using xl = Microsoft.Office.Interop.Excel;
namespace ValbeVio
{
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase, IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout
    {
        public void ClearExportArea()
        {
            // When the active window has no cached helper nothing happens, including the cleanup
            // in the finally block.
            if (ExportAreaCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExportAreaHelper exportAreaHelper))
            {
                try
                {
                    // Only a selection of more than one cell is reduced to a single cell taken
                    // from it; a single-cell selection is left alone.
                    if (exportAreaHelper.ExportAreaSelection != null &&
                        Application.Selection is Range range &&
                        range.Count > 1)
                    {
                        Application.Selection.Cells(Application.Selection.Row, Application.Selection.Column).Select();
                    }
                }
                catch (COMException e)
                {
                    // COM failures here are only logged, because the helper state below must still
                    // be reset.
                    QuickLogger.LogError($"Clear area could not be done: {e}");
                }
                finally
                {
                    // Runs even after a failed selection change, so the export area is always
                    // cleared, the menu falls back to CurrentSheet and the selection-change
                    // handler is detached together.
                    exportAreaHelper.ExportAreaSelection = null;
                    SelectSheetBookMenu(SheetBookMenu.CurrentSheet);
                    ((WorkbookEvents_Event)Application.ActiveWorkbook).SheetSelectionChange -= InvalidateExportAreaOptionWhenChangeSheet;
                    // Forces the ribbon controls to re-query their state, such as
                    // IsExportAreaEmpty, which is now true for this window.
                    Ribbon.InvalidateAll();
                }
            }
        }

        /// <summary>
        /// True when the window has no cached helper or its helper holds no selection.
        /// </summary>
        public bool IsExportAreaEmpty()
        {
            return !ExportAreaCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExportAreaHelper exportAreaHelper) ||
                   exportAreaHelper.ExportAreaSelection == null;
        }
        /// <summary>
        /// Without a cached layout for the active window an empty JSON object is returned instead
        /// of null.
        /// </summary>
        public SimpleJSON.JSONObject FormulasInfo()
        {
            if (ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExcelLayoutInfo excelLayout))
            {
                return ExcelFormulas.FormulasInfo(excelLayout);
            }
            return new SimpleJSON.JSONObject();
        }

        /// <summary>
        /// False when no layout is cached for the active window, without consulting ExcelFormulas.
        /// </summary>
        public bool ContainsFormulas()
        {
            return
                ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExcelLayoutInfo excelLayout) &&
                ExcelFormulas.ContainsFormulas(excelLayout);
        }

        public System.Windows.Threading.Dispatcher Dispatcher => DispatcherInternal;

        /// <summary>
        /// Failures in the startup logic are only logged as warnings, and the workbook COM
        /// reference passed in is released in every case.
        /// </summary>
        private void Init(Workbook Wb)
        {
            try
            {
                ShowNews();
            }
            catch (Exception ex)
            {
                QuickLogger.LogWarning($"Could not do initialization logic: {ex}");
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(Wb);
            }
        }

        private void ShowNews()
        {
            // The lock plus clearing the setting before creating the window means at most one
            // caller opens the news window per true value of ShowNews; if showing then fails, the
            // flag stays false.
            lock (ShowNewsLock)
            {
                try
                {
                    if (BrewerSettings.ShowNews)
                    {
                        BrewerSettings.ShowNews = false;
                        var newsWindow = new NewsWindow(Ribbon.ResourceManager);
                        // The window is centred on the active Excel window's handle, taking into
                        // account whether that window is maximized.
                        RibbonUtils.CenterOnOwner(newsWindow, new IntPtr(Application.ActiveWindow.Hwnd), Application.ActiveWindow.WindowState == XlWindowState.xlMaximized);
                        newsWindow.Show();
                    }
                }
                catch (Exception ex)
                {
                    QuickLogger.LogWarning($"Could not show news: {ex}");
                }
            }
        }

        protected override Microsoft.Office.Core.IRibbonExtensibility
            CreateRibbonExtensibilityObject()
        {
            try
            {
                BrewerSettings = new AddinRibbon.BrewerSettings.SettingsReaderAPI();
                // With traces enabled, the log starts with a header holding the current time, the
                // process name and the process id.
                if (BrewerSettings.TracesEnabled)
                {
                    string sStart = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    var sDeviceId = $"{Process.GetCurrentProcess().ProcessName}-uid:{Process.GetCurrentProcess().Id}#DS:0";
                    QuickLogger.LogStart($"{sStart}<TraceBrewer::DeviceId>{sDeviceId}</TraceBrewer::DeviceId><activity>");
                }
                QuickLogger.LogInfo("CreateRibbon:Started");
                Application application = GetHostItem<Application>(typeof(Application), "Application");
                // The culture follows the Office user-interface language ID, not the system
                // locale.
                Culture = System.Globalization.CultureInfo.GetCultureInfo(application.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
                Ribbon = new AddinRibbon.Ribbon(Culture, this);
                QuickLogger.LogInfo("CreateRibbon:Finished");
                return Ribbon;
            }
            catch (Exception ex)
            {
                QuickLogger.LogError($"Could not create the ribbon: {ex}");
                // Any failure is logged and null is returned, so the host receives no ribbon
                // object.
                return null;
            }
        }

        public string GetShapes()
        {
            return Shapes.ToString();
        }
        public string GetPDF(string TempPath, string sheetName = "")
        {
            SharedExcel.ExcelUtils.RemoveEditingMode(Globals.ThisAddIn.Application);
            SheetBookMenu convertToPDFType = SheetBookMenu.CurrentSheet;
            string GeneratedPDF = PreTempFolderRoot;
            Directory.CreateDirectory(TempPath);
            // For workbook "Report.xlsx" and TempPath "tmp", the output is "tmp\Report.pdf".
            GeneratedPDF = Path.Combine(TempPath, Path.GetFileNameWithoutExtension(Application.ActiveWorkbook.Name) + ".pdf");

            // The per-window flags replace the CurrentSheet default with the user's chosen scope.
            FlagsHelper.Flags flags = FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings);
            convertToPDFType = flags.SelectionToBeConverted;
            Application.ScreenUpdating = false;
            // The previous printer name is kept in defaultPrinterName so the finally block can
            // restore it.
            defaultPrinterName = SharedExcel.PrinterUtils.UseBrewerPrinterIfNotDefault(Globals.ThisAddIn.Application);
            try
            {
                ExcelLayoutCache.Remove(Application.Hwnd);
                // An empty or null sheetName falls back to the active sheet's name.
                sheetName = string.IsNullOrEmpty(sheetName) ? Application.ActiveWorkbook.ActiveSheet.Name : sheetName;
                // For an export-area conversion the sheet is not selected, which would otherwise
                // change the current selection.
                if (convertToPDFType != SheetBookMenu.SelectedExportArea)      
                {
                    Application.ActiveWorkbook.Sheets[sheetName].Select();
                }
                // Any one of the three flags routes to the recreated-sheet conversion; only when
                // all are off is Excel's default export used.
                if (flags.AdjustPageToSheet || flags.DetectFormulas || flags.DetectComments)
                {
                    RecreatedSheetConversion(GeneratedPDF, TempPath, new ConversionInfo { formulas = flags.DetectFormulas, comments = flags.DetectComments }, sheetName);
                }
                else
                {
                    ExcelDefaultPDFConversion(GeneratedPDF, sheetName, convertToPDFType);
                }
            }
            finally
            {
                // Also after a failed conversion, the user's printer and screen updating come back.
                SharedExcel.PrinterUtils.SetPrinter(Globals.ThisAddIn.Application, defaultPrinterName);
                Application.ScreenUpdating = true;
            }
            // The path is returned only if conversion did not throw; otherwise the exception
            // propagates after the finally block.
            return GeneratedPDF;
        }
        public void SaveDocument()
        {
            Application.ActiveWorkbook.Save();
        }
        /// <summary>
        /// Title, author, keywords and subject are read directly from the active workbook's
        /// document properties.
        /// </summary>
        public string GetTitle()
        {
            return Application.ActiveWorkbook.Title;
        }
        public string GetAuthor()
        {
            return Application.ActiveWorkbook.Author;
        }
        public string GetKeywords()
        {
            return Application.ActiveWorkbook.Keywords;
        }
        public string GetSubject()
        {
            return Application.ActiveWorkbook.Subject;
        }
    }
}
