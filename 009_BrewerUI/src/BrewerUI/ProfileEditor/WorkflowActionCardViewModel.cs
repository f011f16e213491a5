/*
 * A workflow card that is on while its bit of the profile's OcrActions mask is set; switching it sets or
 * clears only that bit. The cards View, OpenInExplorer, Fairbrief, Mail, Printer, Bellavex and run-programs.
 */
using BrewerUI.Properties;
using System;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public abstract class WorkflowActionCardViewModel : ViewModelBase, ICard {

        private readonly ActionMask Bit;
        private readonly string TitleKey;
        private readonly string DescriptionKey;
        private readonly char Icon;

        protected WorkflowActionCardViewModel(SettingsModel Model, ActionMask Bit, string TitleKey, string DescriptionKey, char Icon) {
            this.Model = Model;
            this.Bit = Bit;
            this.TitleKey = TitleKey;
            this.DescriptionKey = DescriptionKey;
            this.Icon = Icon;
        }

        protected SettingsModel Model { get; }

        public Setting Setting => new Setting(TitleKey, DescriptionKey, Icon);

        public bool IsActive {
            get { return Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>().HasFlag(Bit); }
            set {
                int Mask = (int)Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>();
                Model.SetProperty(Settings.Default.OcrActions, value ? Mask | (int)Bit : Mask & ~(int)Bit);
                OnPropertyChanged();
            }
        }

        public bool IsEnabled { get { return true; } set { } }

        public string CurrentUnhandledFormat => Settings.Default.Empty;

        public bool Handles(Enum format) {
            return true;
        }

        /// <summary>
        /// The card's page; null for a card that is only switched on or off.
        /// </summary>
        public virtual UserControl View => null;

        public override String LocalizedTitle => Localization.PublicVoidProxyElements.Peek(TitleKey);
    }
}
