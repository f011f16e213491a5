/*
 * Plain holder for the mail options that sendEmail copies field by field from the settings JSON.
 * The attachment and recipient fields hold semicolon-separated lists. MailSettingsRoot wraps one
 * instance under settings.
 */
using SimpleJSON;

namespace OutlookConverter {
    public class MailSettingsRoot {
        public MailSettings settings { get; set; }
    }

    public class MailSettings {
        public bool HTMLMail { get; set; }
        public string MailAttachments { get; set; }
        public string MailBCCRecipient { get; set; }
        public string MailCCRecipient { get; set; }
        public string MailProtocol { get; set; }
        public string MailRecipient { get; set; }
        public bool MailSendImmediate { get; set; }
        public string MailSubject { get; set; }
        public string MailText { get; set; }
        public string TraceFilename { get; set; }
    }
}
