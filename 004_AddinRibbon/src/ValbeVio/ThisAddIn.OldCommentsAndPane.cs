using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using SimpleJSON;
using AddinRibbon.Interfaces;
using Microsoft.Office.Core;
using SharedExcel;
using AddinRibbon.Utils;
using AddinRibbon.EInvoice;
using AddinRibbon;

namespace ValbeVio
{
    /// <summary>
    /// Alvavex Brewer Excel AddIn product implementation.
    /// </summary>
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObject(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase, IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout
    {
        /// <summary>
        /// Inherited method from <see cref="IExcelAddIn"/> interface for exposing 
        /// the comments information embedded in the active worksheet.
        /// </summary>
        /// <returns></returns>
        public string CommentsInfo()
        {
            if (ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out var t))
                return ExcelComments.CommentsInfo(t);

            return Strings.NoThreadSupportMessage;
        }

        /// <summary>
        /// Inherited method from <see cref="IExcelAddIn"/> interface for determining 
        /// if the active worksheet contains comments.
        /// </summary>
        /// <returns></returns>
        public bool ContainsComments()
        {
            return ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out var t) && ExcelComments.ContainsComments(t);
        }

        /// <summary>
        /// Inherited method from <see cref="IExcelAddIn"/> interface for determining 
        /// if the active worksheet contains threaded comments.
        /// </summary>
        /// <returns></returns>
        public bool ContainsThreadedComments()
        {
            return ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out var t) && ExcelComments.ContainsThreadedComments(t);
        }

        /// <summary>
        /// Inherited method from <see cref="IExcelAddIn"/> for the creation of
        /// the task pane with custom pane controls required for EInvoice functionality.
        /// </summary>
        /// <param name="Wb">The Excel workbook.</param>
        public void SetupEInvoicesPane(Microsoft.Office.Interop.Excel.Workbook Wb)
        {
            EInvoiceWizard EInvoiceWizard = new EInvoiceWizard(new IntPtr(Application.ActiveWindow.Hwnd),
                ThemeUtils.OfficeApplication.Excel, Ribbon.ResourceManager, Culture, PaintItem,
                _ => PostPDFRequest(), val => SetConversionEmailInfo(EMailAddress.Text, TMailAddress.Text, RMailAddress.Text, val), ThemeUtils.GetActiveTheme(Globals.ThisAddIn.Application.Version), null);

            //hook the task pane and wizard to listen to WMI theme change events and update the theme accordingly
            ThemeUtils.WatchThemeChanges((sender, args) =>
            {
                EInvoiceWizard.RefreshTheme(ThemeUtils.GetActiveTheme(Globals.ThisAddIn.Application.Version));

                Ribbon.InvalidateAll();
            });

            var taskPane = CustomTaskPanes.Add(EInvoiceWizard, Ribbon.ResourceManager.GetString("einvoice_setup"), Application.ActiveWindow);
            taskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionLeft;
            taskPane.Visible = false;
            taskPane.Width = 390;
            taskPane.VisibleChanged += (sender, args) => EInvoiceWizard.PaneVisibilityChanged(taskPane.Visible);

            int ActiveWindowHandle = Application.ActiveWindow.Hwnd;
            taskPane.VisibleChanged += (sender, args) =>
            {
                EInvoicePaneCache[ActiveWindowHandle].Pane.Visible = taskPane.Visible;
                Ribbon.InvalidateAll();
            };

            taskPane.VisibleChanged += (sender, args) =>
            {
                if (taskPane.Visible)
                {
                    ThemeUtils.WatchThemeChanges((s, e) =>
                    {
                        EInvoiceWizard.RefreshTheme(ThemeUtils.GetActiveTheme(Globals.ThisAddIn.Application.Version));

                        Ribbon.InvalidateAll();
                    });
                }
                else if (!EInvoicePaneCache.Values.Any(h => h.Pane.Visible))
                    ThemeUtils.StopWatchingThemeChanges();
            };

            EInvoicePaneCache[ActiveWindowHandle] = new EInvoicePaneHelper
            {
                FirstTime = true,
                InvoiceReady = false,
                ReportingErrors = false,
                Format = BrewerSettings.InvoiceType,
                Wizard = EInvoiceWizard,
                Pane = taskPane,
                Workbook = Application.ActiveWorkbook
            };
        }

        /// <inheritdoc/>
        public void ToggleEInvoicePaneView()
        {
            if (EInvoicePaneCache.TryGetValue(Application.ActiveWindow.Hwnd, out var Helper))
            {
                if (Helper.ReportingErrors)
                    return;

                if (Helper.FirstTime)
                {
                    try
                    {
                        Boot(Helper.Format, Application.ActiveWindow.Hwnd, Application.ActiveWorkbook.Name, Application.ActiveSheet.Name);
                        Helper.FirstTime = false;
                    }
                    catch (InvalidOperationException)
                    {
                        throw;
                    }
                }

                Helper.Pane.Visible = !Helper.Pane.Visible;
            }
            else
            {
                QuickLogger.LogError($"Unable to toggle EInvoice pane view at window handle: [{Application.ActiveWindow.Hwnd}] because there's no helper instance");
            }
        }

        /// <summary>
        /// Set the visibility status of the EInvoice task-pane. This can also be toggled
        /// using the task-pane's individual close button or via the Ribbon Toggle action.
        /// </summary>
        /// <param name="State"></param>
        public void SetEInvoicePaneVisibility(bool State)
        {
            if (EInvoicePaneCache.TryGetValue(Application.ActiveWindow.Hwnd, out var Helper))
            {
                if (Helper.Pane.Visible != State)
                    Helper.Pane.Visible = State;

                if (!Helper.Pane.Visible)
                {
                    if (SelectionEvent != null)
                    {
                        Application.ActiveSheet.SelectionChange -= SelectionEvent;
                    }

                    CancelSelectionEvent?.Invoke();
                }
            }
            else
            {
                QuickLogger.LogError($"Unable to set EInvoice pane visibility state at window handle: [{Application.ActiveWindow.Hwnd}] because there's no helper instance");
            }
        }

        /// <summary>
        /// Get the visibility status of the EInvoice task-pane. This can also be toggled
        /// using the task-pane's individual close button or via the Ribbon Toggle action.
        /// </summary>
        /// <returns></returns>
        public bool GetEInvoicePaneVisibility()
        {
            if (!IsProtectedView())
            {
                if (EInvoicePaneCache.TryGetValue(Application.ActiveWindow.Hwnd, out var Helper))
                {
                    return Helper.Pane.Visible;
                }
                else
                {
                    QuickLogger.LogError($"Unable to get the EInvoice pane visible state at window handle: [{Application.ActiveWindow.Hwnd}] because there's no helper instance");
                }
            }
            else
            {
                QuickLogger.LogError("In protected view - cannot continue.");
            }

            return false;
        }

        /// <summary>
        /// Set an Action that will be listening for EInvoice pane actions.
        /// </summary>
        /// <param name="Handler"></param>
        public void SetEInvoicePaneListener(Action Handler)
        {
            RibbonEInvoicePaneHandler = Handler;
        }

        /// <inheritdoc/>
        public void ReportEInvoiceErrors(Action ReAttempt, string StrArray)
        {
            JSONArray Array = JSONNode.Parse(StrArray).AsArray;

            if (EInvoicePaneCache.TryGetValue(Application.ActiveWindow.Hwnd, out var Helper))
            {
                Helper.ReportingErrors = true;

                Dispatcher.Invoke(() =>
                {
                    Ribbon.InvalidateAll();

                    Helper.Wizard.ReportEInvoiceErrors(ReAttempt, () =>
                    {
                        Helper.ReportingErrors = false;

                        Dispatcher.Invoke(() =>
                        {
                            Ribbon.InvalidateAll();
                        });
                    }, Array);
                });
            }
            else
            {
                QuickLogger.LogError($"Unable to report EInvoice errors at window handle: [{Application.ActiveWindow.Hwnd}] because there's no helper instance");
            }
        }

        /// <summary>
        /// Stop the EInvoice workflow. In this case, the EInvoice task-pane will be hidden.
        /// </summary>
        public void StopEInvoiceWorkflow()
        {
            if (EInvoicePaneCache.TryGetValue(Application.ActiveWindow.Hwnd, out var Helper))
            {
                if (Helper.Pane.Visible)
                {
                    Helper.Pane.Visible = false;
                }

                Helper.ReportingErrors = false;
                Ribbon.InvalidateAll();
            }
            else
            {
                QuickLogger.LogError($"Unable to stop EInvoice workflow at window handle: [{Application.ActiveWindow.Hwnd}] because there's no helper instance");
            }
        }

        /// <summary>
        /// Retrieve the EInvoice format type.
        /// </summary>
        /// <returns></returns>
        public EInvoiceFormat GetCurrentEInvoiceFormat()
        {
            if (EInvoicePaneCache.TryGetValue(Application.ActiveWindow.Hwnd, out var Helper))
            {
                return Helper.Format;
            }

            return BrewerSettings.InvoiceType;
        }
    }
}
