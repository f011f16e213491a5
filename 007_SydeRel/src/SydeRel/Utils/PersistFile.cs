using Microsoft.Office.Core;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Utils
{
    /// <summary>
    /// An utility class to do I/O on a persisted .docx file.
    /// </summary>
    public static class PersistFile
    {
        /// <summary>
        /// Saves the persisted document into a given path.
        /// </summary>
        /// <param name="Application">The Word Application.</param>
        /// <param name="outputFilename">The file were to save.</param>
        /// <returns>Returns false if the save dialog was cancelled.</returns>
        public static bool Save(Word.Application Application, string outputFilename)
        {
            // Passed as the second argument to IPersistFile.Save.
            const bool IgnoreInsecureContentWarning = false;
            bool Result = true;

            // Saving through IPersistFile throws when the document cannot be written directly,
            // which sends control to the save-as dialog below.
            try
            {
                // Autosave
                ((IPersistFile)Application.ActiveDocument).Save(outputFilename, IgnoreInsecureContentWarning);
            }
            catch
            {
                // Show the save as dialog
                Application.get_FileDialog(
                    MsoFileDialogType.msoFileDialogSaveAs
                ).InitialFileName = Path.GetFileName(Application.ActiveDocument.FullName);

                // Dialog was confirmed...
                if (Application.get_FileDialog(MsoFileDialogType.msoFileDialogSaveAs).Show() != 0)
                {
                    // Only the first selected path is used; the save-as dialog returns one file.
                    string fullFileName = Application.get_FileDialog(
                        MsoFileDialogType.msoFileDialogSaveAs
                    ).SelectedItems.Item(1);

                    Application.ActiveDocument.SaveAs2(fullFileName);
                    // File.Copy with overwrite replaces the output file if it already exists.
                    File.Copy(fullFileName, outputFilename, true);
                }
                else
                {
                    // If the dialog wasn't approved (e.g. Cancel)
                    Result = false;
                }
            }

            // True means the document was saved to the output path by either route.
            return Result;
        }
    }
}
