using AddinRibbon.BrewerSettings;
using System.ComponentModel;

namespace AddinRibbon.Interfaces
{
    /// <summary>
    /// The stored numbers are fixed. The first four implicitly take 0 to 3, and the rest are
    /// explicit with gaps. A new member placed after an explicit value without its own number takes
    /// the next integer and may clash, so give every new member an explicit value.
    /// </summary>
    public enum EInvoiceFormat
    {
        /// <summary>
        /// Description texts are display names. Converting by name or by number must keep them
        /// paired.
        /// </summary>
        [Description("ZUGFeRD 1.0 Basic")]
        ZUGFeRD10Basic,
        [Description("ZUGFeRD 1.0 Comfort")]
        ZUGFeRD10Comfort,
        [Description("ZUGFeRD 2.3 Basic")]
        ZUGFeRD23Basic,
        [Description("ZUGFeRD 2.3 Comfort")]
        ZUGFeRD23Comfort,
        /// <summary>
        /// Declared among the ZUGFeRD entries but numbered 11, the highest value. Declaration order
        /// here is not numeric order.
        /// </summary>
        [Description("ZUGFeRD 2.3 Extended")] ZUGFeRD23Extended = 11,
        [Description("XRechnung 2.0")]
        XRechnung200 = 4,
        [Description("XRechnung 2.2")]
        XRechnung220 = 5,
        [Description("XRechnung 2.3.1")]
        XRechnung231 = 9,
        [Description("XRechnung 3.0.2")]
        XRechnung302 = 10,
        [Description("Factur-X 1.0.5 Basic")]
        FacturXBasic = 6,
        [Description("Factur-X 1.0.5 Comfort")]
        FacturXComfort = 7,
        [Description("FatturaPA")]
        FatturaPA = 8
    };

    /// <summary>
    /// Contract the PDF export uses to get content and metadata from the host document.
    /// </summary>
    public interface IAlvavexPdfBrewerAddIn
    {
        /// <summary>
        /// The <see cref="SettingsReader"/> that provides the meta data for the document
        /// </summary>
        SettingsReader BrewerSettings { get; }
        /// <summary>
        /// Save the document if possible
        /// </summary>
        void SaveDocument();
        /// <summary>
        /// Get the path to the newly generated PDF file
        /// </summary>
        /// <param name="TempPath">The destination folder</param>
        /// <param name="documentName">The file name</param>
        /// <returns>The path to the PDF file</returns>
        /// <exception cref="AddinRibbon.Utils.LocalizedException">Localized error message providing clear information about what fails</exception>
        string GetPDF(string TempPath, string documentName = "");
        /// <summary>
        /// Get the name of the embedded file in the PDF document
        /// </summary>
        /// <param name="subName">Data specific sub-name (if it applies)</param>
        /// <returns>'Document' or 'Data'</returns>
        string GetName(string subName = "");
        /// <summary>
        /// Get the document title (empty string if not specified)
        /// </summary>
        /// <returns>The document title</returns>
        string GetTitle();
        /// <summary>
        /// Get the document author (empty string if not specified)
        /// </summary>
        /// <returns>The document author</returns>
        string GetAuthor();
        /// <summary>
        /// Get the document keywords (empty string if not specified)
        /// </summary>
        /// <returns>The document keywords</returns>
        string GetKeywords();
        /// <summary>
        /// Get the document subject (empty string if not specified)
        /// </summary>
        /// <returns>The document subject</returns>
        string GetSubject();
        /// <summary>
        /// Check if protected view is activated
        /// </summary>
        /// <returns>True/False</returns>
        bool IsProtectedView();
        /// <summary>
        /// Get XML data for hybrid e-invoices (embedded in the PDF)
        /// </summary>
        /// <param name="TempPath">The destination folder</param>
        /// <returns>Path to the XML file</returns>
        string GetHybridSource(string TempPath);
        /// <summary>
        /// It is checked whether the ALVAVEX ribbon is loaded only or also the one of the corporate.
        /// </summary>
        /// <returns>true - only ALVAVEX ribbon is loaded</returns>
        bool OnlyALVAVEXAddin();
        /// <summary>
        /// Get the window handle of the office app used for DocShareCenter
        /// </summary>
        /// <returns>The window handle of the office app used</returns>
        int GetHwnd();
        /// <summary>
        /// Reports whether the host window is maximised, read together with GetHwnd.
        /// </summary>
        bool IsMaximized();
        /// <summary>
        /// Shapes of the ooxml that is embedded into the notifications metadata folder.
        /// </summary>
        string GetShapes();
    }
}
