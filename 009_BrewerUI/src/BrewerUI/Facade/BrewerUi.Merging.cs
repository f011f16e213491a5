/*
 * Merge and split of the BrewerUi facade. With invokes noted by notifyConcurrentInvoke, the window
 * picks among their pages and the merge request of the kept pages goes back to the engine;
 * otherwise it merges the files given.
 */
using BrewerUI.ConcurrentInvoke;
using BrewerUI.MergeSplit;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        partial void ShowMerging(SettingsConnector Connector, string Files, ref string Result)
        {
            EnsureApplication();
            InvokerManager Manager = InvokerManager.Instance;
            if (Manager.Invokes.Count == 0)
            {
                ShowModal(new FileMerging(Connector, Files));
                return;
            }
            FileMerging Picker = new FileMerging(Connector, Manager.InvokesPages, Manager.PageCreator);
            Picker.AdaptAsExternalUtil(Manager.ShowPages);
            ShowModal(Picker);
            if (Picker.Accepted)
            {
                Manager.ShowPages = Picker.ShowPages;
                Result = Manager.ProcessActiveInvokes().ToString();
            }
        }
    }
}
