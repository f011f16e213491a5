using Microsoft.Office.Core;
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Utils
{
    /// <summary>
    /// This class contains utilities about documents.
    /// </summary>
    public static class DocumentUtils
    {
        /// <summary>
        /// Check if the document is RTF, which also means that it can't be converted
        /// into PDF.
        /// </summary>
        /// <param name="App">The Word Application.</param>
        /// <param name="Document">The document to check.</param>
        /// <returns>Returns true if the document is RTF or in compatibility mode.</returns>
        public static bool IsRTFOrCompatibilityMode(Word.Application App, Word.Document Document)
        {
            // The extension check ignores case, so ".RTF" also counts; a document never saved has
            // no extension and is not treated as RTF.
            Boolean IsRTF = Document.FullName.ToLower().EndsWith(".rtf");

            // Compatibility mode is detected by whether the ribbon shows the inactive
            // compatibility control, not by reading the document format.
            return IsRTF || App.CommandBars.GetVisibleMso("InactiveCompatibility");
        }
    }
}
