/*
 * Lists e-invoice validation errors through a view model built from the error and color texts,
 * with an OK button that closes the dialog with true and a help button.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;

namespace BrewerUI
{
    /// <summary>
    /// Interaktionslogik für ZUGFeRDErrors.xaml
    /// </summary>
    public partial class ZUGFeRDErrors
    {
        string documentation_;

        public ZUGFeRDErrors(string errors, string colors, string documentation)
        {
            InitializeComponent();
            documentation_ = documentation;
            DataContext = new ZUGFeRDErrorsViewModel(errors, colors);
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        void LaunchWeb(string token)
        {
            // A whitespace-only token opens nothing.
            if (!string.IsNullOrWhiteSpace(token)) Process.Start("https://updates.example/pdfbrewer/redirect.php?page=" + token);
        }
        
        private void buttonShowHelp_Click(object sender, RoutedEventArgs e)
        {
            // With no documentation token the local help file opens at its contents; otherwise the
            // token is appended as the page parameter of a web address.
            if (string.IsNullOrEmpty(documentation_))
            {
                Help.ShowHelp(null, Properties.Resources.HelpFile, HelpNavigator.TableOfContents);
            }
            else
            {
                LaunchWeb(documentation_);
            }
        }
    }
}
