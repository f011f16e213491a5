/*
 * Workflow card "Fairbrief": on while the StartFairbrief bit of the profile's OcrActions mask is set; switching it
 * sets or clears only that bit.
 */
using BrewerUI.Properties;
using System;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowFairbriefViewModel : ViewModelBase, ICard {

        public const String TitleKey = "WorkflowFairbrief";
        public const String DescriptionKey = "WorkflowFairbriefDescription";

        private readonly SettingsModel Model;

        public WorkflowFairbriefViewModel(SettingsModel Model) {
            this.Model = Model;
        }

        public Setting Setting => new Setting(TitleKey, DescriptionKey, '\uE715');

        public bool IsActive {
            get { return Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>().HasFlag(ActionMask.StartFairbrief); }
            set {
                int Mask = (int)Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>();
                Model.SetProperty(Settings.Default.OcrActions, value ? Mask | (int)ActionMask.StartFairbrief : Mask & ~(int)ActionMask.StartFairbrief);
                OnPropertyChanged();
            }
        }

        public bool IsEnabled { get { return true; } set { } }

        public string CurrentUnhandledFormat => Settings.Default.Empty;

        public bool Handles(Enum format) {
            return true;
        }

        public UserControl View => null;

        public override String LocalizedTitle => Localization.PublicVoidProxyElements.Peek(TitleKey);
    }
}
