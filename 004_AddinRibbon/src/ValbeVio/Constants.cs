// The constant holders the add-in's files read and no file declares: plain values that their
// names imply (keys, control ids, file name parts and log messages).
namespace ValbeVio
{
    internal static class Localization
    {
        // Keys of a text extraction region (GetTextExtractionRegions).
        public const string x = "x";
        public const string y = "y";
        public const string width = "width";
        public const string height = "height";
        public const string DataId = "dataId";
        public const string id = "id";

        /// <summary>The ribbon control that shows the e-invoice pane.</summary>
        public const string btnDetection = "Ribbon_ViewEInvoiceButton";
        /// <summary>Resource key of the e-invoice pane's title.</summary>
        public const string EInvoiceAssistant = "EInvoiceAssistant";

        public const string ExceptionOccured = "An exception occurred: no layout is known for this window";
        public const string RegionsNoMatchingSheet = "No sheet of the layout matches the page of a text region";
        public const string TrueLimitReached = "A page group holds {0} pages where {1} are needed";
        public const string NoRegionBoundaries = "The boundaries of a text region could not be found";
        public const string ExcelEInvoiceInvalidWindow = "The e-invoice pane belonged to another window and was closed";
        public const string EInvoicePaneLaunchError = "The e-invoice pane could not be shown: {0}";
        public const string Exception_COMException = "Excel refused the call: {0}";
    }

    internal static class HelperConstants
    {
        public const string EmptyString = "";
        public const string UnderscoreCharacter = "_";
        public const string ExportAreaSuffix = "_ExportArea";
    }

    /// <summary>The example invoices: share keys under the examples address, and file names.</summary>
    internal static class EInvoiceConstants
    {
        public const string ExampleHashDefault = "https://share.example/index.php/s/";
        public const string ExampleHashZUGFeRD10Basic = "ZUGFeRD10Basic";
        public const string ExampleHashZUGFeRD10Comfort = "ZUGFeRD10Comfort";
        public const string ExampleHashZUGFeRD23Basic = "ZUGFeRD23Basic";
        public const string ExampleHashZUGFeRD23Comfort = "ZUGFeRD23Comfort";
        public const string ExampleHashZUGFeRD23Extended = "ZUGFeRD23Extended";
        public const string ExampleHashXRechnung = "XRechnung";
        public const string ExampleHashFatturaPA = "FatturaPA";
        public const string FriendlyFileNameZUGFeRD10Basic = "ZUGFeRD 1.0 Basic example";
        public const string FriendlyFileNameZUGFeRD10Comfort = "ZUGFeRD 1.0 Comfort example";
        public const string FriendlyFileNameZUGFeRD23Basic = "ZUGFeRD 2.3 Basic example";
        public const string FriendlyFileNameZUGFeRD23Comfort = "ZUGFeRD 2.3 Comfort example";
        public const string FriendlyFileNameZUGFeRD23Extended = "ZUGFeRD 2.3 Extended example";
        public const string FriendlyFileNameXRechnung = "XRechnung example";
        public const string FriendlyFileNameFatturaPA = "FatturaPA example";
    }

    internal static class Constant
    {
        /// <summary>Resource key of the warning animation of CustomizedErrorMsgBox.</summary>
        public const string WarningGif = "WarningGif";
    }
}

namespace ValbeVio.Properties
{
    /// <summary>
    /// The add-in's own strings: the file extension of each save format, and the key of the
    /// ribbon resource shown when an e-invoice field cannot be found in the cell.
    /// </summary>
    internal static class Strings
    {
        public const string EInvoiceCellUnableToPinpoint = "EInvoiceCellUnableToPinpoint";
        public const string ExcelFormatExtension = ".xls";
        public const string ExcelMacroFormatExtension = ".xlw";
        public const string ExcelTemplateFormatExtension = ".xlt";
        public const string ExcelAddinFormatExtension = ".xla";
        public const string OpenXMLFormatExtension = ".xlsx";
        public const string ExcelBinaryFormatExtension = ".xlsb";
        public const string OpenXMLMacroFormatExtension = ".xlsm";
        public const string OpenXMLTemplateFormatExtension = ".xltx";
        public const string OpenXMLTemplateMacroFormatExtension = ".xltm";
        public const string OpenXmlAddinFormat = ".xlam";
        public const string OpenDocumentFormat = ".ods";
        public const string CommaSeparatedValuesExtension = ".csv";
        public const string TabDelimitedTextExtension = ".txt";
        public const string DatabaseDataExtension = ".dbf";
        public const string DifferenceTextExtension = ".dif";
        public const string HtmlExtension = ".htm";
        public const string MhtExtension = ".mht";
        public const string XmlSpreadsheetExtension = ".xml";
    }
}
