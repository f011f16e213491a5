/*
 * Code-behind for the text-recognition settings page. It binds to the OCR view model and opens two
 * informational web pages from button clicks.
 */
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows;
using BrewerUI.TextRecognition;


namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Logical interaction for PageOCR.xaml
    /// </summary>
    public partial class PageOCR : UserControl, ProfileEditor.IProfilePage
    {
        private ProfileSettingsOCRViewModel VM;
        public PageOCR(ProfileSettingsOCRViewModel VM)
        {
            DataContext = VM;
            this.VM = VM;
            InitializeComponent();
            
        }

        private void LaunchWeb(string token)
        {
            // Blank or whitespace tokens open nothing. Otherwise the prefix plus the token goes to
            // Process.Start, which on .NET Framework opens it through the shell, normally in the
            // default browser.
            if (!string.IsNullOrWhiteSpace(token))
                Process.Start(Localization.Localization.AnonymousURLPrefix + token);
        }

        private void OCRDeepERWebsiteClick(object sender, RoutedEventArgs e)
        {
            LaunchWeb(Localization.Localization.DeepERWebsiteToken);
        }

        private void OCRDoxiviewWebsiteClick(object sender, RoutedEventArgs e)
        {
            LaunchWeb(Localization.Localization.DoXiviewWebsiteToken);
        }

        public string LocalizedTitle => VM.LocalizedTitle;

    }
}
