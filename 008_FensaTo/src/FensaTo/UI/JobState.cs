/*
 * Lists a document job's stages: normal stages carry the ComponentModel description attribute,
 * while failed and held states carry a Localization.Description key.
 */
using System.ComponentModel;

namespace FensaTo.UI {
    /// <summary>
    /// Values count up from zero in declaration order, so inserting or reordering members changes
    /// their numbers.
    /// </summary>
    public enum JobState {
        [Description("")]
        AwaitingPDFACheck,
        [Description("")]
        AwaitingMaskCheck,
        [Description("")]
        AwaitingUpload,
        [Localization.Description("JobStateCannotUpload")]
        CannotUpload,
        [Description("")]
        AwaitingSettingsSend,
        [Description("")]
        SettingsSent,
        [Localization.Description("JobStateCannotSendSettings")]
        CannotSendSettings,
        [Localization.Description("JobStateCheckMaskSink")]
        CheckMaskSink,
        [Localization.Description("JobStateEnvelopeSink")]
        EnvelopeSink,
    }
}
