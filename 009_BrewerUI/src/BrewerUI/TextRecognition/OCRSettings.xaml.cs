/*
 * Sets up a text recognition options panel. The constructor hides hint boxes and applies highlight
 * border styles according to its flags. The hyperlink handlers open product pages under one fixed
 * web address. All three click handlers pass a short path token to LaunchWeb, which hands the full
 * address to the shell.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using Alvavex.UI.Neo;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;

namespace BrewerUI.TextRecognition
{
    /* Interaction logic for OCRSettings.xaml*/
    public partial class OCRSettings : System.Windows.Controls.UserControl
    {
        public OCRSettings(bool OCRDeepERVisibility, bool doxiviewVisibility, bool hideCheckboxBorders = false)
        {
            InitializeComponent();

            // When the first flag is false, the hint box for that case is collapsed and the
            // alternative hint box shows only if the second flag is true. When the first flag is
            // true, both hint boxes keep the visibility set in the XAML.
            if (!OCRDeepERVisibility)
            {
                ProfileOCRHintboxDeepERVisible.Visibility = Visibility.Collapsed;
                ProfileOCRHintboxDeepERHidden.Visibility = doxiviewVisibility ? Visibility.Visible : Visibility.Collapsed;
            }

            // Both checkbox borders get the HighlightBorders style unless the caller asks to hide
            // them; FindResource throws if that key cannot be resolved.
            if (!hideCheckboxBorders) {
                ProfileOCRLaunchDoXiviewToCorrectBorder.Style = FindResource(@"HighlightBorders") as Style;
                ProfileOCROnlyOnImagePagesBorder.Style = FindResource(@"HighlightBorders") as Style;
            }
        }

        private void LaunchWeb(string token)
        {
            /* launch webpage (token: name of DeepER, Doxiview or Brewer) */
            if (!string.IsNullOrWhiteSpace(token))
            {
                // Process.Start with a web address lets the shell open it in the default browser;
                // a blank token opens nothing.
                Process.Start(@"https://www.vendor.example/" + token);
            }
        }

        private void OCRDeepERWebsiteClick(object sender, RoutedEventArgs e)
        {
            LaunchWeb(@"deeper");
        }

        private void OCRDoxiviewWebsiteClick(object sender, RoutedEventArgs e)
        {
            LaunchWeb(@"doxiview");
        }

        private void VisitBrewerMouseUp(object sender, MouseButtonEventArgs e)
        {
            LaunchWeb(@"brewer");
        }
    }
}
