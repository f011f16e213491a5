/*
 * Drives the ribbon command that produces a PDF-UA document in three stages. Create first runs a
 * data-gathering pass on a BackgroundWorker behind a modal progress dialog, and stops,
 * invalidating the ribbon button, unless that pass reports success. The gathered pages are then
 * shown in a WPF wizard hosted in an application pane; ShowWizard returns as soon as the pane is
 * up, and the rest runs from the wizard's Finished event. When the wizard ends with Done, a second
 * pass receives the first pass's data and its result feeds an export; in every outcome the undo
 * actions held by ApplicationInfo are then run.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AddinRibbon.Dialogs;
using AddinRibbon.Interfaces;
using AddinRibbon.Native;
using AddinRibbon.Utils;
using SimpleJSON;
using Alvavex.Wrappers.BrewerApi;
 
using UserControlHost = System.Windows.Forms.Integration.ElementHost;
 
namespace AddinRibbon.UA
{
    public class Generator
    {
        /// <summary>
        /// Initiates the creation of a new PDF-UA document. Collects common input and
        /// displays the actual wizard.
        ///
        /// If it fails to collect enough information, a warning is logged and
        /// the button in the ribbon is invalidated (called again).
        /// </summary>
        public static void Create(ApplicationInfo AppInfo)
        {
            // Only the first pass and the wizard set-up are covered; errors inside the Finished
            // handler happen after this method has returned.
            try
            {
                var collectedInformation = CollectCommonInformation(AppInfo);

                // Success is also false after a user cancellation, because the worker forces it to
                // false when cancellation is pending.
                if (!collectedInformation.Success)
                {
                    AppInfo.InvalidateButton?.Invoke();
                    QuickLogger.LogWarning($"Not enough information gathered to create UA document.");
                    return;
                }

                ShowWizard(AppInfo, collectedInformation);
            }
            catch (Exception ex)
            {
                AppInfo.InvalidateButton?.Invoke();
                QuickLogger.LogError($"Failed to start UA document creation. Exception: {ex}");
            }
        }

        /// <summary>
        /// Runs the add-in's FeedUAWizard on a worker thread and returns its result. The captured
        /// local is written on the worker thread and read here only after ShowDialog returns; if
        /// DoWork never assigned it, the caller receives default(CollectedData).
        /// </summary>
        static CollectedData CollectCommonInformation(ApplicationInfo AppInfo)
        {
            var uaAddin = AppInfo.AddIn as IUAAddIn;

            CollectedData collected = default(CollectedData);

            // The DoWork event handler is the first thing executed on the new thread.
            // ProgressChanged and RunWorkerCompleted are executed on the calling thread.
            var bgw = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            bgw.DoWork += delegate (object Sender, DoWorkEventArgs Args)
            {
                // The callbacks let the add-in report progress to the dialog, poll for a user
                // cancel request, and mark the run cancelled so RunWorkerCompleted sees
                // e.Cancelled.
                collected = uaAddin.FeedUAWizard(
                    AppInfo,
                    uaAddin.GetBaseData(),
                    bgw.ReportProgress,
                    () => bgw.CancellationPending,
                    () => Args.Cancel = true
                );
                // A cancel request the add-in did not act on still turns the result into a
                // failure, so Create stops instead of showing the wizard.
                if (bgw.CancellationPending) collected.Success = false;
            };

            // Runs on the thread that started the worker and only logs; the returned data is not
            // touched here.
            bgw.RunWorkerCompleted += delegate (object Sender, RunWorkerCompletedEventArgs e)
            {
                if (e.Error != null)
                {
                    QuickLogger.LogError("Internal error while gathering information", e.Error.Message);
                }
                else if (e.Cancelled)
                {
                    QuickLogger.LogInfo("Execution cancelled by user.");
                }
            };

            // ShowDialog blocks this thread until the dialog closes, so collected is read only
            // afterwards.
            var progressDialog = new ProgressDialog(AppInfo.Manager, bgw, AppInfo.Manager.GetString("ProgressDialogCaptionSearching"), null, null, null, true);

            RibbonUtils.CenterOnOwner(progressDialog, AppInfo.AssociatedWindowHwnd, AppInfo.IsMaximized());

            progressDialog.ShowDialog();

            return collected;
        }

        /// <summary>
        /// Second pass after the wizard: same worker and dialog set-up as the other overload, but
        /// calls GatherInformation with the first pass's data.
        /// </summary>
        static CollectedData CollectCommonInformation(ApplicationInfo AppInfo, CollectedData SelectedValue)
        {
            var uaAddin = AppInfo.AddIn as IUAAddIn;

            CollectedData collected = default(CollectedData);

            var bgw = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            bgw.DoWork += delegate (object Sender, DoWorkEventArgs Args)
            {
                collected = uaAddin.GatherInformation(
                    AppInfo,
                    SelectedValue,
                    bgw.ReportProgress,
                    () => bgw.CancellationPending,
                    () => Args.Cancel = true
                );
                if (bgw.CancellationPending) collected.Success = false;
            };

            bgw.RunWorkerCompleted += delegate (object Sender, RunWorkerCompletedEventArgs e)
            {
                if (e.Error != null)
                {
                    QuickLogger.LogError("Internal error while gathering information", e.Error.Message);
                }
                else if (e.Cancelled)
                {
                    QuickLogger.LogError("Execution cancelled by user.");
                }
            };

            var progressDialog = new ProgressDialog(AppInfo.Manager, bgw, AppInfo.Manager.GetString("ProgressDialogCaptionSearching"), null, null, null, true);

            RibbonUtils.CenterOnOwner(progressDialog, AppInfo.AssociatedWindowHwnd, AppInfo.IsMaximized());

            progressDialog.ShowDialog();


            return collected;
        }

        /// <summary>
        /// Wraps the WPF wizard in an ElementHost inside a WinForms UserControl so it can be added
        /// as a pane.
        /// </summary>
        static void ShowWizard(ApplicationInfo AppInfo, CollectedData CollectedInformation)
        {
            var host = new UserControl();

            // With no role on the outer host, accessibility tools see the ElementHost below as the
            // property page rather than an extra wrapper.
            host.AccessibleRole = AccessibleRole.None;
            host.ActiveControl = null;

            var wizard = new UAWizardMain();

            var elementHost = new UserControlHost
            {
                Child = wizard,
                AccessibleRole = AccessibleRole.PropertyPage,
                Dock = DockStyle.Fill,
            };

            host.Controls.Add(elementHost);
            var pane = AppInfo.AddPane(host, AppInfo.Manager.GetString("PaneTitleWizard"), AppInfo.AssociatedWindowObject);

            wizard.Start(CollectedInformation.Pages,
                AppInfo.ClearSelection,
                AppInfo.Manager
            );

            // When Done is false, only the pane is hidden and the undo actions run.
            wizard.Finished += delegate(bool Done)
            {
                // Avoid the flash caused by not immediately removing/hiding control
                try
                {
                    pane.Visible = false;
                    if (Done)
                    {
                        // This opens another modal progress dialog while the pane is already
                        // hidden.
                        var newCollectedInformation =
                            CollectCommonInformation(AppInfo, CollectedInformation);
                        if (newCollectedInformation.Success)
                        {
                            CreateUAPowerpoint(AppInfo, newCollectedInformation);
                        }
                        else
                        {
                            QuickLogger.LogWarning(
                                $"Not enough information gathered to create UA document.");
                        }
                    }
                }
                finally
                {
                    // Runs even if the second pass or the export throws, so document changes made
                    // for the wizard are reverted.
                    if (AppInfo.Undos != null)
                    {
                        QuickLogger.LogInfo("Rolling back changes caused by wizard.");
                        foreach (var undo in AppInfo.Undos) undo.Invoke();
                        QuickLogger.LogInfo("Changes rolled back.");
                    }
                }
            };
        }

        /// <summary>
        /// Configures ExportOptions from ApplicationInfo, adds the second pass's complementary
        /// information as a string under the UAEnhancements property, sets form options to a JSON
        /// object whose base64 entry is 1, then starts the export.
        /// </summary>
        static void CreateUAPowerpoint(ApplicationInfo AppInfo, CollectedData CollectedInformation)
        {
            var modifiers = new ExportOptions();
            modifiers.SetModifiers(AppInfo.Modifiers);
            modifiers.SetResources(AppInfo.Manager);
            modifiers.SetBrewerAddIn(AppInfo.AddIn);
            modifiers.SetWindowHandle(AppInfo.AssociatedWindowHwnd);
            modifiers.SetIsInteractive(AppInfo.AddIn.IsMaximized());
            modifiers.SetCopyCount(AppInfo.PdfUaVersion);
            modifiers.SetSourceName(AppInfo.PaymentTypeCode);
            var base64 = new JSONObject();
            base64.Add("base64", 1);
            modifiers.SetFormOptions(base64);
            modifiers.GetAlvavexProperties().Add(AlvavexProperty.UAEnhancements, CollectedInformation.ComplementaryInformation.ToString());

            InvoiceExporter.RunExport(modifiers);
        }
    }
}
