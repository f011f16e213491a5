namespace SydeRel.UA
{
    /// <summary>
    /// Document property names, JSON keys, Office identifiers and log texts of the PDF/UA checks.
    /// </summary>
    internal static class MultilingualStrings
    {
        public const string ALVAVEX_FASTLINK_KEY_DOC_LCID = "AlvavexDocumentLCID";
        public const string ALVAVEX_FASTLINK_KEY_DOC_IS_MULTILINGUAL_DOCUMENT = "AlvavexDocumentIsMultilingual";
        public const string ALVAVEX_KEY_LANGUAGE = "language";
        public const string ALVAVEX_KEY_MULTILINGUAL = "multilingual";
        public const string MSO_BTN_TABLE_STYLE_FROMSTYLE = "TableStyleFromStyle";
        public const string OLE_EXCEL_CHART_CLASS = "Excel.Chart.8";
        public const string TL_DOCLANG_NOTSET = "UACompliance: the document language is not set, German is used.";
        public const string TL_FAULT = "UACompliance: table check failed: ";
        public const string TL_HEADING_HIERACHY = "\"{0}\" skips a heading level (level {1}).";
        public const string TL_MULTILINGUAL_CHECK_FAIL = "UACompliance: language check failed: {0}";
        public const string TL_UNABLE_TO_APPLY_INLINEDISPLAY = "UACompliance: cannot show \"{0}\" as the link text: {1}";
    }
}
