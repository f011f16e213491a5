/*
 * Workflow card "OpenInExplorer": on while the OpenExplorer bit of the profile's OcrActions mask is set.
 */
namespace BrewerUI.ProfileEditor {
    public class WorkflowOpenInExplorerViewModel : WorkflowActionCardViewModel {

        public WorkflowOpenInExplorerViewModel(SettingsModel Model)
            : base(Model, ActionMask.OpenExplorer, "WorkflowOpenInExplorer", "WorkflowOpenInExplorerDescription", '\uE838') {
        }
    }
}
