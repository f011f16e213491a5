/*
 * Fixed texts of the client: JSON keys of the address-recognition reply, theme keys (lower case,
 * as SettingsTheme reads them), dependency property names, the address types of a detection file
 * and the characters of the SSO helpers.
 */
namespace FensaTo.UI
{
    public static class Strings
    {
        public const string VERTICAL_SEPARATOR = " | ";
        public const string NULL = "null";
        public const string Empty = "";
        public const string Space = " ";

        public const string AUTOMATIC_ADDRESS_RECOGNITION = "automatic_address_recognition";
        public const string DOCUMENT = "document";
        public const string CHILDREN = "children";
        public const string TEXT = "text";
        public const string WCONFIDENCE = "wconfidence";
        public const string VALUE = "value";
        public const string FONTNAME = "fontname";
        public const string SENDER_ = "sender_";
        public const string RECIPIENT_ = "recipient_";
        public const string X = "x";
        public const string Y = "y";
        public const string WIDTH = "width";
        public const string HEIGHT = "height";
        public const string FENSATO_UPDATE_ADDRESS = "update";

        public const string Theme = "theme";
        public const string Predefined = "predefined";
        public const string Dark = "Dark";
        public const string AccentBaseColor = "accentbasecolor";
        public const string HighlightColor = "highlightcolor";
        public const string BackgroundColor = "backgroundcolor";
        public const string BlackColor = "blackcolor";
        public const string WhiteColor = "whitecolor";
        public const string LightGreyColor = "lightgreycolor";
        public const string DarkGreyColor = "darkgreycolor";
        public const string MiddleLightGreyColor = "middlelightgreycolor";
        public const string MiddleDarkGreyColor = "middledarkgreycolor";

        public const string Jobs = "Jobs";
        public const string CloseAction = "CloseAction";
        public const string IsSingle = "IsSingle";
        public const string MainText = "MainText";
        public const string SubText = "SubText";
        public const string Showcase = "Showcase";
        public const string ShowcaseMaxWidth = "ShowcaseMaxWidth";
        public const string Remaining = "Remaining";
        public const string Characters = "Characters";
        public const string LowercaseL = "l";

        public const string _FULL_ADDRESS_TYPE_ = "_FULL_ADDRESS_TYPE_";
        public const string _FULL_RECIPIENT_ADDRESS_ONLY_TYPE_ = "_FULL_RECIPIENT_ADDRESS_ONLY_TYPE_";
        public const string _FULL_SENDER_ADDRESS_ONLY_TYPE_ = "_FULL_SENDER_ADDRESS_ONLY_TYPE_";
        public const string _SHORT_ADDRESS_TYPE_ = "_SHORT_ADDRESS_TYPE_";
        public const string _NO_ADDRESSES_TYPE_ = "_NO_ADDRESSES_TYPE_";

        public const string FairbriefURIScheme = "fairbrief://";
        public const string NonceCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-._~";
        public const string Hexadecimal = "x2";
        public const string Quote = "\"";
        public const string Backslash = "\\";
        public const string ForwardSlash = "/";
        public const string EscapedForwardSlash = "\\/";
    }
}
