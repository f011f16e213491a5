/*
 * The check-mask rule names that the client's letter pages give their sender and recipient
 * windows; address detection looks the rules up under these names. The pages themselves are not
 * part of this program.
 */
namespace FensaTo.UI
{
    public static class LetterFrontControl
    {
        public const string KEY_RULE_SENDER = "sender";
        public const string KEY_RULE_RECEPIENT = "recipient";
    }

    public static class CheckingControl
    {
        public const string KEY_RULE_SENDER = "poste_restante_check.CHK";
        public const string KEY_RULE_RECIPIENT = "recipient_check.CHK";
    }
}

namespace Vellatix_Printer.Pages
{
    public static class ScanControlWrapper
    {
        public const string KEY_RULE_SENDER = "scan_sender";
        public const string KEY_RULE_RECIPIENT = "scan_recipient";
    }
}
