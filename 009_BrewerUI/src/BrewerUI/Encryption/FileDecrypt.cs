/*
 * Asks for the password of one or more protected documents, plus an output name pattern and an
 * overwrite choice, and exposes them to the caller through properties. The settings connector
 * checks the password against the first document before the dialog closes. After ShowDialog
 * returns, Proceed or Skip tells the caller which button ended the dialog; both stay false if it
 * was closed any other way.
 */
using Alvavex.UI;
using Alvavex.UI.CommonStyle;
using Alvavex.UI.Neo;
using Alvavex.UI.CommonStyle.Buttons;
using BrewerUI.Localization;
using BrewerUI.Mouse;
using BrewerUI.Utils;
using BrewerUI.BatchProgress;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace BrewerUI.Encryption
{
    // <summary>
    // Interaction logic for FileDecrypt.xaml
    // </summary>
    public partial class FileDecrypt : WindowNeo
    {
        private readonly ProxyFrameworkElement WindowTitleHandler;
        public string ResultFormat { get => MacroBlock.Text; }
        public string ResultPassword { get => DecryptUserPasswordBox.Password; }
        public bool Overwrite { get => FileDecryptOverwrite.IsChecked.GetValueOrDefault(); }
        private SettingsConnector Connector;
        private List<string> Files;

        public bool Proceed = false;
        public bool Skip = false;

        public void UpdateTitle()
        {
            this.Title = Connector.getProperty("AppName") + " - " + WindowTitleHandler.Content;
        }

        public FileDecrypt(SettingsConnector Connector, string Files, bool AllowSkipButton)
        {
            this.InitializeComponent();
            this.MacroBlock.SetupPredefinedMacroBlock(MyMacroBlockType.Decrypt, Connector);
            this.Connector = Connector;
            // Split keeps empty entries, so the list always has at least one item and Files[0] is
            // valid even for an empty string.
            this.Files = new List<string>(Files.Split('|'));

            this.Icon = (ImageSource)new Alvavex.UI.ImageColorSchemeConverter().Convert(null, null, "brewerui2:Logo", null);
            Theme.ThemeChanged += (sender, e) => { Dispatcher.Invoke(() => 
            {
                this.Icon = (ImageSource)new Alvavex.UI.ImageColorSchemeConverter().Convert(null, null, "brewerui2:Logo", null);
            }); };
            ProxyFrameworkElement.Builder(ref WindowTitleHandler, "Decompression", UpdateTitle, true);

            if (!AllowSkipButton)
            {
                this.FileSkipDoc.Visibility = Visibility.Collapsed;
            }

            // Several files get a numbered generic name. One file gets its own name with ".pdf"
            // replaced, so "report.pdf" becomes "report_" plus the localized suffix plus ".pdf".
            // The replacement is case-sensitive, so "report.PDF" stays unchanged.
            if (this.Files.Count > 1)
            {
                this.MacroBlock.Text = "Filename_0001" + (string)PublicVoidProxyElements.Peek("0717") + ".pdf";
            }
            else
            {
                this.MacroBlock.Text = Path.GetFileNameWithoutExtension(this.Files[0]) + "_" + (string)PublicVoidProxyElements.Peek("0717") + ".pdf";
            }
        }

        /// <summary>
        /// Only the first file is tested: its path and the typed password go to the connector. A
        /// true result from execute closes the dialog with Proceed set. A false result keeps the
        /// dialog open and shows the wrong-password text so the user can retry.
        /// </summary>
        private void FileDecryptClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Connector.setProperty("BundleDOCUMENT", Files[0]);
            this.Connector.setProperty("AppPARAM", ResultPassword);

            if (this.Connector.execute("DECRYPT"))
            {
                this.Visibility = Visibility.Hidden;
                this.Proceed = true;
                this.Close();
            }
            else
            {
                this.FileDecryptionWrongPassword.Visibility = Visibility.Visible;
            }
        }

        private void SkipClick(object sender, RoutedEventArgs e)
        {
            Skip = true;
            Close();
        }

        public Func<string, string> TranslatorProxy { get => (string proxyFuncParam) => (string)PublicVoidProxyElements.Peek(proxyFuncParam); }
    }
}
