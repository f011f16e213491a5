/*
 * The save dialog of BrewerUI: the system's save dialog with its usual properties, plus the
 * save workflow's form, which opens on the given path with the filter that the output's
 * extension implies and returns the path chosen.
 */
using System;
using System.IO;
using System.Windows;

namespace BrewerUI
{
    public class SaveFileDialog
    {
        private readonly Microsoft.Win32.SaveFileDialog Dialog = new Microsoft.Win32.SaveFileDialog();

        public string FileName { get => Dialog.FileName; set => Dialog.FileName = value; }
        public string InitialDirectory { get => Dialog.InitialDirectory; set => Dialog.InitialDirectory = value; }
        public string DefaultExt { get => Dialog.DefaultExt; set => Dialog.DefaultExt = value; }
        public string Filter { get => Dialog.Filter; set => Dialog.Filter = value; }
        public bool OverwritePrompt { get => Dialog.OverwritePrompt; set => Dialog.OverwritePrompt = value; }

        public bool? ShowDialog() => Dialog.ShowDialog();

        /// <summary>
        /// The filter for a file with this extension (".pdf", ".tiff", ...), followed by all files.
        /// </summary>
        public static string getFilter(string extension)
        {
            string Extension = string.IsNullOrEmpty(extension) ? "" : extension.TrimStart('.').ToLowerInvariant();
            string All = "*.*|*.*";
            return Extension.Length == 0 ? All : Extension.ToUpperInvariant() + " (*." + Extension + ")|*." + Extension + "|" + All;
        }

        /// <summary>
        /// Asks where to save fileName (a PDF when pdf is set); the user's confirmed replacement
        /// of an existing file comes back as FileExists.Overwrite.
        /// </summary>
        public bool ShowDialog(Window owner, IntPtr ownerHandle, IntPtr reserved, ref string fileName, out Alvavex.UI.FileExists fileExists, bool pdf)
        {
            fileExists = Alvavex.UI.FileExists.Overwrite;
            DefaultExt = pdf ? ".pdf" : Path.GetExtension(fileName);
            FileName = Path.GetFileName(fileName);
            InitialDirectory = Path.GetDirectoryName(fileName);
            Filter = getFilter(DefaultExt);
            OverwritePrompt = true;
            Dialog.AddExtension = true;
            if (Dialog.ShowDialog(owner) != true)
            {
                return false;
            }
            fileName = FileName;
            return true;
        }
    }
}
