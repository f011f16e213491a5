/*
 * Dialog that asks for a password before one or more PDFs are decrypted and proposes an output
 * name pattern. The files arrive as one '|'-separated string. Decrypt tests the password against
 * the first file with the connector's "testdecrypt" command. Only a passing test sets Proceed and
 * closes the window; a failing one shows an error label and keeps the dialog open. Callers read
 * Proceed, Skip, ResultFormat, ResultPassword and Overwrite after the window closes.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Alvavex.UI;

namespace BrewerUI
{
    /// <summary>
    /// Interaction logic for Filedecrypt.xaml
    /// </summary>
    public partial class FileDecrypt : MahApps.Metro.Controls.MetroWindow
    {
        private Localize.ProxyFrameworkElement WindowTitleHandler;
        public string ResultFormat => MacroBlock.Text;
        private SettingsConnector Connector;

        public string ResultPassword => DecryptUserPasswordBox.SecuredPassword.Password;

        public bool Overwrite => FileDecryptOverwrite.IsChecked ?? false;
        
        private List<string> Files;

        public bool Proceed = false;
        public bool Skip = false;


        /// <summary>
        /// Passed to Builder as the callback for the localized title. It puts a fixed prefix in
        /// front of the current localized text.
        /// </summary>
        public void UpdateTitle()
        {
            this.Title = "ALVAVEX pdf brewer | " + WindowTitleHandler.Content;
        }
        public FileDecrypt(SettingsConnector Connector, string Files, bool AllowSkipButton)
        {
            InitializeComponent();
            MacroBlock.SetupPredefinedMacroBlock(MyMacroBlockType.Decrypt, Connector);
            this.Connector = Connector;
            // "a.pdf|b.pdf" gives two entries, which selects the multi-file name pattern below.
            this.Files = new List<string>(Files.Split('|')) ;
            this.Icon = (ImageSource)new ImageColorSchemeConverter().Convert(null, null, "Resources/brewer_256.png|#FFFFFFFF||1", null);
            Localize.ProxyFrameworkElement.Builder(ref WindowTitleHandler, "FileDecryptionTitle", UpdateTitle, true);

            if (!AllowSkipButton)
            {
                FileSkipDoc.Visibility = Visibility.Hidden;
            }
            
            // With several files the pattern keeps the "<Documentname>" macro instead of a
            // concrete name.
            if (this.Files.Count > 1)
            {
                MacroBlock.Text = "<Documentname>." + (string) Localize.PublicVoidProxyElements.Peek("MyMacroBlockDecrypted") + ".pdf";
            }
            else
            {
                // Only the extension is replaced, e.g. "a.pdf" becomes "a.decrypted.pdf" if the
                // localized word is "decrypted".
                MacroBlock.Text = Path.GetFileNameWithoutExtension(this.Files[0]) + "." + (string) Localize.PublicVoidProxyElements.Peek("MyMacroBlockDecrypted") + ".pdf";
            }
            
        }                                                            

        private void FileDecryptClick(object sender, RoutedEventArgs e)
        {
            // Only Files[0] is tested, so with several files the password is checked against the
            // first one alone.
            Connector.setProperty("TestDecryptFile", Files[0]);
            Connector.setProperty("TestDecryptPassword", ResultPassword);

            if (Connector.execute("testdecrypt"))
            {
                // Proceed is set before Close, so a caller reading it after the window closes sees
                // true only on this path.
                Visibility = Visibility.Hidden;
                Proceed = true;
                Close();
            }
            else
            {
                // The window stays open, so the user can retry with another password.
                FileDecryptionWrongPassword.Visibility= Visibility.Visible;
            }
        }

        private void SkipClick(object sender, RoutedEventArgs e)
        {
            // Closes with Skip true and Proceed false.
            Skip = true;
            Close();
        }
    }
}
