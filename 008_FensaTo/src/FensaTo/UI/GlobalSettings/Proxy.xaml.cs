/*
 * Proxy page. The password lives only in the PasswordBox, which is loaded from Manager.Settings
 * after InitializeComponent creates it. On unload the password is written back together with the
 * view model when either one changed. The port box has text input and paste handlers that test
 * input against OnlyNumbers.
 */
using System.Windows;
using System.Windows.Controls;
using Alvavex.Wrappers;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace FensaTo.UI.GlobalSettings
{
    public partial class Proxy
    {
        private ProxyViewModel VM;
        /// <summary>
        /// Matches a string made only of ASCII digits, at least one; an empty string does not
        /// match.
        /// </summary>
        private Regex OnlyNumbers = new Regex("^[0-9]+$");
        private SettingsManager Manager = SettingsManager.Instance;
        
        public Proxy()
        {
            VM = new ProxyViewModel();
            // The password is compared on its own because Changed covers only the view model
            // fields.
            this.Unloaded += (a, b) => { if (VM.Changed() || Manager.Settings.ProxyPassword != TextBoxProxyPassword.Password) { VM.Save(); Manager.Settings.ProxyPassword = TextBoxProxyPassword.Password; } };
            InitializeComponent();
            this.DataContext = VM;
            TextBoxProxyPassword.Password = Manager.Settings.ProxyPassword;
        }

        private void TextBoxPortPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string string2Test = (string)e.DataObject.GetData(typeof(string));
                if (OnlyNumbers.IsMatch(string2Test))
                {
                    return;
                }
            }
            e.CancelCommand();
        }

        private void TextBoxPortPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !OnlyNumbers.IsMatch(e.Text);
        }
    }
}
