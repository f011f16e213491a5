/*
 * Asks for a file's password and accepts it only after the settings connector decrypts the file
 * with it as a test. The header names the file through a localized format string, and Password
 * stays empty unless a check succeeds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace BrewerUI
{
    /// <summary>
    /// Interaktionslogik für AskPassword.xaml
    /// </summary>
    public partial class AskPassword
    {
        SettingsConnector Connector { get; set; }
        string FileName { get; set; }
        public System.String Password = "";

        public AskPassword(SettingsConnector Connector, string FileName)
        {
            InitializeComponent();

            this.Connector = Connector;
            this.FileName = FileName;
            this.DataContext = this;

            PasswordBox.Focus();

            var fileName = System.IO.Path.GetFileName(FileName);
            AskPasswordHeader.Text = String.Format((string)Localization.PublicVoidProxyElements.Peek("AskPasswordHeader"), fileName);
        }

        private void OKClick(object sender, RoutedEventArgs e)
        {
            // Clear an earlier failure message before the new attempt.
            AskPasswordErrorText.Visibility = Visibility.Hidden;

            // Both properties must be set before execute runs the test decryption.
            Connector.setProperty("TestDecryptFile", FileName);
            Connector.setProperty("TestDecryptPassword", PasswordBox.SecuredPassword.Password);

            if (Connector.execute("testdecrypt"))
            {
                Password = PasswordBox.SecuredPassword.Password;
                Close();
                return;
            }
            // A failed check keeps the window open for another try.
            AskPasswordErrorText.Visibility = Visibility.Visible;
        }
    }
}
