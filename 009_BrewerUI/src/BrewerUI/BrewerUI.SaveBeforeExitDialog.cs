/*
 * Shows a modal prompt before exit in which the user picks between saving the document under a
 * chosen name and saving as a hybrid PDF. After the dialog returns, the caller reads Action and
 * DocumentFilename. The window is its own DataContext, so its markup binds to the icon, header and
 * PDF text properties. ShowDialog(IntPtr) attaches a native owner window before showing the
 * dialog.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BrewerUI.Properties;
using Microsoft.Win32;
using pinvoke;

namespace BrewerUI
{
    public partial class SaveBeforeExitDialog : Window, IComponentConnector
    {
        public enum SaveBeforeExitAction
        {
            Undefined,
            SaveAsDocument,
            SaveAsHybridPdf
        }

        public SaveBeforeExitDialog(string documentFilename, string pdfFilename)
        {
            InitializeComponent();
            // Lets the markup bind directly to MainIcon, HeaderText and SavePdfText on this
            // window.
            DataContext = this;
            PdfFilename = pdfFilename;
            DocumentFilename = documentFilename;
            // Stays Undefined if the window closes without either button, for example from its
            // close box.
            Action = SaveBeforeExitAction.Undefined;
        }

        public bool? ShowDialog(IntPtr owner)
        {
            // The helper object is discarded, but the Owner it sets stays on this window.
            new WindowInteropHelper(this) { Owner = owner };

            user32.WINDOWPLACEMENT placement = new user32.WINDOWPLACEMENT();
            user32.GetWindowPlacement(owner, ref placement);
            uint windowOwnerState = placement.showCmd;
            // In Win32, showCmd 2 and 3 mean the owner is minimized or maximized.
            if (windowOwnerState == 2 || windowOwnerState == 3)
            {
                double screenWidth = SystemParameters.PrimaryScreenWidth;
                double screenHeight = SystemParameters.PrimaryScreenHeight;
                double parentWindowWidth = 500;
                double parentWindowHeight = 400;
                // Centers a fixed 500 by 400 area on the primary screen. On 1920 by 1080 this
                // gives Left 710 and Top 340.
                this.Left = screenWidth / 2 - parentWindowWidth / 2;
                this.Top = screenHeight / 2 - parentWindowHeight / 2;
                // Manual placement makes WPF use the Left and Top set above.
                this.WindowStartupLocation = WindowStartupLocation.Manual;
            }
            return ShowDialog();
        }

        public ImageSource MainIcon
        {
            get
            {
                // Each read builds a new BitmapImage.
                return new BitmapImage(new Uri(@"Resources/elmelorl2.bmp", UriKind.Relative));
            }
        }
        public string HeaderText
        {
            get
            {
                return Properties.Resources.SaveBeforeExitDialogHeader;
            }
        }
        public string SavePdfText
        {
            get
            {
                // Only the file name part of the PDF path is shown.
                return string.Format(Properties.Resources.SaveBeforeExitDialogSavePdf,
                                     Path.GetFileName(PdfFilename));
            }
        }

        private void buttonSaveDocument_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                FileName = DocumentFilename,
                DefaultExt = Path.GetExtension(DocumentFilename),
            };
            var result = saveDialog.ShowDialog();
            // If the save prompt is cancelled, this dialog stays open and Action is unchanged.
            if (result != true) return;
            this.DocumentFilename = saveDialog.FileName;
            // DefaultExt drops the leading dot, so the dot is added when appending. For example,
            // "report.docx" gives "docx", and a typed "draft" becomes "draft.docx".
            if (Path.GetExtension(this.DocumentFilename) == "" && !string.IsNullOrEmpty(saveDialog.DefaultExt))
            {
                this.DocumentFilename += "." + saveDialog.DefaultExt;
            }
            this.DialogResult = true;
            Action = SaveBeforeExitAction.SaveAsDocument;
            Close();
        }

        private void buttonSavePdf_Click(object sender, RoutedEventArgs e)
        {
            // No file prompt on this path, because the PDF name from the constructor is kept.
            Action = SaveBeforeExitAction.SaveAsHybridPdf;
            this.DialogResult = true;
            Close();
        }
        private string PdfFilename { get; set; }
        public string DocumentFilename { get; private set; }
        public SaveBeforeExitAction Action { get; private set; }
    }
}
