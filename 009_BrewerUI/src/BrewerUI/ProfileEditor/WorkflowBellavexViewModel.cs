/*
 * Workflow card "Bellavex": on while the StartBellavex bit of the profile's OcrActions mask is set; switching it
 * sets or clears only that bit.
 */
using BrewerUI.Properties;
using System;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowBellavexViewModel : ViewModelBase, ICard {

        public const String TitleKey = "WorkflowBellavex";
        public const String DescriptionKey = "WorkflowBellavexDescription";

        private readonly SettingsModel Model;
        private PageWorkflowBellavex InternalView;

        public WorkflowBellavexViewModel(SettingsModel Model) {
            this.Model = Model;
        }

        public Setting Setting => new Setting(TitleKey, DescriptionKey, '\uE753');

        public bool IsActive {
            get { return Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>().HasFlag(ActionMask.StartBellavex); }
            set {
                int Mask = (int)Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>();
                Model.SetProperty(Settings.Default.OcrActions, value ? Mask | (int)ActionMask.StartBellavex : Mask & ~(int)ActionMask.StartBellavex);
                OnPropertyChanged();
            }
        }

        public bool IsEnabled { get { return true; } set { } }

        public string CurrentUnhandledFormat => Settings.Default.Empty;

        public bool Handles(Enum format) {
            return true;
        }

        public SettingsModel SettingsModel => Model;

        public UserControl View => InternalView ?? (InternalView = new PageWorkflowBellavex(this));

        public override String LocalizedTitle => Localization.PublicVoidProxyElements.Peek(TitleKey);
    }
}
