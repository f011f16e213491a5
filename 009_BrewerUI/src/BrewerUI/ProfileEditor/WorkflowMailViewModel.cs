/*
 * Workflow card "Mail": on while the SendEmail bit of the profile's OcrActions mask is set.
 */
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowMailViewModel : WorkflowActionCardViewModel {

        private PageWorkflowMail InternalView;

        public WorkflowMailViewModel(SettingsModel Model)
            : base(Model, ActionMask.SendEmail, "WorkflowMail", "WorkflowMailDescription", '\uE715') {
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

        /// <summary>
        /// Whether the mail is sent at once, without being shown first: the mail step reads it as
        /// MailSendImmediate.
        /// </summary>
        public WorkflowMailViewModel DirectMail => this;

        public bool IsChecked {
            get { return Model.GetProperty("MailSendImmediate").asBool(); }
            set { Model.SetProperty("MailSendImmediate", value); OnPropertyChanged(); }
        }

        public override UserControl View => InternalView ?? (InternalView = new PageWorkflowMail(this));
    }
}
