/*
 * Workflow card "OpenInExplorer": on while the OpenExplorer bit of the profile's OcrActions mask is set; switching it
 * sets or clears only that bit.
 */
using BrewerUI.Properties;
using System;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowOpenInExplorerViewModel : ViewModelBase, ICard {

        public const String TitleKey = "WorkflowOpenInExplorer";
        public const String DescriptionKey = "WorkflowOpenInExplorerDescription";

        private readonly SettingsModel Model;

        public WorkflowOpenInExplorerViewModel(SettingsModel Model) {
            this.Model = Model;
        }

        public Setting Setting => new Setting(TitleKey, DescriptionKey, '\uE838');

        public bool IsActive {
            get { return Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>().HasFlag(ActionMask.OpenExplorer); }
            set {
                int Mask = (int)Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>();
                Model.SetProperty(Settings.Default.OcrActions, value ? Mask | (int)ActionMask.OpenExplorer : Mask & ~(int)ActionMask.OpenExplorer);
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
