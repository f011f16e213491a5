/*
 * Binds the FatturaPA settings view model and opens web help pages. Each help action appends a
 * localized token to the solutions site address and starts the result.
 */
#pragma warning disable CS1591

namespace BrewerUI.EditorPages
{
    using BrewerUI.ProfileEditor;
    using System.Diagnostics;
    using System.Windows.Controls;

    public partial class PageFatturapa : UserControl, IProfilePage
    {
        /// <inheritdoc/>
        public string LocalizedTitle
        {
            get
            {
                return (this.DataContext as ProfileSettingsFatturapaViewModel).LocalizedTitle;
            }
        }

        public PageFatturapa(ProfileSettingsFatturapaViewModel VM)
        {
            DataContext = VM;
            InitializeComponent();
        }

        /// <summary>
        /// Skips null, empty or whitespace tokens, so a blank resource opens nothing. Any other
        /// token is appended to SolutionsWebsiteUrl and passed to Process.Start.
        /// </summary>
        private void LaunchWeb(string token)
        {
            if (!string.IsNullOrWhiteSpace(token))
            {
                Process.Start(BrewerUI.Properties.Resources.SolutionsWebsiteUrl + token);
            }
        }

        private void ProfileEInvoice_Click1(object sender, System.Windows.RoutedEventArgs e)
        {
            LaunchWeb(BrewerUI.Properties.Resources.EInvoiceWeb);
        }

        private void ProfileEInvoice_Click4(object sender, System.Windows.RoutedEventArgs e)
        {
            LaunchWeb(BrewerUI.Properties.Resources.eInvoiceFatturaPAMarkupWeb);
        }
    }
}
#pragma warning restore 1591
