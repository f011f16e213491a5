/*
 * Code-behind for an e-invoice settings panel whose DataContext is a ProfileEInvoiceViewModel
 * built from the shared SettingsModel. Four mouse handlers open a help page chosen by a token.
 * Ticking ProfileEInvoiceExtract runs DependencyHandler with the ZUGFeRD rule. Accepting stores
 * the proposed PdfVersion in the model, and cancelling unticks the box and refreshes every
 * view-model binding.
 */
using System.Diagnostics;
using System.Windows.Controls;
using BrewerUI.Utils;
using MahApps.Metro.Controls;
using Microsoft.Win32;

namespace BrewerUI
{
    /// <summary>
    /// Interaction logic for ProfileEInvoice.xaml
    /// </summary>
    public partial class ProfileEInvoice : UserControl
    {
        SettingsModel model_;
        ProfileEInvoiceViewModel VM;
 
        public ProfileEInvoice(SettingsModel model)
        {
            model_ = model;
            // The view model is created and set as DataContext before InitializeComponent, so XAML
            // bindings find it when the elements are built.
            VM = new ProfileEInvoiceViewModel(model);  

            DataContext = VM;
            InitializeComponent();
        }

        private void LaunchWeb(string token)
        {
            // An empty or whitespace token opens nothing.
            if (string.IsNullOrWhiteSpace(token))
            {
                return;
            }

            Process.Start("https://updates.example/pdfbrewer/redirect.php?page=" + token);
        }

        private void ProfileEInvoice_MouseDown1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LaunchWeb("einvoiceeamples");
        }

        private void ProfileEInvoice_MouseDown2(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LaunchWeb("docu:zugferd1");
        }

        private void ProfileEInvoice_MouseDown3(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LaunchWeb("docu:zugferd2");
        }

        private void ProfileEInvoice_MouseDown4(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LaunchWeb("docu:fatturapa");
        }

        private void ExploreXMLClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog {
                CheckFileExists = true,
                CheckPathExists = true,
                DereferenceLinks = true,
                Multiselect = false,
                Filter = "XML (*.xml)|*.xml"
            };

            dlg.ShowDialog();
        }
        
        private void EnableEInvoiceChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ProfileEInvoiceExtract.IsChecked == true)
            {
                // GetWindow can give null, or the cast can give null when the host is not a
                // MetroWindow. HandleDependency only throws for a null window when it has to show
                // a dialog.
                DependencyHandler.HandleDependency(System.Windows.Window.GetWindow(this) as MetroWindow, model_, (PdfVersion BestVersion) => {
                    model_.SetProperty("PdfVersion", BestVersion);
                }, () => {
                    // The cancel callback may run after disablers have changed model values, so
                    // every property is re-notified to bring the panel back in line with the
                    // model.
                    ProfileEInvoiceExtract.IsChecked = false;
                    VM.NotifyAllPropertiesHaveChanged();
                }, DependencyHandler.ZUGFeRD);
            }
        }
    }
}
