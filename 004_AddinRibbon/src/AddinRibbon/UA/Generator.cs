/*
 * Drives the accessibility wizard started from the ribbon. A cancellable progress dialog first
 * asks the add-in to build the wizard pages, and those pages are then shown in a task pane. When
 * the user finishes, a second progress dialog gathers document information, which is passed on to
 * the output step. Both background phases work the same way: the worker's cancellation flag
 * reaches the add-in as a predicate plus a cancel action, and a cancellation forces Success to
 * false. Early exits and exceptions refresh the ribbon button and are logged, and the rollback
 * actions in AppInfo.Undos run when the wizard finishes.
 */
using AddinRibbon.Dialogs;
using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using AddinRibbon.UA;
using AddinRibbon.Utils;
using SimpleJSON;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using static AddinRibbon.Utils.RibbonUtils;

namespace AddinRibbon.UA
{
    public class Generator
    {
        /// <summary>
        /// Exceptions thrown while collecting pages or setting up the pane are caught and only
        /// logged, never propagated. If the Finished handler runs after this method has returned,
        /// its exceptions are outside this try block.
        /// </summary>
        public static void Create(ApplicationInfo AppInfo)
        {
            try
            {
                CollectedData Information = CollectWizardPages(AppInfo);

                if (Information.Success)
                    RunWizard(AppInfo, Information);
                else
                {
                    // The null-conditional call makes a missing refresh callback a no-op.
                    AppInfo.InvalidateButton?.Invoke();
                    QuickLogger.LogWarning(new string[] { "Wizard closed by the user"});
                }
            }
            catch (Exception e)
            {
                AppInfo.InvalidateButton?.Invoke();

                QuickLogger.LogError(new string[] { $"Completion failed: {e}"});
            }
        }

        /// <summary>
        /// DoWork writes its result into the captured local Information. The value returned is
        /// whatever the worker stored by the time the modal dialog closed, or the empty
        /// CollectedData created here if the worker never assigned it.
        /// </summary>
        private static CollectedData CollectWizardPages(ApplicationInfo AppInfo)
        {
            // The as cast yields null if the add-in lacks IUAAddIn. The calls inside DoWork then
            // throw, and BackgroundWorker reports that exception through e.Error.
            IUAAddIn UAAddin = AppInfo.AddIn as IUAAddIn;

            CollectedData Information = new CollectedData();

            BackgroundWorker Worker = new BackgroundWorker();
            Worker.WorkerReportsProgress = true;
            Worker.WorkerSupportsCancellation = true;

            Worker.DoWork += (s, e) =>
            {
                // The add-in polls this predicate to notice a cancel request on the worker, and
                // calls Cancel to mark the run as cancelled.
                Func<bool> Predicate = () => { return Worker.CancellationPending; };
                Action Cancel = () => { e.Cancel = true; };

                Information = UAAddin.FeedUAWizard(AppInfo, UAAddin.GetBaseData(), Worker.ReportProgress, Predicate, Cancel);

                // This is checked again after the call, so a cancel that arrives while
                // FeedUAWizard is finishing still yields an unsuccessful result, and Create takes
                // the closed-by-user branch.
                if (Worker.CancellationPending)
                    Information.Success = false;
            };

            Worker.RunWorkerCompleted += (s, e) =>
            {
                // This only logs; the error is not rethrown to Create.
                if (e.Error != null)
                    QuickLogger.LogError(new string[] { "Completion process ended due to an error: ", e.Error.Message });
                else if (e.Cancelled)
                    QuickLogger.LogInfo(new string[] { "Completion process was interrupted" });
            };

            // The dialog is centered over the host window, using its maximized state, before
            // ShowDialog blocks until the dialog closes.
            ProgressDialog Dialog = new ProgressDialog(AppInfo.Manager, Worker, AppInfo.Manager.GetString("UAAdvancedSettingsTitle"), null, null, null, true);
            CenterOnOwner(Dialog, AppInfo.AssociatedWindowHwnd, AppInfo.IsMaximized());
            Dialog.ShowDialog();

            return Information;
        }

        /// <summary>
        /// Uses the same worker and dialog pattern as CollectWizardPages, but calls
        /// GatherInformation with the first phase's data and shows a different title.
        /// </summary>
        private static CollectedData CollectDocumentInformation(ApplicationInfo AppInfo, CollectedData Information)
        {
            IUAAddIn UAAddin = AppInfo.AddIn as IUAAddIn;

            CollectedData FinalInformation = new CollectedData();

            BackgroundWorker Worker = new BackgroundWorker();
            Worker.WorkerReportsProgress = true;
            Worker.WorkerSupportsCancellation = true;

            Worker.DoWork += (s, e) =>
            {
                Func<bool> Predicate = () => { return Worker.CancellationPending; };
                Action Cancel = () => { e.Cancel = true; };

                FinalInformation = UAAddin.GatherInformation(AppInfo, Information, Worker.ReportProgress, Predicate, Cancel);

                if (Worker.CancellationPending)
                    FinalInformation.Success = false;
            };

            Worker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null)
                    QuickLogger.LogError( new string[] { "Completion process ended due to an error: ", e.Error.Message });
                else if (e.Cancelled)
                    QuickLogger.LogError(new string[] { "Completion process was interrupted" });
            };

            ProgressDialog Dialog = new ProgressDialog(AppInfo.Manager, Worker, AppInfo.Manager.GetString("UACheckerGatheringInformationDialogTitle"), null, null, null, true);
            CenterOnOwner(Dialog, AppInfo.AssociatedWindowHwnd, AppInfo.IsMaximized());
            Dialog.ShowDialog(); 

            return FinalInformation;
        }
        

        /// <summary>
        /// Hosts the WPF UAWizardMain in a WinForms UserControl through ElementHost so it can sit
        /// in an Office custom task pane. The method returns once Finished is wired, and everything
        /// after that runs when the wizard raises the event.
        /// </summary>
        private static void RunWizard(ApplicationInfo AppInfo, CollectedData Info)
        {
            UserControl UAWizardContainer = new UserControl();

            UAWizardContainer.AccessibleRole = AccessibleRole.None;
            UAWizardContainer.ActiveControl = null;

            UAWizardMain UAWizard = new UAWizardMain();

            System.Windows.Forms.Integration.ElementHost UAWizardLoader = new System.Windows.Forms.Integration.ElementHost();
            UAWizardLoader.Child = UAWizard;
            UAWizardLoader.AccessibleRole = AccessibleRole.PropertyPage;
            UAWizardLoader.Dock = DockStyle.Fill;

            UAWizardContainer.Controls.Add(UAWizardLoader);

            Microsoft.Office.Tools.CustomTaskPane UAPane = AppInfo.AddPane(UAWizardContainer, AppInfo.Manager.GetString("UAPaneWizardTitle"), AppInfo.AssociatedWindowObject);

            // The wizard receives the pages built in the first phase, along with the
            // selection-clearing callback and the resource manager.
            UAWizard.Setup(Info.Pages, AppInfo.ClearSelection, AppInfo.Manager);
            UAWizard.Finished += (Success) =>
            {
                try
                {
                    // The pane is hidden before the second progress dialog opens, whether or not
                    // the wizard succeeded.
                    UAPane.Visible = false;

                    if (Success)
                    {
                        CollectedData FinalInformation = CollectDocumentInformation(AppInfo, Info);

                        if (FinalInformation.Success)
                        {
                            CreateUA(AppInfo, FinalInformation);
                        }
                        else
                            QuickLogger.LogWarning(new string[] { "Wizard closed by the user" });
                    }
                }
                finally
                {            
                    // Runs the registered rollback actions in list order, whether the wizard
                    // succeeded, was abandoned, or CreateUA threw; the list is not cleared here.
                    if(AppInfo.Undos != null)
                    {
                        QuickLogger.LogInfo(new string[] { "Rolling back changes started" });
                        foreach (Action Undo in AppInfo.Undos)
                            Undo.Invoke();
                        QuickLogger.LogInfo(new string[] { "Rolling back changes ended" });
                    }
                }


            };
        }

        /// <summary>
        /// Copies window and licensing details from AppInfo into saving parameters and records one
        /// usage count under the uafix statistics key before handing off to CreateOutputStep.
        /// </summary>
        private static void CreateUA(ApplicationInfo AppInfo, CollectedData Info)
        {
            SavingParameters CreateUASavingParameters = new SavingParameters()
            {
                Modifiers = AppInfo.Modifiers,
                ResourceManager = AppInfo.Manager,
                AddIn = AppInfo.AddIn,
                Hwnd = AppInfo.AssociatedWindowHwnd,
                IsMaximized = AppInfo.AddIn.IsMaximized(),
                PaymentTypeCode = AppInfo.PaymentTypeCode,
                PdfUaVersion = AppInfo.PdfUaVersion,
                Statistics = new JSONObject
                {
                    { "feature_usage.uafix", 1 }
                }
            };

            // The gathered complementary information is stored as its ToString text under the
            // UAEnhancements property.
            CreateUASavingParameters.Settings.Add(Alvavex.Wrappers.BrewerApi.AlvavexProperty.UAEnhancements, Info.ComplementaryInformation.ToString());

            CreateOutputStep.CreateOutput(CreateUASavingParameters);
        }
    }
}
