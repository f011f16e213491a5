/*
 * Binds the Factur-X settings view model and opens web help pages from two buttons. Each button
 * passes a localized token that is appended to the solutions site address. The validation checkbox
 * is hidden when Setup reports no HasProgramFiles.
 */
#pragma warning disable CS1591

namespace BrewerUI.EditorPages
{
    using BrewerUI.ProfileEditor;
    using BrewerUI.Utils;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;

    public partial class PageFacturx : UserControl, IProfilePage
    {
        /// <inheritdoc/>
        public string LocalizedTitle
        {
            get
            {
                return (this.DataContext as ProfileSettingsFacturxViewModel).LocalizedTitle;
            }
        }

        public PageFacturx(ProfileSettingsFacturxViewModel VM)
        {
            DataContext = VM;
            InitializeComponent();

            // Visibility.Hidden keeps the checkbox's space in the layout, so the controls below it
            // do not move.
            if(!Setup.HasProgramFiles)
                PerformKositValidationText.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Does nothing for a null, empty or whitespace token. Otherwise it starts the base address
        /// with the token appended, e.g. a token "x" opens SolutionsWebsiteUrl followed by "x".
        /// </summary>
        private void LaunchWeb(string token)
        {
            if (!string.IsNullOrWhiteSpace(token))
            {
                Process.Start(BrewerUI.Properties.Resources.SolutionsWebsiteUrl + token);
            }
        }

        private void ProfileEInvoice_Click1(object sender, RoutedEventArgs e)
        {
            LaunchWeb(BrewerUI.Properties.Resources.EInvoiceWeb);
        }

        private void ProfileEInvoiceHelpFacturX_Click(object sender, RoutedEventArgs e)
        {
            LaunchWeb(BrewerUI.Properties.Resources.eInvoiceFacturXMarkupWeb);
        }
    }
}

#pragma warning restore 1591
