/*
 * Collects the output name pattern, the overwrite choice and a new password for protecting one or
 * more documents. The password lives in a view model bound as DataContext, and the confirm button
 * is enabled only while the password holds non-whitespace text. After ShowDialog, Proceed or Skip
 * tells the caller how the dialog ended; both stay false if it was simply closed. Depending on the
 * connector's settings, confirming may first show a feedback overlay.
 */
using Alvavex.UI.CommonStyle;
using Alvavex.UI.Neo;
using Alvavex.UI.CommonStyle.Buttons;
using BrewerUI.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using BrewerUI.Feedback;

namespace BrewerUI.Encryption
{
    // <summary>
    // Interaction logic for FileEncrypt.xaml
    // </summary>
    public partial class FileEncrypt : WindowNeo
    {
        private FileEncryptionViewModel VM;
        private readonly ProxyFrameworkElement WindowTitleHandler;
        public bool Proceed { get; private set; }
        public bool Skip { get; private set; }
        public string ResultFormat { get => MacroBlock.Text; }
        /// <summary>
        /// Reads the same checkbox as Overwrite, so the two always agree.
        /// </summary>
        public bool CompressFileOverwrite { get => FileCompressionOverwrite.IsChecked.GetValueOrDefault(); }
        public string ResultPassword { get => VM.Password; }
        public bool Overwrite { get => FileCompressionOverwrite.IsChecked.GetValueOrDefault(); }

        private SettingsConnector Connector;
        private List<string> Files;

        public void UpdateTitle()
        {
            this.Title = Connector.getProperty("AppName") + " - " + WindowTitleHandler.Content;
        }

        public FileEncrypt(SettingsConnector Connector, string Files, bool AllowSkipButton)
        {
            VM = new FileEncryptionViewModel();
            DataContext = VM;
            // Reacts only to Password changes, enabling the confirm button when the text becomes
            // non-blank and disabling it when it goes blank again.
            VM.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "Password")
                {
                    FileEncryptionButton.IsEnabled = !string.IsNullOrWhiteSpace(VM.Password);
                }
            };
            this.InitializeComponent();
            this.MacroBlock.SetupPredefinedMacroBlock(MyMacroBlockType.Encrypt, Connector);
            this.Connector = Connector;
            this.Files = new List<string>(Files.Split('|'));

            this.Icon = (ImageSource)new Alvavex.UI.ImageColorSchemeConverter().Convert(null, null, "brewerui2:Logo", null);
            Theme.ThemeChanged += (sender, e) => { Dispatcher.Invoke(() => 
            {
                this.Icon = (ImageSource)new Alvavex.UI.ImageColorSchemeConverter().Convert(null, null, "brewerui2:Logo", null);
            }); };
            ProxyFrameworkElement.Builder(ref WindowTitleHandler, "Compression", UpdateTitle, true);

            if (!AllowSkipButton)
            {
                this.FileSkipDoc.Visibility = Visibility.Collapsed;
            }

            // Uses the same naming rule as the decrypt dialog but a different suffix key:
            // "scan.pdf" becomes "scan_" plus the suffix plus ".pdf", and several files give a
            // numbered generic name.
            if (this.Files.Count > 1)
            {
                this.MacroBlock.Text = "Filename_0001" + (string)PublicVoidProxyElements.Peek("0377")+ ".pdf";
            }
            else
            {
                this.MacroBlock.Text = Path.GetFileNameWithoutExtension(this.Files[0]) + "_" + (string)PublicVoidProxyElements.Peek("0377")+ ".pdf";
            }

            // When the website link setting is off, the logo loses its hand cursor and its click
            // handler, so clicking it does nothing.
            if (!Connector.getPropertyAsBool("UseWebsiteLink"))
            {
                Logo.Cursor = null;
                Logo.MouseUp -= VisitBrewerMouseUp;
            }
        }

        /// <summary>
        /// Proceed is recorded before the optional feedback overlay is awaited and before the
        /// window closes, so the caller sees a confirmed dialog once ShowDialog returns.
        /// </summary>
        private async void FileEncryptionEncryptClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Proceed = true;
            if (FeedbackUtils.FreewareFeedbackNeeded(Connector))
            {
                await ScreenOverlay.ShowScreen(this, new FreewareFeedback(new SettingsModel(Connector, "help_feedback")));
            }
            this.Close();
        }

        private void SkipClick(object sender, RoutedEventArgs e)
        {
            Skip = true;
            Close();
        }

        private void VisitBrewerMouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.product-home.example/");
        }

        public Func<string, string> TranslatorProxy { get => (string proxyFuncParam) => (string)PublicVoidProxyElements.Peek(proxyFuncParam); }
    }
}
