/*
 * Workflow card "Mail": on while the SendEmail bit of the profile's OcrActions mask is set; switching it
 * sets or clears only that bit.
 */
using BrewerUI.Properties;
using System;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowMailViewModel : ViewModelBase, ICard {

        public const String TitleKey = "WorkflowMail";
        public const String DescriptionKey = "WorkflowMailDescription";

        private readonly SettingsModel Model;
        private PageWorkflowMail InternalView;

        public WorkflowMailViewModel(SettingsModel Model) {
            this.Model = Model;
        }

        public Setting Setting => new Setting(TitleKey, DescriptionKey, '\uE715');

        public bool IsActive {
            get { return Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>().HasFlag(ActionMask.SendEmail); }
            set {
                int Mask = (int)Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>();
                Model.SetProperty(Settings.Default.OcrActions, value ? Mask | (int)ActionMask.SendEmail : Mask & ~(int)ActionMask.SendEmail);
                OnPropertyChanged();
            }
        }

        public bool IsEnabled { get { return true; } set { } }

        public string CurrentUnhandledFormat => Settings.Default.Empty;

        public bool Handles(Enum format) {
            return true;
        }

        public SettingsConnector Connector => Model.Connector;

        /// <summary>
        /// The mail the card sends: its recipients, subject and message.
        /// </summary>
        public WorkflowMailViewModel CardMail => this;

        public string Recipients {
            get { return Model.GetProperty("MailRecipients").asString(); }
            set { Model.SetProperty("MailRecipients", value); OnPropertyChanged(); }
        }

        public string Subject {
            get { return Model.GetProperty("MailSubject").asString(); }
            set { Model.SetProperty("MailSubject", value); OnPropertyChanged(); }
        }

        public string Message {
            get { return Model.GetProperty("MailMessage").asString(); }
            set { Model.SetProperty("MailMessage", value); OnPropertyChanged(); }
        }

        public UserControl View => InternalView ?? (InternalView = new PageWorkflowMail(this));

        public override String LocalizedTitle => Localization.PublicVoidProxyElements.Peek(TitleKey);
    }
}
