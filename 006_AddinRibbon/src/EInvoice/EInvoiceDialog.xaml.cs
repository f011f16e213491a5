/*
 * Shows a WPF dialog that lets the user pick a payment type code and writes the choice back to the
 * shared SettingsReader. The constructor stores the resource manager and settings and builds the
 * XAML tree. LoadResources then fills the texts and the image and binds a code-to-label dictionary
 * to the combo box. Only after that does InitializeValues preselect the stored code, because that
 * lookup reads the dictionary. The accept handler stores the selected key in the settings and
 * closes the window.
 */
using AddinRibbon.BrewerSettings;
using AddinRibbon.Interfaces;
using AddinRibbon.Native;
using AddinRibbon.Utils;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AddinRibbon.EInvoice
{
    /// <summary>
    /// Interaction logic for EInvoiceDialog.xaml
    /// </summary>
    public partial class EInvoiceDialog : Window
    {
        private System.Resources.ResourceManager _resources;
        private SettingsReader _brewerSettings;

        /// <summary>
        /// Maps each numeric payment code to its localized label. It is built in LoadResources and
        /// used as the combo box ItemsSource, so every combo item is a KeyValuePair&lt;int,
        /// string&gt;.
        /// </summary>
        private Dictionary<int, string> _paymentTypeCodes;

        public EInvoiceDialog(ResourceManager Manager, SettingsReader BrewerSettings)
        {
            _resources = Manager;
            _brewerSettings = BrewerSettings;
            InitializeComponent();
            this.LoadResources();
            this.InitializeValues();
        }

        private void InitializeValues()
        {
            // A stored code that is not in the dictionary still selects something, because
            // GetDictionaryEntryByKey falls back to the last entry it enumerated; for example, a
            // stored 99 selects the entry for 97.
            PaymentTypeComboBox.SelectedItem = this.GetDictionaryEntryByKey(_brewerSettings.PaymentTypeCode);
        }

        private void Window_SourceInitialized(object sender, System.EventArgs e)
        {
            // SourceInitialized fires once the native window handle exists, which is the point at
            // which the window is handed to IconHelper.RemoveIcon.
            IconHelper.RemoveIcon(this);
        }

        public void LoadResources()
        {
            // The resource is cast to a GDI+ Bitmap and converted by BitmapConverter into an image
            // source that WPF can display.
            System.Drawing.Bitmap icon = (System.Drawing.Bitmap)_resources.GetObject("Icon_Paymenttype");

            LogoImage.Source = BitmapConverter.ToBitmapImage(icon);

            this.Title = _resources.GetString("paymentTypeWindow_title");
            CaptionLabel.Content = _resources.GetString("paymentTypeWindow_subtitle");

            DescriptionText.Text = _resources.GetString("paymentTypeWindow_introduction_xrechng23");
            HintText.Text = _resources.GetString("paymentTypeWindow_note_recommendation");

            InfoText.Text = _resources.GetString("paymentTypeWindow_cancelButton");
            ErrorText.Text = _resources.GetString("paymentTypeWindow_acceptButton");
            NoteText.Text = _resources.GetString("paymentTypeWindow_deleteButton");

            // A new dictionary is created on each call, so calling LoadResources again replaces
            // both the field and the combo box items.
            _paymentTypeCodes = new Dictionary<int, string>
            {
                { 10, _resources.GetString("paymentTypeWindow_code10") },
                { 20, _resources.GetString("paymentTypeWindow_code20") },
                { 30, _resources.GetString("paymentTypeWindow_code30") },
                { 31, _resources.GetString("paymentTypeWindow_code31") },
                { 42, _resources.GetString("paymentTypeWindow_code42") },
                { 48, _resources.GetString("paymentTypeWindow_code48") },
                { 49, _resources.GetString("paymentTypeWindow_code49") },
                { 57, _resources.GetString("paymentTypeWindow_code57") },
                { 58, _resources.GetString("paymentTypeWindow_code58") },
                { 59, _resources.GetString("paymentTypeWindow_code59") },
                { 97, _resources.GetString("paymentTypeWindow_code97") },
            };
            PaymentTypeComboBox.ItemsSource = _paymentTypeCodes;
        }

        /// <summary>
        /// Walks the dictionary, returning the first entry whose key matches and otherwise
        /// remembering each entry it passes. A missing key therefore yields the last enumerated
        /// entry.
        /// </summary>
        public KeyValuePair<int, string> GetDictionaryEntryByKey(int Key)
        {
            KeyValuePair<int, string> lastEntry = new KeyValuePair<int, string>(0, "");
            foreach (KeyValuePair<int, string> entry in _paymentTypeCodes)
            {
                if (entry.Key == Key)
                {
                    return entry;
                }
                else
                {
                    lastEntry = entry;
                }
            }
            // When the dictionary is empty, the loop never runs and the result is the pair (0,
            // ""), which is not one of the combo box items.
            return lastEntry;
        }

        private void acceptButton_Action(object sender, RoutedEventArgs e)
        {
            // The selected combo item is unboxed to a KeyValuePair so that only its numeric code
            // is saved to the settings.
            _brewerSettings.PaymentTypeCode = ((KeyValuePair<int, string>)PaymentTypeComboBox.SelectedItem).Key;
            this.Close();
        }

        private void InfoCodeLists_MouseUp(object sender, RoutedEventArgs e)
        {
            // Hands the code-list documentation web address to Process.Start, which opens it with
            // the system's default handler.
            System.Diagnostics.Process.Start("https://cefact.uncefact.org/rest/codes/government/UNCL4461_UNTDID_4461/2017A/uri?documentationUri=urn%3Aun%3Aunece%3Auncefact%3Adocumentation%3Apackage%3AD16A%3A%3AD16A%3A%3AD16A%3A%3AD16A%3A%3AD16A%3A%3AD16A%3B");
        }
    }
}
