/*
 * Workflow card "Bellavex": on while the StartBellavex bit of the profile's OcrActions mask is set.
 */
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowBellavexViewModel : WorkflowActionCardViewModel {

        private PageWorkflowBellavex InternalView;

        public WorkflowBellavexViewModel(SettingsModel Model)
            : base(Model, ActionMask.StartBellavex, "WorkflowBellavex", "WorkflowBellavexDescription", '\uE753') {
        }

        public SettingsModel SettingsModel => Model;

        public override UserControl View => InternalView ?? (InternalView = new PageWorkflowBellavex(this));
    }
}
