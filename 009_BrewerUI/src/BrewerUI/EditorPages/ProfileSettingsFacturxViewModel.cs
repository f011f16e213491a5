/*
 * Presents the Factur-X e-invoice settings as a card bound to the shared SettingsModel. The card
 * counts as active only when the Facturx flag is set and the invoice type is facturx. Switching it
 * on sets that type and then adapts the document name. The conformance level and the payment type
 * code are each exposed twice: as a display string for the card summary and as an integer index
 * for selection controls, cast to and from the enums. Handles accepts every format. License
 * visibility comes from the model's license check, and the description depends on the add-in
 * markup setting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsFacturxViewModel : ViewModelBase, ICard
    {
        private SettingsModel Model;
        public const string TitleKey = "ProfileEInvoiceLabelFacturX";

        public ProfileSettingsFacturxViewModel(SettingsModel Model)
        {
            this.Model = Model;
        }

        /// <summary>
        /// The summary combines the capitalised conformance level and the payment type description,
        /// for example "Comfort" plus a space plus the description text.
        /// </summary>
        public Setting Setting => new Setting(
                Translations.ProfileEInvoiceLabelFacturX,
                 FacturXConformanceLevelString + " " + FacturXPaymentTypeCodeString,
                 '\uE634', false, true
            );

        /// <summary>
        /// Both conditions must hold; the invoice type alone does not make the card active.
        /// </summary>
        public Boolean IsActive
        {
            get =>
                Model.GetProperty("Facturx").asBool() &&
                Model.GetProperty(BrewerUIConstants.INVOICE_TYPE).asEnum<InvoiceType>() == InvoiceType.facturx;

            set
            {
                // Writes only when switching on from another invoice type, so re-selecting
                // Factur-X does not rename the document again; false leaves the settings
                // unchanged.
                if (value == true && Model.GetProperty(BrewerUIConstants.INVOICE_TYPE).asEnum<InvoiceType>() != InvoiceType.facturx)
                {
                    Model.SetProperty(BrewerUIConstants.INVOICE_TYPE, InvoiceType.facturx);
                    Utils.DocumentUtils.AdaptDocumentName(Model);
                }
            }
        }

        public String CurrentUnhandledFormat
        {
            get
            {
                return "";
            }
        }

        public Boolean IsEnabled { get; set; } = true;
        /// <summary>
        /// Every format is accepted, so IsEnabled stays true and CurrentUnhandledFormat stays
        /// empty.
        /// </summary>
        public Boolean Handles(Enum format)
        {
            return true;
        }

        public System.Windows.Visibility NoLicenseVisibility
        {
            get
            {
                License lic = Model.GetLicense();
                // The notice is shown whenever the license check returns anything other than 1.
                return Model.CheckLicense(lic.User, lic.Key) != 1 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }
        public Boolean KositValidation
        {
            get
            {
                return Model.GetProperty(BrewerUIConstants.KOSIT).asBool();
            }
            set
            {
                Model.SetProperty(BrewerUIConstants.KOSIT, value);
            }
        }
        public Boolean AddinMarkup
        {
            // Read through the full settings path rather than the profile-relative accessor.
            get => (Boolean)Model.GetPropertyFullPath(BrewerUIConstants.ADDIN_MARKUP);
        }

        public String FacturXConformanceLevelString
        {
            get => Model.GetProperty(BrewerUIConstants.FACTURX_CONFORMANCE_LEVEL).asEnum<ConformanceLevel>().ToString().FirstCharToUpper();
        }
        public Int32 FacturXConformanceLevel
        {
            get => (Int32)Model.GetProperty(BrewerUIConstants.FACTURX_CONFORMANCE_LEVEL).asEnum<ConformanceLevel>();

            set
            {
                // Indexes 0, 1 and 2 map to Basic, Comfort and Extended; any other value falls
                // through the default label to Basic, so 5 stores Basic.
                switch (value)
                {
                    default:
                    case 0:
                        Model.SetProperty(BrewerUIConstants.FACTURX_CONFORMANCE_LEVEL, ConformanceLevel.Basic);
                        break;
                    case 1:
                        Model.SetProperty(BrewerUIConstants.FACTURX_CONFORMANCE_LEVEL, ConformanceLevel.Comfort);

                        break;
                    case 2:
                        Model.SetProperty(BrewerUIConstants.FACTURX_CONFORMANCE_LEVEL, ConformanceLevel.Extended);
                        break;
                }
            }
        }
        public IEnumerable<String> PaymentTypeCodes
        {
            get => EnumUtils.GetEnumerableOf<PaymentTypeCodes>();
        }

        public String FacturXPaymentTypeCodeString
        {
            get => EnumUtils.GetEnumDescription(Model.GetProperty(BrewerUIConstants.FACTURX_PAYMENT_TYPE_CODE).asEnum<PaymentTypeCodes>());
        }

        public Int32 FacturXPaymentTypeCodeIndex
        {
            get => (Int32)Model.GetProperty(BrewerUIConstants.FACTURX_PAYMENT_TYPE_CODE).asEnum<PaymentTypeCodes>();

            set
            {
                // The selected index is used directly as the enum's numeric value.
                Model.SetProperty(BrewerUIConstants.FACTURX_PAYMENT_TYPE_CODE, (PaymentTypeCodes)value);
            }
        }

        public string PaymentMethod => Localization.Localization.Get(Translations.paymentTypeTitle);

        PageFacturx _view;
        /// <summary>
        /// The page is created on first access and reused afterwards.
        /// </summary>
        public UserControl View
        {
            get
            {
                if (_view == null)
                    _view = new PageFacturx(this);
                return _view;
            }
        }
        public IEnumerable<string> GetConformanceLevelItems
        {
            get => EnumUtils.GetEnumerableOf<ConformanceLevel>();
        }

        public override string LocalizedTitle => Localization.Localization.Get(Translations.ProfileEInvoiceLabelFacturX);

        //set as variable to omit Localizer mistakenly identifying translations
        public override string LocalizedDescription => AddinMarkup
                ? Localization.Localization.Get(Translations.IntegratedFacturxDescription)
                : Localization.Localization.Get(Translations.NoIntegratedFacturxDescription);
    }
}
