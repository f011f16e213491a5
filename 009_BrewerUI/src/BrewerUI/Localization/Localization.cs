/*
 * Localization.Get(key): the localized text of a key, as the profile-editor cards read it; the
 * other members are the keys, profile paths and addresses those cards name through Localization.
 * Translations holds the keys that the cards name through it, each the key itself. Proxy and
 * Texts are hidden pools whose byte pools are not in this repository: each member returns its own
 * name and Texts.Pub the key it is given.
 */
namespace BrewerUI.Localization
{
    public static class Localization
    {
        public static string Get(string Key) => PublicVoidProxyElements.Peek(Key);

        public const string AnonymousURLPrefix = "https://www.example.com/go/";
        public const string DeepERWebsiteToken = "deeper";
        public const string DoXiviewWebsiteToken = "doxiview";
        public const string AnonymousInactive = "AnonymousInactive";
        public const string FormatNotYetHandled = "{0}";
        public const string BooklyBackendModeToken = "BooklyBackendMode";
        public const string BooklyIncompatibleToken = "BooklyIncompatible";
        public const string LocaleZH_CNToken = "LocaleZH_CN";
        public const string DoXiviewAdminModeToken = "DoXiviewAdminMode";
        public const string TriggerActionMask = "OcrActions";
        public const string DeepERTitle = "DeepERTitle";
        public const string TesseractTitle = "TesseractTitle";
        public const string ImagePageOnly = "ImagePageOnly";
        public const string ManualCorrectionRequested = "ManualCorrectionRequested";
        public const string Inactive = "Inactive";
        public const string ProfileOCRTitle = "ProfileOCRTitle";
        public const string ProfilePageNumberTitle = "ProfilePageNumberTitle";
    }

    internal static class Translations
    {
        public const string EncryptionDescription = "EncryptionDescription";
        public const string IntegratedFacturxDescription = "IntegratedFacturxDescription";
        public const string NoIntegratedFacturxDescription = "NoIntegratedFacturxDescription";
        public const string NotPreferentialProfile = "NotPreferentialProfile";
        public const string ProfileEInvoiceLabelFacturX = "ProfileEInvoiceLabelFacturX";
        public const string ProfileEditorPDFFonts = "ProfileEditorPDFFonts";
        public const string ProfileEncryptionTitle = "ProfileEncryptionTitle";
        public const string decryptNoteDescription = "decryptNoteDescription";
        public const string doNotEmbed = "doNotEmbed";
        public const string embedAll = "embedAll";
        public const string embedDisabled = "embedDisabled";
        public const string embedSelected = "embedSelected";
        public const string inactiveEncryption = "inactiveEncryption";
        public const string noFonts = "noFonts";
        public const string nonPdfSectionWarningLabel = "nonPdfSectionWarningLabel";
        public const string noteTitle = "noteTitle";
        public const string paymentTypeTitle = "paymentTypeTitle";
        public const string userAsksForPassword = "userAsksForPassword";
        public const string userSetPassword = "userSetPassword";
        public const string FatturapaDescription = "FatturapaDescription";
        public const string NoIntegratedFatturapaDescription = "NoIntegratedFatturapaDescription";
        public const string ProfileEInvoiceLabelFatturapa = "ProfileEInvoiceLabelFatturapa";
    }

    internal static class Proxy
    {
        public const string B = "B";
        public const string C = "C";
        public const string W = "W";
        public const string d = "d";
        public const string eZ = "eZ";
        public const string f = "f";
        public const string fF = "fF";
        public const string g = "g";
        public const string h = "h";
        public const string i = "i";
        public const string k = "k";
        public const string n = "n";
        public const string of = "of";
        public const string ot = "ot";
        public const string ou = "ou";
        public const string s = "s";
        public const string una = "una";
        public const string ba = "ba";
    }

    internal static class Texts
    {
        public static string Pub(string Key) => Key;
    }
}
