/*
 * View model for the XRechnung e-invoice card in the profile editor; it reads and writes invoice
 * settings in a shared SettingsModel. Its Setting line summarizes version and payment type.
 * IsActive switches the invoice format to XRechnung. The card's page view is created on first
 * request and then reused.
 */
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsXRechnungViewModel : ViewModelBase, ICard
    {
        private SettingsModel Model;

        public const string TitleKey = "ProfileEInvoiceLabelXrechnung";

        public bool IsEnabled { get; set; } = true;

        public ProfileSettingsXRechnungViewModel(SettingsModel Model)
        {
            this.Model = Model;
        }

        /// <summary>
        /// Summary entry for the card: version text, the localized list separator, then the payment
        /// type description.
        /// </summary>
        public Setting Setting
        {
            get
            {
                return new Setting(
                    "ProfileEInvoiceLabelXrechnung",
                    XRechnungVersionString + LocalizationManager.Instance.GetLocalizedString("LabelListSeparator") + XRechnungPaymentTypeCodeString,
                    '\xE634'
                    );
            }
        }

        /// <summary>
        /// Active only when add-in markup is enabled and the invoice format is XRechnung.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return Model.GetProperty(ProfileSettings.ADDIN_MARKUP_ENABLED).asBool()
                    && Model.GetProperty(ProfileSettings.FORMAT_INVOICE).asEnum<InvoiceType>() == InvoiceType.xrechnung;
            }

            set
            {
                // Only a true value that changes the format does anything: it selects XRechnung,
                // resets the version setting to 6 (shown as "2.0.1") and adapts the document name.
                // Setting false, or true while already XRechnung, keeps the stored version.
                if (value && Model.GetProperty(ProfileSettings.FORMAT_INVOICE).asEnum<InvoiceType>() != InvoiceType.xrechnung)
                {
                    Model.SetProperty(ProfileSettings.FORMAT_INVOICE, InvoiceType.xrechnung);
                    Model.SetProperty(ProfileSettings.XRECHNUNG_VERSION, 6);
                    Utils.DocumentUtils.AdaptDocumentName(Model);
                }
            }
        }
        public string CurrentUnhandledFormat
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Accepts every format, and CurrentUnhandledFormat is always empty, so this card never
        /// reports an unhandled format.
        /// </summary>
        public bool Handles(System.Enum format)
        {
            return true;
        }

        /// <summary>
        /// Re-checks the license on each read. Only status 1 hides the no-license notice; any other
        /// status shows it.
        /// </summary>
        public Visibility NoLicenseVisibility
        {
            get
            {
                License LicenseData = Model.GetLicense();
                int Status = Model.CheckLicense(LicenseData.User, LicenseData.Key);
                return (Status == 1) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string XRechnungVersionString
        {
            get
            {
                // Maps the stored version number to a label: 3, 4, 5 and 6 have their own texts (4
                // is "2.0.0", 6 is "2.0.1"). Every other value falls back to the localized
                // Version10 label.
                string Version = LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileEInvoiceSelectXrechnungVersion10);

                switch (Model.GetProperty(ProfileSettings.XRECHNUNG_VERSION).asInt())
                {
                    case 3:
                        Version = LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileEInvoiceSelectXrechnungVersion105);
                        break;
                    case 4:
                        Version = "2.0.0";
                        break;
                    case 5:
                        Version = LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileEInvoiceSelectXrechnungVersion20);
                        break;
                    case 6:
                        Version = "2.0.1";
                        break;
                }
                return Version;
            }
        }

        public string XRechnungPaymentTypeCodeString
        {
            get
            {
                return Model.GetProperty(ProfileSettings.XRECHNUNG_PAYMENTTYPECODE).asEnum<PaymentTypeCodes>().GetEnumDescription();
            }
        }

        public IEnumerable<string> PaymentTypeCodes
        {
            get
            {
                return EnumUtils.GetEnumerableOf<PaymentTypeCodes>();
            }
        }


        /// <summary>
        /// The combo's selected index is the enum's numeric value in both directions, so the order
        /// of PaymentTypeCodes has to match the enum's values.
        /// </summary>
        public int XRechnungPaymentTypeCodeIndex
        {
            get
            {
                return (int)(Model.GetProperty(ProfileSettings.XRECHNUNG_PAYMENTTYPECODE).asEnum<PaymentTypeCodes>());
            }

            set
            {
                Model.SetProperty(ProfileSettings.XRECHNUNG_PAYMENTTYPECODE, (PaymentTypeCodes)value);
            }
        }

        public string PaymentMethod
        {
            get
            {
                return LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileXRechnungPaymentMethod);
            }
        }

        /// <summary>
        /// Uses the same ZUGFERD_VALIDATION_ACTIVE setting as the Zugferd card, so toggling it on
        /// one card changes the other.
        /// </summary>
        public bool KositValidation
        {
            get
            {
                return Model.GetProperty(ProfileSettings.ZUGFERD_VALIDATION_ACTIVE).asBool();
            }

            set
            {
                Model.SetProperty(ProfileSettings.ZUGFERD_VALIDATION_ACTIVE, value);
            }
        }

        /// <summary>
        /// Reads the raw value through GetPropertyFullPath and casts it to bool, unlike IsActive,
        /// which uses asBool.
        /// </summary>
        public bool AddinMarkup
        {
            get
            {
                return (bool)Model.GetPropertyFullPath(ProfileSettings.ADDIN_MARKUP_ENABLED);
            }
        }

        /// <summary>
        /// Created on the first read of View and cached, so the page is built once per view model.
        /// </summary>
        private PageXRechnung InternalView;

        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    InternalView = new PageXRechnung(this);
                }
                return InternalView;
            }
        }

        public override string LocalizedTitle
        {
            get
            {
                return LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileEInvoiceLabelXrechnung);
            }
        }

        /// <summary>
        /// The description text depends on whether add-in markup is enabled.
        /// </summary>
        public override string LocalizedDescription
        {
            get
            {
                return AddinMarkup ?
                    LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileXrechnungDescription) :
                    LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileXrechnungDescriptionNoAddin)
                    ;
            }
        }

    }
}
