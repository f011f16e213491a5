/*
 * The save workflow of the BrewerUi facade: the save dialog (MainWindow) driven by SavingWorkflow
 * over the job's profiles.
 */
using System;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        /// <summary>
        /// goToNextState shows the dialog modally when a page is needed, so the workflow has run
        /// to its end state when it returns; EndWorkflow closes a window left open and releases it.
        /// </summary>
        partial void RunSavingWorkflow(SettingsConnector Connector, SavingState Begin, SavingState End, bool KeepOpen, ref bool Result, ref Func<bool> EndWorkflow)
        {
            EnsureApplication();
            ProfileManager Manager = new ProfileManager(Connector);
            Manager.LoadProfiles();
            MainWindow Main = new MainWindow(Manager);
            SavingWorkflow Workflow = new SavingWorkflow(Manager, Main, Begin, End, KeepOpen);
            // The profile selection offers saving in the document's directory where the job or the
            // settings allow it, as the workflow's save location reads them.
            Workflow.NeedShowSaveInSameDirectory = Connector.getPropertyAsBool("ShowSaveInSameDirectory") || Connector.getPropertyAsBool("Job", "ShowSaveInSameDirectory");
            IntPtr Previous = Attach(Main);
            try
            {
                Workflow.goToNextState();
            }
            finally
            {
                BrewerHwnd = Previous;
            }
            Result = Workflow.IsSuccessfull;
            EndWorkflow = () =>
            {
                if (Main.IsVisible)
                    Main.Close();
                Main.dispose();
                return Workflow.IsSuccessfull;
            };
        }
    }
}
