/*
 * Workflow card "Fairbrief": on while the StartFairbrief bit of the profile's OcrActions mask is set.
 */
namespace BrewerUI.ProfileEditor {
    public class WorkflowFairbriefViewModel : WorkflowActionCardViewModel {

        public WorkflowFairbriefViewModel(SettingsModel Model)
            : base(Model, ActionMask.StartFairbrief, "WorkflowFairbrief", "WorkflowFairbriefDescription", '\uE715') {
        }
    }
}
