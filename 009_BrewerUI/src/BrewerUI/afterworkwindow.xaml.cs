/*
 * Shows the post-edit choice for an edited file that belongs to a PDF; the window binds to its own
 * string properties, and each button handler ends the dialog. Only saving into the PDF returns a
 * true DialogResult, while copying beside the PDF, copying to a chosen path, copy failures and
 * skipping all return false. Both copy paths share the same copy step and error message.
 */
using System.IO;
using System.Windows;

namespace BrewerUI
{
    /// <summary>
    /// Interaktionslogik für AfterWorkWindow.xaml
    /// </summary>
    public partial class AfterWorkWindow
    {
        /// <summary>
        /// Path of the edited file; its name and extension drive the subtitle, texts, default
        /// export name and save filter.
        /// </summary>
        private string filename_;
        /// <summary>
        /// Only the folder of this path is used, as the default target for copies.
        /// </summary>
        private string pdfFilename_;
        private Localization.ProxyFrameworkElement WindowTitleHandler;

        public AfterWorkWindow(string filename, string pdfFilename)
        {
            filename_ = filename;
            pdfFilename_ = pdfFilename;
            InitializeComponent();
            // UpdateTitle is passed as the callback that sets the title from
            // WindowTitleHandler.Content under a fixed prefix.
            Localization.ProxyFrameworkElement.Builder(ref WindowTitleHandler, "AfterWorkWindowTitle", UpdateTitle, true);
            DataContext = this;
        }

        private void onButtonClickSaveAsHybridPdf(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Puts the edited file's name into the PDF's folder, e.g. pdfFilename_ C:\docs\a.pdf and
        /// filename_ C:\tmp\b.xlsx give C:\docs\b.xlsx; a PDF path with no folder part yields just
        /// the bare name.
        /// </summary>
        private string getDefaultExportPath()
                {
            return Path.Combine(Path.GetDirectoryName(pdfFilename_), Path.GetFileName(filename_));
        }

        /// <summary>
        /// An existing target is overwritten; when the edited file already is the target, there is
        /// nothing to copy.
        /// </summary>
        private void copyEditedFileTo(string dest)
        {
            if (!string.Equals(Path.GetFullPath(dest), Path.GetFullPath(filename_), System.StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(filename_, dest, true);
            }
        }

        private void onButtonClickSaveAsExportInSameDir(object sender, RoutedEventArgs e)
        {
            try
            {
                copyEditedFileTo(getDefaultExportPath());
            }
            catch
            {
                // Any failure in the copy lands here; the dialog still closes with false.
                MessageBox.Show("Error copying file!", "ALVAVEX pdf brewer - Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            DialogResult = false;
            Close();
        }

        private void onButtonClickSkipSaving(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void onButtonClickSaveAsExportInNewDir(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.CreatePrompt     = false;
            saveFileDialog.OverwritePrompt  = true;
            saveFileDialog.Title            = BrewerUI.Properties.Resources.SaveFileDialogTitle;

            saveFileDialog.AddExtension     = true;
            saveFileDialog.DefaultExt       = Path.GetExtension(filename_);

            string filter = SaveFileDialog.getFilter(Path.GetExtension(filename_));

            saveFileDialog.Filter = filter;

            // Without an edited file name the dialog opens with its own default folder and name.
            if (!string.IsNullOrEmpty(filename_))
            {
                var dir = Path.GetDirectoryName(pdfFilename_);
                if (!string.IsNullOrEmpty(dir))
                {
                    saveFileDialog.InitialDirectory = dir;
                }
                // The name goes in without extension; AddExtension with DefaultExt adds it back,
                // and OverwritePrompt has the user confirm replacing an existing file.
                saveFileDialog.FileName = Path.GetFileNameWithoutExtension(filename_);
            }

            // Cancelling leaves this window open so another choice can be made.
            if (saveFileDialog.ShowDialog(this) == true)
            {

                try
                {
                    copyEditedFileTo(saveFileDialog.FileName);
                }
                catch
                {
                    MessageBox.Show("Error copying file!", "ALVAVEX pdf brewer - Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                DialogResult = false;
                Close();
            }
        }

        public string ButtonSaveChanges { get { 
                return BrewerUI.Properties.Resources.ButtonSaveChanges;
            } }

        public string Subtitle
        {
            get
            {
                return string.Format(BrewerUI.Properties.Resources.AfterWorkSubtitle, Path.GetFileName(filename_));
            }
        }

        public string ExportPathStr
        {
            get
            {
                return getDefaultExportPath();
            }
        }

        public string SaveChangesText { get
            {
                return string.Format(BrewerUI.Properties.Resources.SaveChangesText, Path.GetFileName(filename_));
            }
        }

        public string AfterWorkWindowTitle { get => BrewerUI.Properties.Resources.SaveChangesTitle; }

        public void UpdateTitle()
        {
            Title = "ALVAVEX pdf brewer | " + WindowTitleHandler.Content;
        }
    }
}
