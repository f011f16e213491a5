/*
 * Sets up the address detection page. It creates the view model, saves it on unload when changed
 * and binds it as the data context. For the Spain feature provider it also shows a warning,
 * relabels the automatic positioning checkbox and hides three options.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Alvavex.Wrappers;
using FensaTo.UI.Localization;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Lógica de interacción para AddressDetection.xaml
    /// </summary>
    public partial class AddressDetection
    {
        private AddressDetectionViewModel VM;
        private SettingsManager Manager = SettingsManager.Instance;
        public AddressDetection()
        {
            VM = new AddressDetectionViewModel();
            this.Unloaded += (a, b) => { if (VM.Changed()) VM.Save(); };
            InitializeComponent();
            this.DataContext = VM;

            if (Manager.Settings.Features.Provider == FeaturesProvider.Spain)
            {
                WarningServerES.Visibility = Visibility.Visible;
                AutoPositionAddresses.SetBinding(CheckBox.ContentProperty, new Binding { Path = new PropertyPath("CurrentString"), Source = FensaTo.UI.Localization.Manager.Instance, Mode = BindingMode.OneWay, Converter = new Converter(), ConverterParameter = Text.LOCAL_RECIPIENT_POSITIONING_TEXT });

                // DataContext is already set, so unchecking these two-way bound boxes also writes
                // false into the view model, and the unload handler saves that if it differs from
                // the loaded values.
                AutoDetectLeftMargin.IsChecked = false;
                AutoDetectLeftMargin.Visibility = Visibility.Collapsed;
                UseOriginalFontFamily.IsChecked = false;
                UseOriginalFontFamily.Visibility = Visibility.Collapsed;
                UseAIAddressDetection.IsChecked = false;
                UseAIAddressDetection.Visibility = Visibility.Collapsed;
            }
        }

        private void TextBoxCheckmaskTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Automatic positioning can be toggled only while the mask box holds text.
            AutoPositionAddresses.IsEnabled = TextBoxCheckmask.Text.Length > 0;
        }
    }
}
