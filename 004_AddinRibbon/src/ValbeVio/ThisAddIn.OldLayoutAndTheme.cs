using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AddinRibbon;
using AddinRibbon.Authentication.PermissionGrant;
using AddinRibbon.EInvoice;
using AddinRibbon.Excel;
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;
using ValbeVio.Properties;
using Microsoft.Office.Tools;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using SharedExcel;


namespace ValbeVio
{
    /// <summary>
    /// Main excel add-in class
    /// </summary>
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObject(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : AddInBase, IExcelAddIn, IEInvoiceAddIn, IAlvavexPdfBrewerAddIn, IExcelLayout
    {
        #region Main add-in commands

        /// <summary>
        /// Download the Excel file from server, open it and create the pane.
        /// </summary>
        public void DownloadAndOpen(Key Key, string FriendlyName, Excel.XlFileFormat Format)
        {
            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised on the thread that
            // called RunWorkerAsync when that thread has a synchronization context, so the pane
            // and activation steps below run back on the caller's thread.
            var worker = new BackgroundWorker();

            // These locals are captured by both lambdas. DoWork writes them and RunWorkerCompleted
            // reads them, which happens only after DoWork has finished.
            Excel.Workbook OpenedWorkbook = null;
            Excel.Worksheet OpenedWorksheet = null;
            Excel.Window OpenedWindow = null;
            int OpenedHwnd = 0;
            bool Success = false;

            //runs fetching and opening file from web
            worker.DoWork += (s, e) =>
            {
                // Every failure from download to window lookup ends in the catch below, so Success
                // stays false and no pane is created.
                try
                {
                    //Set security protocol type to TLS1.2 - most current accepted encryption protocol
                    ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

                    //set the download timeout
                    using (TimedWebClient client = new TimedWebClient { Timeout = 15 })
                    {
                        //will be path on local computer used to retrieve file
                        string downloadpath;

                        //get temporary download path - may be root drive if system is missing user permissions
                        string temporarypath = FileUtils.GetDownloadPath();

                        //if the download path exists then we do not need to save to temporary folder - saves downloaded file in the download folder and appends number if already exists
                        if (Directory.Exists(temporarypath))
                        {
                            //downloaded file will be saved in user's common temporary file download path
                            downloadpath = temporarypath + @"\" + FriendlyName + ".xlsx";

                            //ensures no duplicate files
                            int index = 1;

                            //add incrementing number to end of a file if already exists so that it does not overwrite existing files
                            while (File.Exists(downloadpath))
                            {
                                //if the file already exists, it will append a number at the end
                                downloadpath = temporarypath + @"\" + string.Format("{0}_{1}", FriendlyName, index++) + ".xlsx";
                            }
                        }
                        else
                        {
                            //create new temporary folder
                            string temppath = Path.Combine(Path.GetTempPath(), "BRARIVELUpdater", "Updates", Guid.NewGuid().ToString());
                            // A fresh GUID folder is used here, so no numbering loop is needed to
                            // avoid overwriting an earlier download.
                            Directory.CreateDirectory(temppath);

                            //create path for local temporary version of xlsx
                            downloadpath = temppath + @"\" + FriendlyName + ".xlsx";
                        }

                        //download to the downloadpath/temp path and then open
                        client.DownloadFile(Key.DownloadURL + Key, downloadpath);
                        // The workbook is opened through the Excel COM object from the worker
                        // thread, and Excel handles the call on its own thread.
                        OpenedWorkbook = Application.Workbooks.Open(downloadpath);
                        OpenedWorksheet = OpenedWorkbook.ActiveSheet;
                        // Workbook.Windows is 1-based, so [1] is the first window. If a workbook
                        // reports no windows, the application's active window is used instead.
                        OpenedWindow = OpenedWorkbook.Windows.Count > 0 ? OpenedWorkbook.Windows[1] : Application.ActiveWindow;

                        // The window handle is kept as a plain int so the pane can be tied to this
                        // window once the worker has finished.
                        OpenedHwnd = OpenedWindow.Hwnd;
                    }
                    // This is set only after the workbook, sheet, window and handle have all been
                    // obtained, so the completion handler never sees a partial result.
                    Success = true;
                }
                catch (Exception exception)
                {
                    // The failure is logged and not rethrown, so the caller gets no error and no
                    // pane appears.
                    QuickLogger.LogWarning(string.Format("Failed to open Excel file: {0}", exception));
                }
            };
            // RunWorkerCompleted is raised even when DoWork failed, which is why it checks Success
            // first.
            worker.RunWorkerCompleted += (s, e) =>
            {
                //if workbook opened - we want to bring up taskpane
                if (Success)
                {
                    // The pane is created before the window is activated and the ribbon tab is
                    // switched.
                    CreatePane(OpenedHwnd, OpenedWorkbook, OpenedWorksheet, Format, false);

                    // Focus on the current workbook and ribbon tab
                    OpenedWindow.Activate();
                    Ribbon.ActivateTab();
                }
            };

            worker.RunWorkerAsync();
        }

        #endregion

        #region ExcelLayout commands

        /// <summary>
        /// Launch Excel Layout for the given sheet, then processes the layout.
        /// </summary>
        public void LaunchExcelLayout(Excel.Application application, Excel.Workbook workbook, string sheetName, string orderNum, bool waitForOrderNumChange)
        {
            //create worker
            BackgroundWorker worker = new BackgroundWorker();

            // This stays empty until DoWork has run.
            string workbookcopyfilename = "";

            //parameters for ExcelLayoutTool
            string TempPath = FileUtils.GetLayoutPath();

            //add items to ConversionParameters before passing into ExcelLayoutTool
            var ConversionParameters = new Dictionary<string, string>
            {
                //update IMPACT server URL if customized
                {"img-server", AddInSettings.Default.ImpactServerUrl },

                //update default order number if set
                {"order-num", orderNum },

                //update default work area ID if set - not relevant to page setup, but may be relevant to some sheets
                {"work-area", AddInSettings.Default.WorkAreaId },

                //add custom update URL
                {"open-pane-url", AddInSettings.Default.IndesignUpdateHelpUrl },
            };

            // This is assigned only inside DoWork and stays null until the worker has run.
            SharedExcel.ExcelLayoutTool ExcelLayoutTool = null;

            // The layout cache is keyed by the application's window handle, so a later launch on
            // the same window replaces the earlier entry.
            worker.DoWork += (s, e) =>
            {
                //launches ExcelLayout
                ExcelLayoutTool = new SharedExcel.ExcelLayoutTool(this.Application, Ribbon.ResourceManager, this.Dispatcher, TempPath, sheetName, ConversionParameters);

                //adds workbook layout info to cache
                ExcelLayoutCache[this.Application.Hwnd] = ExcelLayoutTool.WorkbookLayoutInfo;

                //gets path to copy of original file
                workbookcopyfilename = ExcelLayoutTool.WorkbookCopyFileName;
            };

            // When waiting for an order number change, only the layout tool and cache are prepared
            // here. The layout is not processed on completion.
            if (!waitForOrderNumChange)
            {
                worker.RunWorkerCompleted += (s, e) =>
                {
                    if (e.Error != null)
                    {
                        QuickLogger.LogWarning(string.Format("Failed to launch Excel layout: {0}", e.Error));
                        return;
                    }

                    //processes the layout of the workbook
                    ProcessEMFLayout(workbook, ConversionParameters);
                };
            }

            // The method returns straight away. Layout processing, when it happens, comes later on
            // completion.
            worker.RunWorkerAsync();
        }
        #endregion

        #region EInvoice commands

        /// <summary>
        /// Applies background color based on Color Matcher test results
        /// </summary>
        public void ApplyBackgroundColors(Dictionary<int, EInvoiceItem> CM)
        {
            // Color Matcher Conditional Formatting
            ColorMatcher(Workbook, Worksheet, CM);
        }

        #endregion

        #region UI Events

        /// <summary>
        /// Callback to light/dark theme notifier
        /// </summary>
        public void SetupUXForDynamicTheme()
        {
            // Fetch theme when we create the first pane
            Wizard.SetTheme(ThemeUtils.GetActiveTheme(Globals.ThisAddIn.Application.Version));

            // Prepare to fetch new theme
            ManagementEventWatcher watcher = new ManagementEventWatcher();
            // A WMI registry watch on the cached Office state for the running Office version.
            // Backslashes are doubled because WQL string literals escape them.
            WqlEventQuery query =
                new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                                  @" AND KeyPath = 'SOFTWARE\\Microsoft\\Office\\" + Globals.ThisAddIn.Application.Version + @"\\Common\\Licensing\\CachedWaldoState'"
                                  + @" AND ValueName='Current'");
            watcher.Query = query;
            // EventArrived is raised on a WMI thread, not the Excel UI thread. Each change of the
            // 'Current' value re-reads the active theme.
            watcher.EventArrived += (a, b) =>
            {
                Wizard.SetTheme(ThemeUtils.GetActiveTheme(Globals.ThisAddIn.Application.Version));
            };
            watcher.Start();
        }

        public void ReassessControlStates()
        {
            // Invalidating makes the ribbon call back again for this control's state on its next
            // refresh.
            Ribbon.InvalidateControl("Autolabel");
        }

        /// <summary>
        /// Used to dispose of custom panes if document loses focus
        /// </summary>
        public void PaneVisibilityChanged(object sender, EventArgs e)
        {
            var Pane = sender as CustomTaskPane;
            // The pane is disposed only when the active window is not the one this add-in tracks
            // through WindowHwnd.
            if (Pane != null && Application.ActiveWindow.Hwnd != this.WindowHwnd)
            {
                Pane.Dispose();
                QuickLogger.LogWarning("Disposing of useless panel...");
            }
        }

        /// <summary>
        /// Callback to on ColorMatcher cell changes
        /// </summary>
        public void EInvoice_OnCellChange_ColorMatcher(object o, EventArgs e)
        {
            EInvoicePaneHelper pane;

            // Panes are looked up by window handle. When this window has no e-invoice pane,
            // nothing is done.
            if (this.EInvoicePanes.TryGetValue(this.WindowHwnd, out pane))
            {
                // The selection handler is detached only once the pane is hidden. While the pane
                // is visible it stays attached.
                if (pane.Pane.Visible == false)
                {
                    if (this.SelectionEvent != null)
                        Application.ActiveSheet.SelectionChange -= this.SelectionEvent;

                    // The null-conditional call skips the invoke when no cancel callback is
                    // registered.
                    CancelSelectionEvent?.Invoke();
                }
            }
        }
        #endregion
    }
}
