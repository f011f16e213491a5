/*
 * Shows the account page and keeps it in step with its own CustomerDataViewModel, which it creates
 * and sets as DataContext. The view model is saved when the control unloads, but only if its
 * snapshot hash has changed. The password is copied into and out of the PasswordBox by hand,
 * because PasswordBox.Password is not a bindable dependency property. The remaining-characters
 * label is rebuilt on every description edit and on every language change, so its wording follows
 * the current language. LoginChanged passes the view model's login comparison on to the settings
 * window.
 */
using FensaTo.UI.Localization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Interaction logic for CustomerData.xaml
    /// </summary>
    public partial class CustomerData : UserControl
    {
        private CustomerDataViewModel VM;
        private PropertyChangedEventHandler languageChangedHandler;
        public CustomerData()
        {
            VM = new CustomerDataViewModel();

            Unloaded += (a, b) =>
            {
                Localization.Manager.Instance.PropertyChanged -= languageChangedHandler;
                if (VM.Changed())
                {
                    VM.Save();
                }
            };

            InitializeComponent();

            DataContext = VM;

            // The named PasswordBox exists only after InitializeComponent, so the stored password
            // can only be copied into it here.
            this.PasswordField.Password = this.VM.Password;

            // The handler is attached while the page is shown; a language chosen meanwhile on
            // another page is applied when this one is shown again.
            Loaded += (a, b) =>
            {
                Localization.Manager.Instance.PropertyChanged -= languageChangedHandler;
                Localization.Manager.Instance.PropertyChanged += languageChangedHandler;
                languageChangedHandler(null, null);
            };

            languageChangedHandler = (a, b) => {
                // The handler ignores its arguments, so it can be called with nulls just to
                // rebuild the label text in the new language.
                UserDescriptionTextChanged(null, null);
            };

            // When the feature forces descriptions, the box is locked and shown as checked, and
            // the view model's Save then skips writing this flag.
            if (SettingsManager.Instance.Settings.Features.IsDescriptionMandatory)
            {
                this.MandatoryDescriptionCheck.IsEnabled = false;
                this.MandatoryDescriptionCheck.IsChecked = true;
            }
        }

        private void UserDescriptionTextChanged(object sender, TextChangedEventArgs e)
        {
            this.TextBoxDescription.Text = this.VM.Description;
            int remaining = this.TextBoxDescription.MaxLength - this.TextBoxDescription.Text.Length;
            // The plural suffix picks the resource key; for example, MaxLength 100 with 99
            // characters gives remaining 1 and key "LOCKC_1", while any other count uses
            // "LOCKCs_1".
            string pluralSuffix = remaining == 1 ? "" : "s";
            this.TextBoxDescriptionRemainingChars.Content = remaining.ToString() + " " + FensaTo.UI.Localization.Manager.Instance.GetLocalizedString("LOCKC" + pluralSuffix + "_1");
        }

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            this.VM.Password = this.PasswordField.Password;
        }

        public bool LoginChanged
        {
            get { return this.VM.LoginChanged(); }
        }
    }
}
