/*
 * Workflow card "View": on while the OpenViewer bit of the profile's OcrActions mask is set.
 */
namespace BrewerUI.ProfileEditor {
    public class WorkflowViewViewModel : WorkflowActionCardViewModel {

        public WorkflowViewViewModel(SettingsModel Model)
            : base(Model, ActionMask.OpenViewer, "WorkflowView", "WorkflowViewDescription", '\uE8A7') {
        }
    }
}
