/*
 * Holders of the names that the profile-editor cards and pages read: localization keys, profile
 * property names and a few literal texts, each member holding the plain value its name and use
 * imply. I, M and LocalizationProvider.Provider are hidden pools whose byte pools are
 * not in this repository: each member returns its own name.
 */
namespace BrewerUI
{
    internal static class TextLocalizations
    {
        public const string IncompatibleProfileSetting = "IncompatibleProfileSetting";
        public const string PDFCompressionFast = "PDFCompressionFast";
        public const string PDFCompressionHigher = "PDFCompressionHigher";
        public const string PDFCompressionHighest = "PDFCompressionHighest";
        public const string PDFCompressionLosslessJPEG = "PDFCompressionLosslessJPEG";
        public const string PDFCompressionNormal = "PDFCompressionNormal";
        public const string PDFCompressionSliderFastFileSize = "PDFCompressionSliderFastFileSize";
        public const string PDFCompressionSliderFastOptimized = "PDFCompressionSliderFastOptimized";
        public const string PDFCompressionSliderFastQuality = "PDFCompressionSliderFastQuality";
        public const string PDFCompressionSliderHigherFileSize = "PDFCompressionSliderHigherFileSize";
        public const string PDFCompressionSliderHigherOptimized = "PDFCompressionSliderHigherOptimized";
        public const string PDFCompressionSliderHigherQuality = "PDFCompressionSliderHigherQuality";
        public const string PDFCompressionSliderHighestFileSize = "PDFCompressionSliderHighestFileSize";
        public const string PDFCompressionSliderHighestOptimized = "PDFCompressionSliderHighestOptimized";
        public const string PDFCompressionSliderHighestQuality = "PDFCompressionSliderHighestQuality";
        public const string PDFCompressionSliderLosslessJPEGFileSize = "PDFCompressionSliderLosslessJPEGFileSize";
        public const string PDFCompressionSliderLosslessJPEGOptimized = "PDFCompressionSliderLosslessJPEGOptimized";
        public const string PDFCompressionSliderLosslessJPEGQuality = "PDFCompressionSliderLosslessJPEGQuality";
        public const string PDFCompressionSliderNormalFileSize = "PDFCompressionSliderNormalFileSize";
        public const string PDFCompressionSliderNormalOptimized = "PDFCompressionSliderNormalOptimized";
        public const string PDFCompressionSliderNormalQuality = "PDFCompressionSliderNormalQuality";
        public const string PDFCompressionSliderZIPFileSize = "PDFCompressionSliderZIPFileSize";
        public const string PDFCompressionSliderZIPOptimized = "PDFCompressionSliderZIPOptimized";
        public const string PDFCompressionSliderZIPQuality = "PDFCompressionSliderZIPQuality";
        public const string PDFCompressionZIP = "PDFCompressionZIP";
    }

    internal static class LANG_KEY
    {
        public const string DialogStampEditor = "DialogStampEditor";
        public const string LabelListSeparator = "LabelListSeparator";
        public const string ProfileEInvoiceLabelXrechnung = "ProfileEInvoiceLabelXrechnung";
        public const string ProfileEInvoiceLabelZugferd = "ProfileEInvoiceLabelZugferd";
        public const string ProfileEInvoiceLabelZugferd1 = "ProfileEInvoiceLabelZugferd1";
        public const string ProfileEInvoiceLabelZugferd2 = "ProfileEInvoiceLabelZugferd2";
        public const string ProfileEInvoiceSelectXrechnungVersion10 = "ProfileEInvoiceSelectXrechnungVersion10";
        public const string ProfileEInvoiceSelectXrechnungVersion105 = "ProfileEInvoiceSelectXrechnungVersion105";
        public const string ProfileEInvoiceSelectXrechnungVersion20 = "ProfileEInvoiceSelectXrechnungVersion20";
        public const string ProfileXRechnungPaymentMethod = "ProfileXRechnungPaymentMethod";
        public const string ProfileXrechnungDescription = "ProfileXrechnungDescription";
        public const string ProfileXrechnungDescriptionNoAddin = "ProfileXrechnungDescriptionNoAddin";
        public const string ProfileZugferdDescription = "ProfileZugferdDescription";
        public const string ProfileZugferdDescriptionNoAddin = "ProfileZugferdDescriptionNoAddin";
        public const string SpecialsStampOptionNoStamp = "SpecialsStampOptionNoStamp";
        public const string SpecialsStationeryOptionNoStamp = "SpecialsStationeryOptionNoStamp";
        public const string StampText = "StampText";
    }

    internal static class BrewerUIConstants
    {
        public const string ADDIN_MARKUP = "UseMarkup";
        public const string FACTURX_CONFORMANCE_LEVEL = "FacturxConformanceLevel";
        public const string FACTURX_PAYMENT_TYPE_CODE = "FacturxPaymentTypeCode";
        public const string FONT_EMBEDDING = "FontsEmbedded";
        public const string INVOICE_TYPE = "InvoiceType";
        public const string KOSIT = "KositValidation";
        public const string PDF_VERSION = "PdfVersion";
    }

    internal static class ProfileSettings
    {
        public const string ADDIN_MARKUP_ENABLED = "UseMarkup";
        public const string FORMAT_INVOICE = "InvoiceType";
        public const string STAMP = "Stamp";
        public const string STAMP_PREVIEW = "StampPreview";
        public const string XRECHNUNG_PAYMENTTYPECODE = "XRechnungPaymentTypeCode";
        public const string XRECHNUNG_VERSION = "XRechnungVersion";
        public const string ZUGFERD1_CONFORMANCE_LEVEL = "Zugferd1ConformanceLevel";
        public const string ZUGFERD1_SELECTED = "Zugferd1Selected";
        public const string ZUGFERD2_CONFORMANCE_LEVEL = "Zugferd2ConformanceLevel";
        public const string ZUGFERD2_PAYMENTTYPECODE = "Zugferd2PaymentTypeCode";
        public const string ZUGFERD2_SELECTED = "Zugferd2Selected";
        public const string ZUGFERD_VALIDATION_ACTIVE = "ZugferdValidationActive";
        public const string CardTitle = "ProfileTIFFCompressTitle";
        public const string MessageIssue = "MessageIssue";
        public const string DotOrientated = " dpi";
        public const string DefaultParenthesis = " (default)";
        public const string Comma = ", ";
        public const string CompressionString = " compression";
        public const string TIFFResolutionDpiString = ", {0} dpi";
        public const string TIFF150dpiDescriptionLessThan300 = "TIFF150dpiDescriptionLessThan300";
        public const string TIFF175dpiDescription350_500 = "TIFF175dpiDescription350_500";
        public const string TIFF225dpiDescription450_750 = "TIFF225dpiDescription450_750";
        public const string TIFF300dpiDescription700_1000 = "TIFF300dpiDescription700_1000";
        public const string TIFFHighQualityTitle = "TIFFHighQualityTitle";
        public const string TIFFHighestQualityTitle = "TIFFHighestQualityTitle";
        public const string TIFFLowQualityTitle = "TIFFLowQualityTitle";
        public const string TIFFMediumQualityTitle = "TIFFMediumQualityTitle";
    }

    internal static class HybridSettings
    {
        /// <summary>
        /// The hybrid output as the hybrid card writes it: off, or a PDF/A-3 with the source embedded.
        /// </summary>
        internal enum HybridOutput
        {
            Off = 0,
            PDFA3 = 1
        }
    }

    internal static class SettingNames
    {
        public const string CompressionEnabled = "CompressionEnabled";
        public const string CompressionProfile = "CompressionProfile";
    }

    internal static class Property
    {
        public const string AddBookmarks = "AddBookmarks";
        public const string Bookmarks = "Bookmarks";
        public const string BookmarksXslFo = "BookmarksXslFo";
        public const string Linearize = "Linearize";
    }

    internal static class AppConstants
    {
        public const string EQUIPOS_FEEDBACK_PROXY_URL = "https://www.example.com/feedback";
        public const string EQUIPOS_PRIVACY_POLICY_PROXY_URL = "https://www.example.com/privacy";
        public const string MATCH_LOCATION_FROM_SUPPORT_PROXY = "https://www.example.com/support";
    }

    internal static class Shared
    {
        public const string DescriptionText = "DescriptionText";
        public const string DisabledDescription = "DisabledDescription";
    }

    internal static class StaticResources
    {
        public const string Button_Image_Profile = "Button_Image_Profile";
    }

    internal static class IntString
    {
        public const string HelpMessage38 = "HelpMessage38";
        public const string eError = "eError";
    }

    internal static class Defaults
    {
        public const string PageNumberFont = "Arial";
    }

    internal static class ProfileSettingsParameters
    {
        public const string RemainIdentical = "RemainIdentical";
    }

    /// <summary>
    /// The licence of the thumbnail previewer: none is held here, so the previewer stays unlicensed.
    /// </summary>
    internal static class PreviewerLicense
    {
        public static string GetCompany() => "";

        public static string GetKey() => "";
    }

    internal static class I
    {
        public const string String = "String";
    }

    internal static class M
    {
        public static class ProductoEntity
        {
            public const string NombreProducto = "NombreProducto";
        }
    }

    internal static class LocalizationProvider
    {
        public static class Provider
        {
            public const string Format_Connector = "Format_Connector";
            public const string Grid_Save = "Grid_Save";
            public const string Message_Button_Accept = "Message_Button_Accept";
            public const string Message_Button_Discard = "Message_Button_Discard";
            public const string Message_Button_Save = "Message_Button_Save";
            public const string Message_Error_Title = "Message_Error_Title";
            public const string ProfileEditor_EditionOf = "ProfileEditor_EditionOf";
            public const string ProfileEditor_NotEditable = "ProfileEditor_NotEditable";
            public const string ProfileEditor_SaveChanges = "ProfileEditor_SaveChanges";
        }
    }
}
