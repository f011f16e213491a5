/*
 * Fixed values of the client: the address-recognition service (its address is the
 * AIServerAddress setting), the JSON keys and values of the toolbox's redaction and form-editor
 * jobs, and the JSON keys of a detection file (see Analysis.Validator).
 */
namespace FensaTo.UI
{
    public static class Constants
    {
        public const string AI_USERNAME = "fensato";
        public const long MAX_BUFFER_SIZE = 16 * 1024 * 1024;
        /// <summary>
        /// 0 ERROR, 1 WARNING, 2 INFO, 3 DEBUG, 4 TRACE.
        /// </summary>
        public const int AI_LOG_LEVEL = 0;
        public const string AI_BASIC_AUTH = "Basic";
        public const string AI_JSON_CONTENT_TYPE = "application/json";
        public const string AI_MATCH_ADDRESS_CTLR = "match-address";
        public static string AI_DEFAULT_SERVER_URI => SettingsManager.Instance.Settings.AIServerAddress;
        public static string AI_LEGACY_URI => AI_DEFAULT_SERVER_URI.TrimEnd('/') + "/legacy";

        public const string REDACT_PAGE = "page";
        public const string REDACT_ALL_PAGES = "all";
        public const string REDACT_XYWH = "xywh";
        public const string DISPLAYED_CONTENT = "DisplayedContent";

        public const string PDF_FORM_EDITOR = "formEditor";
        public const string PDF_FLAGS = "flags";
        public const string PDF_TEXT = "text";
        public const string PDF_FONT_NAME = "fontName";
        public const string PDF_FONT_SIZE = "fontSize";
        public const string PDF_BORDER_COLOR = "borderColor";
        public const string PDF_BG_COLOR = "backgroundColor";
        public const string PDF_FORM_VALUE = "value";
        public const string PDF_WIDGET_RECT = "widgetRect";
        public const string PDF_WIDGET = "widget";
        public const string PDF_AP = "ap";
        public const string PDF_RECT = "rect";
        public const string PDF_W_NOS = "wNos";
        public const string PDF_X = "x";
        public const string PDF_Y = "y";
        public const string PDF_W = "w";
        public const string PDF_H = "h";
        public const string COURIER = "Courier";
        public const string TIMES_ROMAN = "Times-Roman";
        public const string TRANSPARENT = "transparent";
        public const string SENDER_BG_COLOR = "#FFFFFF";
        public const string RECIPIENT_BG_COLOR = "#FFFFFF";

        public const string SETTINGS_VERSION = "version";
        public const string SETTINGS_USE_ALL_CHECKMASK_RULES = "useAllCheckmaskRules";
        public const string SETTINGS_MANDATORY_CHECKMASK_RULE = "mandatoryCheckmaskRule";
        public const string SETTINGS_FORBIDDEN_CHECKMASK_RULE = "forbiddenCheckmaskRule";
        public const string SETTINGS_TARGET_ADDRESSES_TYPE = "targetAddressesType";
        public const string SETTINGS_APPLY_ROB_RULE = "applyROBRule";
        public const string SETTINGS_FULL_RECIPIENT_ADDRESS = "fullRecipientAddress";
        public const string SETTINGS_FULL_SENDER_ADDRESS = "fullSenderAddress";
        public const string SETTINGS_TARGET_ADDRESSES = "targetAddresses";
        public const string SETTINGS_ORIGINAL_ADDRESSES = "originalAddresses";
        public const string SETTINGS_USE_OCR_AS_FALLBACK = "useOCRAsFallback";
    }
}
