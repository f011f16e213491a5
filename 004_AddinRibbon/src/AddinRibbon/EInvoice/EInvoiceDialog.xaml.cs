/*
 * WPF dialog that lets the user pick a payment type code and writes it into the settings reader.
 * The constructor stores the resource manager and settings, builds the XAML controls, fills texts,
 * images and the code list from resources, then preselects the stored code. The OK handler copies
 * the selected key back into the settings and closes; Cancel and close leave the settings
 * untouched.
 */
using AddinRibbon.BrewerSettings;
using AddinRibbon.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Interop;

namespace AddinRibbon.EInvoice
{
    /// <summary>
    /// Interaction logic for EInvoiceDialog.xaml
    /// </summary>
    public partial class EInvoiceDialog : Window
    {
        private ResourceManager Manager;
        private SettingsReader BrewerSettings;
        /// <summary>
        /// Code-to-caption table shown in the combo box; null until LoadResources runs, so lookups
        /// before it fail.
        /// </summary>
        private Dictionary<int, string> PaymentTypeCodes;

        public EInvoiceDialog(ResourceManager Manager, SettingsReader BrewerSettings)
        {
            this.Manager = Manager;
            this.BrewerSettings = BrewerSettings;

            // The order matters: named controls exist only after InitializeComponent, and
            // SetStatus enumerates PaymentTypeCodes, which LoadResources creates.
            InitializeComponent();
            LoadResources();
            SetStatus();
        }

        private void SetStatus()
        {
            // An unknown stored code still selects an entry; for example, a stored 99 selects code
            // 97.
            PaymentTypeCode.SelectedItem = GetDictionaryEntryByKey(BrewerSettings.PaymentTypeCode);
        }

        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            // Runs once the window handle exists, which the icon removal needs.
            IconHelper.RemoveIcon(this);
        }

        /// <summary>
        /// Loads text and images from embedded resources and sets them.
        /// </summary>
        public void LoadResources()
        {
            // The resource object is cast to Bitmap and converted to a WPF image source for the
            // Image control.
            LightBulb.Source = BitmapHelper.BitmapImageFactory((Bitmap)Manager.GetObject("LightBulb"));

            this.Title = Manager.GetString("eInvoiceTitelFormatting");
            Payment.Content = Manager.GetString("eInvoiceLabelPaymentMethod");
            HintTitle.Text = Manager.GetString("eInvoiceOptionsHeadline");
            HintBody.Text = Manager.GetString("eInvoiceOptionsText");

            ButtonOKContent.Text = Manager.GetString("eInvoiceBtnContinue");
            ButtonCancelContent.Text = Manager.GetString("eInvoiceBtnCancel");
            ButtonInfo.Text = Manager.GetString("eInvoiceBtnMoreInfo");

            // Keys are the payment codes themselves; captions come from resources named
            // "PaymentTypeCode." plus the code, so a new code needs both an entry here and a
            // matching resource string.
            PaymentTypeCodes = new Dictionary<int, string>()
            {
                { 10, Manager.GetString("PaymentTypeCode.10")  },
                { 20, Manager.GetString("PaymentTypeCode.20")  },
                { 30, Manager.GetString("PaymentTypeCode.30")  },
                { 31, Manager.GetString("PaymentTypeCode.31")  },
                { 42, Manager.GetString("PaymentTypeCode.42")  },
                { 48, Manager.GetString("PaymentTypeCode.48")  },
                { 49, Manager.GetString("PaymentTypeCode.49")  },
                { 57, Manager.GetString("PaymentTypeCode.57")  },
                { 58, Manager.GetString("PaymentTypeCode.58")  },
                { 59, Manager.GetString("PaymentTypeCode.59")  },
                { 97, Manager.GetString("PaymentTypeCode.97")  },
            };

            // Bound as key/value pairs, so SelectedItem is a KeyValuePair<int, string>, which both
            // SetStatus and the OK handler rely on.
            PaymentTypeCode.ItemsSource = PaymentTypeCodes;
        }

        /// <summary>
        /// Walks the table in insertion order, returning the first entry whose key matches;
        /// otherwise it keeps overwriting ReturnValue, so the last entry comes back, and an empty
        /// table yields (0, "").
        /// </summary>
        public KeyValuePair<int, string> GetDictionaryEntryByKey(int Key)
        {
            // return the given entry or the last one if no match was found.
            KeyValuePair<int, string> ReturnValue = new KeyValuePair<int, string>(0, "");
            foreach (KeyValuePair<int, string> entry in PaymentTypeCodes)
            {
                if (entry.Key == Key)
                {
                    return entry;
                }
                else
                {
                    ReturnValue = entry;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Stores the selected payment type and closes the dialog.
        /// </summary>
        private void ButtonOKClick(object sender, RoutedEventArgs e)
        {
            // The selected pair is unboxed and only its numeric key is stored; the caption is not
            // kept.
            BrewerSettings.PaymentTypeCode = ((KeyValuePair<int, string>)PaymentTypeCode.SelectedItem).Key;
            Close();
        }

        /// <summary>
        /// Opens a site containing the product manual.
        /// </summary>
        private void MoreInfoClick(object sender, RoutedEventArgs e)
        {
            // Hands the address to the shell, which opens it with the default browser.
            Process.Start("https://knowledgebase.example/index.php/en/e-invoice/");
        }
    }
}
