/*
 * Provides the add-in's Excel-facing helpers for PDF conversion and e-invoice panes: building
 * output file names, listing the sheets to convert, restoring a sheet selection, supplying a
 * source file, and post-processing EMF layout for formulas and comments. Per-window state lives in
 * caches keyed by window handle; InitFlags seeds the FlagsCache entry that GetName later reads.
 * ExcelLayoutCache is keyed by the application window handle instead. For e-invoice examples, a
 * background worker finds or downloads a sample file and opens it under a progress dialog. The new
 * window is then reactivated on the UI context, and its pane is marked as initialised so InitPane
 * does not run the controller again.
 */
using AddinRibbon.Dialogs;
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;
using ValbeVio.Dialogs;
using DocumentFormat.OpenXml.Office2010.Excel;
using EMFShared;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.VisualStudio.Tools.Applications.Runtime.Hosts;
using SharedExcel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using Window = Microsoft.Office.Interop.Excel.Window;


namespace ValbeVio
{

    [StartupObject(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase, IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout
    {

        #region "Excel Events"

        /// <summary>
        /// Builds a full path from the source's directory and base name plus an optional suffix,
        /// keeping the original extension. For example, "C:\Data\Report.xlsx" with subName "Q1"
        /// gives "C:\Data\Report" + FILENAME_PDF + "Q1" + ".xlsx". Without subName, the window's
        /// cached selection mode picks the suffix.
        /// </summary>
        public string GetName(string subName = "")
        {
            try
            {
                string DirectoryName = string.Empty;
                string fullname = string.Empty;

                // A protected-view file has no ActiveWorkbook, so the directory and name come from
                // the protected-view window, whose SourcePath is already a directory.
                if (IsProtectedView())
                {
                    DirectoryName = Application.ActiveProtectedViewWindow.SourcePath;
                    fullname = Application.ActiveProtectedViewWindow.SourceName;
                }
                else
                {
                    DirectoryName = Path.GetDirectoryName(Application.ActiveWorkbook.FullName);
                    fullname = Application.ActiveWorkbook.Name;
                }

                string filename = Path.GetFileNameWithoutExtension(fullname);
                string extension = Path.GetExtension(fullname);

                if (!string.IsNullOrEmpty(subName))
                {
                    filename += FILENAME_PDF + subName;
                }
                else
                {
                    // Flags are not consulted in protected view. With no flags entry for the
                    // window, or with a selection mode other than the two handled here, the base
                    // name stays unsuffixed.
                    if (!IsProtectedView() && FlagsCache.TryGetValue(Application.ActiveWindow.Hwnd, out FlagsHelper flags))
                    {
                        switch (flags.selectionToBeConverted)
                        {
                            case SheetBookMenu.CurrentSheet:
                                filename += FILENAME_PDF + Application.ActiveSheet.Name;
                                break;
                            case SheetBookMenu.SelectedExportArea:
                                // In export-area mode the suffix is the name of the sheet that
                                // holds the cached export range, followed by EXPORT_AREA_FILENAME.
                                // If no area is cached for the window, no suffix is added.
                                if (ExportAreaCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExportAreaHelper info))
                                {
                                    filename += FILENAME_PDF + info.ExportAreaSelection.Parent.Name + EXPORT_AREA_FILENAME;
                                }
                                break;
                        }

                    }

                }
                return Path.Combine(DirectoryName, filename + extension);
            }
            catch
            {
                // Any failure shows an error box on the dispatcher thread, centred over the active
                // window when one exists. The failure is then logged and rethrown as
                // InvalidOperationException, so callers never receive a partial path.
                Dispatcher.Invoke(() =>
                {
                    CustomizedErrorMsgBox customMessageBox = new CustomizedErrorMsgBox(Ribbon.ResourceManager.GetString(MessageIdPane.Error));
                    var activeWindow = Application.ActiveWindow;
                    if (activeWindow != null)
                    {
                        RibbonUtils.CenterOnOwner(customMessageBox, (IntPtr)activeWindow.Hwnd, activeWindow.WindowState == XlWindowState.xlMaximized);
                    }
                    customMessageBox.ShowDialog();
                }
                );
                QuickLogger.LogError("GetName function");
                throw new InvalidOperationException(Ribbon.ResourceManager.GetString(MessageIdPane.Error));
            }
        }

        /// <summary>
        /// Returns (sheet name, is-active-sheet) pairs, matched by name. AllSheets walks the
        /// workbook's Worksheets collection, so chart sheets are not included. Any mode other than
        /// the two listed yields only the active sheet, flagged true.
        /// </summary>
        public List<Tuple<string, bool>> GetSheetsList(SheetBookMenu SheetSelection)
        {
            var ubii = new List<Tuple<string, bool>>();
            string selectedSheetName = Application.ActiveSheet.Name;
            switch (SheetSelection)
            {
                case SheetBookMenu.AllSheets:
                    foreach (Worksheet sheet in Application.ActiveWorkbook.Worksheets)
                    {
                        ubii.Add(new Tuple<string, bool>(sheet.Name, sheet.Name == selectedSheetName));
                    }
                    break;
                case SheetBookMenu.SelectedSheets:
                    foreach (object item in Application.ActiveWindow.SelectedSheets)
                    {
                        // The window's selected sheets can include non-worksheet sheets; the type
                        // test drops them.
                        if (item is Worksheet sheet)
                            ubii.Add(new Tuple<string, bool>(sheet.Name, sheet.Name == selectedSheetName));
                    }
                    break;
                default:
                    ubii.Add(new Tuple<string, bool>(selectedSheetName, true));
                    break;

            }
            return ubii;
        }

        public void RevertSheetSelection(string shName)
        {
            // A null or empty name leaves the current selection untouched.
            if (!string.IsNullOrEmpty(shName))
            {
                Application.ActiveWorkbook.Sheets[shName].Select();
            }
        }

        /// <summary>
        /// Returns the workbook's own file only when it is saved and exists on disk. Otherwise
        /// SaveCopyAs writes the current in-memory state into TempPath and that copy's path is
        /// returned, so unsaved edits are included.
        /// </summary>
        public string GetHybridSource(string TempPath)
        {
            if (Application.ActiveWorkbook.Saved)
            {
                if (File.Exists(Application.ActiveWorkbook.FullName))
                {
                    return Application.ActiveWorkbook.FullName;
                }
            }
            //save worbook

            string fileName = Application.ActiveWorkbook.Name;
            // A never-saved workbook has a name without an extension, so ".xlsx" is appended to
            // give the copy a usable file name.
            if (string.IsNullOrWhiteSpace(Path.GetExtension(fileName)))
            {
                fileName += ".xlsx";
            }
            string tmpFile = Path.Combine(TempPath, fileName);
            Application.ActiveWorkbook.SaveCopyAs(tmpFile);

            return tmpFile;
        }

        public void ProcessEMFLayout(Excel.Workbook Workbook, ConversionInfo ConversionInfo)
        {
            // The EMF pass runs only when formulas or comments were requested. It also requires
            // layout info cached under the application window handle; without it the method
            // returns silently.
            if (!ConversionInfo.formulas && !ConversionInfo.comments)
                return;
            if (ExcelLayoutCache.TryGetValue(Application.Hwnd, out ExcelLayoutInfo info))
            {
                try
                {
                    // Comments are extracted from the workbook through the dispatcher, then
                    // combined with the conversion options and the cached layout by EMFLayoutTool.
                    List<EMFComment> comments = EMFHelper.ProcessDocumentEMF(Dispatcher, Workbook);
                    EMFLayoutTool.ProcessEMFLayout(comments, ConversionInfo, info);
                }
                catch (Exception ex)
                {
                    // Errors are logged and shown but not rethrown, so the caller's conversion
                    // carries on without the layout pass.
                    QuickLogger.LogError("Error in Process EMF Layout: " + ex.ToString());
                    System.Windows.Forms.MessageBox.Show(ex.ToString(), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }


        /// <summary>
        /// Kontrolle, ob allein das eigene Addin aktiv ist
        /// </summary>
        /// <returns>True wenn allein das eigene Addin aktiv</returns>
        public bool OnlyALVAVEXAddin()
        {
            // Counts installed Excel add-ins and connected COM add-ins whose name starts with a
            // fixed prefix, compared in lower case. The result is true only for exactly one match,
            // so both zero and two or more matches return false.
            int count = 0;
            foreach (AddIn excel in Application.AddIns)
            {
                if (excel.Installed)
                {
                    if (excel.Name.ToLower().StartsWith("alvavex"))
                    {
                        count++;
                    }
                }
            }

            foreach (Office.COMAddIn com in Application.COMAddIns)
            {
                // COM add-ins are matched on Description rather than Name, and only those with
                // Connect true count.
                if (com.Connect == true && com.Description.ToLower().StartsWith("alvavex"))
                {
                    count++;
                }
            }
            return count == 1;
        }

        #endregion

        #region "Panes"

        /// <summary>
        /// Creates the e-invoice pane for the workbook and registers a visibility listener. Any
        /// exception is swallowed, so a pane failure does not interrupt workbook handling.
        /// </summary>
        private void SetupWindowPanes(Workbook Wb)
        {
            // Setup panes for this workbook
            try
            {
                // Einvoice
                SetupEInvoicesPane(Wb);
                SetEInvoicePaneListener(()  =>
                {
                // Hiding the pane while the wizard is active cancels the wizard, except in
                // protected view. The ribbon button is invalidated on every notification so its
                // state is re-queried.
                if (!IsProtectedView() && !GetEInvoicePaneVisibility() && IsWizardActive())
                {
                        CancelWizard();
                }
                    Ribbon.InvalidateControl("InvoicesPaneBtn");
                });
            }
            catch { }
        }

        #endregion

        #region "Init Flags"

        public void InitFlags()
        {
            try
            {
                int hWnd = Application.ActiveWindow.Hwnd;
                // An existing entry is kept, so choices already made for this window survive
                // repeated calls. A new entry starts on the current sheet, with the detection and
                // page-fit defaults taken from BrewerSettings. Errors, such as having no active
                // window, are ignored.
                if (!FlagsCache.TryGetValue(hWnd, out FlagsHelper helper))
                {
                    FlagsCache[Application.ActiveWindow.Hwnd] = new FlagsHelper
                    {
                        selectionToBeConverted = SheetBookMenu.CurrentSheet,
                        adjustPageToSheet = BrewerSettings.AddinAdjustPageToSheetLayout,
                        detectFormulas = BrewerSettings.AddinDetectFormulas,
                        detectComments = BrewerSettings.AddinDetectComments,
                    };
                }
            }
            catch { }
        }

        #endregion

        #region "Einvoice"

        private string GetDownloadPath()
        {
            // Asks the shell for the known folder identified by this GUID. The returned path is
            // where an already present example file is looked for.
            SHGetKnownFolderPath(new Guid("374DE290-123F-4565-9164-39C4925E467B"), 0, IntPtr.Zero, out string path);
            return path;
        }

        public void NavigateToEInvoiceExample(EInvoiceFormat Format)
        {
            // Each format maps to a server-side key, which doubles as the local file name, and to
            // a friendly workbook name. All XRechnung versions share one example.
            SharedExcel.ExcelUtils.RemoveEditingMode(Globals.ThisAddIn.Application);
            string key = string.Empty;
            string friendlyName = string.Empty;
            switch (Format)
            {
                case EInvoiceFormat.ZUGFeRD10Basic:
                    key = "ZUGFeRD_1p0_BASIC_Rechnung.pdf";
                    friendlyName = "ZF10B_Example.xlsx";
                    break;
                case EInvoiceFormat.ZUGFeRD10Comfort:
                    key = "ZUGFeRD_1p0_COMFORT_Rechnung.pdf";
                    friendlyName = "ZF10C_Example.xlsx";
                    break;
                case EInvoiceFormat.ZUGFeRD23Basic:
                    key = "ZUGFeRD_2p1_BASIC_Einfach.pdf";
                    friendlyName = "ZF23B_Example.xlsx";
                    break;
                case EInvoiceFormat.ZUGFeRD23Comfort:
                    key = "ZUGFeRD_2p1_COMFORT_Einfach.pdf";
                    friendlyName = "ZF23C_Example.xlsx";
                    break;
                case EInvoiceFormat.XRechnung200:
                case EInvoiceFormat.XRechnung220:
                case EInvoiceFormat.XRechnung231:
                case EInvoiceFormat.XRechnung302:
                    key = "XRECHNUNG_Einfach.pdf";
                    friendlyName = "XR_Example.xlsx";
                    break;
                case EInvoiceFormat.FatturaPA:
                    key = "FatturaPA_1_2_2_Ordinaria_ordinaria.xml";
                    friendlyName = "FPA_Example.xlsx";
                    break;
                default:
                    // Unlisted formats open a web page instead and skip the whole download flow.
                    Process.Start("https://www.addin-vendor.example/excel-addin/#");
                    return;
            }
            if (!string.IsNullOrWhiteSpace(key))
            {
                // DoWork runs off the UI thread and reports back through these captured locals.
                // The dialog's success callback and the code after ShowDialog read them.
                BackgroundWorker bw = new BackgroundWorker();
                bool success = false;
                Excel_Window_handle OpenedWindow = null;
                int OpenedHwnd = 0;
                string OpenedSheetName = null;
                string OpenedWbName = null;
                bw.DoWork += new DoWorkEventHandler(
                    delegate (object o, DoWorkEventArgs args)
                    {
                        string downloadPath = GetDownloadPath();
                        string filename = string.Empty;
                        switch (Format)
                        {
                            case EInvoiceFormat.ZUGFeRD10Basic:
                            case EInvoiceFormat.ZUGFeRD10Comfort:
                            case EInvoiceFormat.ZUGFeRD23Basic:
                            case EInvoiceFormat.ZUGFeRD23Comfort:
                                // For the ZUGFeRD formats, InvoiceHelper.GetFilename is asked for
                                // another match when no file has the exact key name. The other
                                // formats accept only the exact name.
                                filename = Path.Combine(downloadPath, key);
                                if (!File.Exists(filename))
                                    filename = InvoiceHelper.GetFilename(downloadPath, key);
                                break;
                            case EInvoiceFormat.XRechnung200:
                            case EInvoiceFormat.XRechnung220:
                            case EInvoiceFormat.XRechnung231:
                            case EInvoiceFormat.XRechnung302:
                                filename = Path.Combine(downloadPath, key);
                                break;
                            case EInvoiceFormat.FatturaPA:
                                filename = Path.Combine(downloadPath, key);
                                break;
                        }
                        // A file already present locally is opened directly, and the worker
                        // returns without downloading.
                        if (File.Exists(filename))
                        {
                            success = ExcelUtils.OpenFile(filename, Format, out OpenedWindow, out OpenedSheetName, out OpenedWbName, out OpenedHwnd);
                            return;
                        }

                        // Build the URL.
                        Uri link = null;
                        comType type = comType.NotDefined;
                        // The URL is chosen per format family, with the key as a query value.
                        // comType tells OpenFile how to treat the downloaded file, and
                        // friendlyName is passed only on this download path.
                        switch (Format)
                        {
                            case EInvoiceFormat.ZUGFeRD10Basic:
                            case EInvoiceFormat.ZUGFeRD10Comfort:
                                link = new Uri($"https://storage.addin-vendor.example/addin/ZF10/ZF10.aspx?key={key}");
                                type = comType.ZFE10;
                                break;
                            case EInvoiceFormat.ZUGFeRD23Basic:
                            case EInvoiceFormat.ZUGFeRD23Comfort:
                                link = new Uri($"https://storage.addin-vendor.example/addin/ZF210/ZF210.aspx?key={key}");
                                type = comType.ZFE210;
                                break;
                            case EInvoiceFormat.XRechnung200:
                            case EInvoiceFormat.XRechnung220:
                            case EInvoiceFormat.XRechnung231:
                            case EInvoiceFormat.XRechnung302:
                                link = new Uri($"https://storage.addin-vendor.example/addin/XR/XR.aspx?key={key}");
                                type = comType.XR;
                                break;
                            case EInvoiceFormat.FatturaPA:
                                link = new Uri($"https://storage.addin-vendor.example/addin/FPA/FPA.aspx?key={key}");
                                type = comType.FPA;
                                break;

                        }
                        var publicDocumentPath = SharedExcel.ExcelUtils.DownloadFile(link);
                        // An empty download result leaves success false, which is what the
                        // dialog's success callback then returns.
                        if (!string.IsNullOrEmpty(publicDocumentPath))
                            success = ExcelUtils.OpenFile(publicDocumentPath, type, friendlyName, out OpenedWindow, out OpenedSheetName, out OpenedWbName, out OpenedHwnd);
                    }
                );

                ProgressDialog progressDialog = new ProgressDialog(Ribbon.ResourceManager, bw, Ribbon.ResourceManager.GetString(MessageIdPane.OpenEInvoiceExampleTitle), () => success, null, Ribbon.ResourceManager.GetString(MessageIdPane.ErrorOpenEInvoiceExample), false);
                RibbonUtils.CenterOnOwner(progressDialog, (IntPtr)Application.ActiveWindow.Hwnd, Application.ActiveWindow.WindowState == XlWindowState.xlMaximized);
                // ShowDialog blocks here, so the captured window, sheet and workbook values are
                // read only after the dialog closes.
                progressDialog.ShowDialog();

                // Follow-up happens only when opening succeeded and the new window has a pane
                // entry. Clearing FirstTime keeps InitPane from running the controller for that
                // window.
                if (success && EInvoicePaneCache.TryGetValue(OpenedHwnd, out EInvoicePaneHelper info))
                {
                    info.FirstTime = false;
                    var uiContext = System.Threading.SynchronizationContext.Current;
                    // After a one-second pause on the thread pool, the activation is posted back
                    // to the captured UI context so the COM calls run on that thread. If no
                    // context was captured, nothing is posted.
                    Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(1000);
                        uiContext?.Post(new SendOrPostCallback((temp) =>
                        {
                            if (OpenedWindow != null)
                            {
                                try
                                {
                                    // When the sheet and workbook names are known, cell A1 of the
                                    // opened sheet is activated, and the window is activated again
                                    // afterwards. Any COM error is ignored.
                                    if (OpenedSheetName != null && OpenedWbName != null)
                                    {
                                        OpenedWindow.Activate();
                                        dynamic Worksheet = Globals.ThisAddIn.Application.Workbooks[OpenedWbName].Worksheets[OpenedSheetName];
                                        Worksheet.Range("A1").Activate();
                                    }
                                    OpenedWindow.Activate();

                                }
                                catch { }
                            }
                        }), null);
                    });
                    // The ribbon tab is activated at once, before the delayed window activation
                    // runs.
                    Ribbon.ActivateTab();
                }
            }
        }

        public void InitPane()
        {
            // Runs the pane controller once per window: on the first call it passes the window
            // handle, workbook name and active sheet, then clears FirstTime. Later calls, and
            // windows without a pane entry, do nothing.
            if (EInvoicePaneCache.TryGetValue(Application.ActiveWindow.Hwnd, out EInvoicePaneHelper info))
            {
                if (info.FirstTime)
                {
                    EInvoicePaneController(info.Format, Application.ActiveWindow.Hwnd, Application.ActiveWorkbook.Name, Application.ActiveSheet);
                    info.FirstTime = false;
                }
            }
        }
        #endregion
    }
}
