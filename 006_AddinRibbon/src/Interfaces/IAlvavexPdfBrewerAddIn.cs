using AddinRibbon.BrewerSettings;

namespace AddinRibbon.Interfaces
{
    /// <summary>
    /// Interface for the PDF Brewer Addin
    /// </summary>
    public interface IAlvavexPdfBrewerAddIn
    {
        /// <summary>
        /// The PDF Brewer Addin Settings.
        /// </summary>
        SettingsReader BrewerSettings { get; }
        /// <summary>
        /// Save the werkbook or document according to its path.
        /// </summary>
        void SaveDocument();
        /// <summary>
        /// Get the path of the PDF document.
        /// </summary>
        /// <param name="TempPath">The folder to save the PDF file if the file is new.</param>
        /// <param name="documentName">The name of the document if needed.</param>
        /// <returns>The path of the file as a string.</returns>
        string GetPDF(string TempPath, string documentName = "");
        /// <summary>
        /// Get the name of the hybrid RTF part.
        /// </summary>
        /// <param name="subName">The subname for a specific sheet.</param>
        /// <returns>The name as a string.</returns>
        string GetName(string subName="");
        /// <summary>
        /// Get the title as written in the Info or Metadata pane of the application.
        /// </summary>
        /// <returns>Thet title as a string.</returns>
        string GetTitle();
        /// <summary>
        /// Get the author of the document as written in the Info or Metadata pane of the application.
        /// </summary>
        /// <returns>The author as a string.</returns>
        string GetAuthor();
        /// <summary>
        /// Get the keywords as written in the Info or Metadata pane of the application.
        /// </summary>
        /// <returns>The keywords as a string.</returns>
        string GetKeywords();
        /// <summary>
        /// Get the subject of the document as written in the Info or Metadata pane of the application.
        /// </summary>
        /// <returns>The subject as a string.</returns>
        string GetSubject();
        /// <summary>
        /// Check if the document is currently opened in "Protected View".
        /// </summary>
        /// <returns>True if in "Protected View". False otherwise.</returns>
        bool IsProtectedView();
        /// <summary>
        /// Get the RTF of the document. Currently only used for Excel.
        /// </summary>
        /// <param name="TempPath">The temporary folder where to export the RTF of the document.</param>
        /// <returns>The RTF data as a string.</returns>
        string GetHybridSource(string TempPath);
        /// <summary>
        /// Check whether this Addin is the only one else than the office addin.
        /// </summary>
        /// <returns>True if only this Addin and the office addin are active.</returns>
        bool OnlyALVAVEXAddin();
        /// <summary>
        /// Get the current Hwnd.
        /// </summary>
        /// <returns>An integer representing the Hwnd.</returns>
        int GetHwnd();
        /// <summary>
        /// Returns whether the host window is maximized.
        /// </summary>
        bool IsMaximized();
        /// <summary>
        /// Returns the document's shapes as a string.
        /// </summary>
        string GetShapes();
    }
}
