using System;
using System.IO;

namespace SydeRel.Utils
{
    public partial class WordprocessingDocumentWrapper
    {
        /// <summary>
        /// Saves a copy of the document as a .docx in the temp folder, for the wrapper to read and
        /// delete. Returns the copy's path; if saving failed the file does not exist.
        /// </summary>
        private string CreateCopy(Microsoft.Office.Interop.Word.Application Application, Microsoft.Office.Interop.Word.Document Document)
        {
            string CopyPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".docx");
            PersistFile.Save(Application, CopyPath);
            return CopyPath;
        }
    }
}
