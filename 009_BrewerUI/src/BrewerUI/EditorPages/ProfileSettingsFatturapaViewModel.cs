/*
 * Presents the FatturaPA e-invoice option as a card bound to the shared SettingsModel. It is
 * active only when the Facturx flag is set and the invoice type is fatturapa; switching it on sets
 * that type and adapts the document name. It accepts every format, shows a license notice when the
 * license check does not return 1, and picks its description from the add-in markup setting.
 */
using System;
using System.Windows.Controls;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsFatturapaViewModel : ViewModelBase, ICard
    {
        private SettingsModel Model;
        public const string TitleKey = "ProfileEInvoiceLabelFatturapa";

        public ProfileSettingsFatturapaViewModel(SettingsModel Model)
        {
            this.Model = Model;
        }

        /// <summary>
        /// Unlike the other cards, this one passes a translation key as its description rather than
        /// text computed from the current settings.
        /// </summary>
        public Setting Setting => new Setting(
                 Localization.Translations.ProfileEInvoiceLabelFatturapa,
                 Localization.Translations.FatturapaDescription,
                 '\uE634', false, false
            );

        public Boolean IsActive
        {
            // The Facturx flag acts as a shared e-invoice switch; the invoice type selects
            // FatturaPA.
            get =>
                Model.GetProperty("Facturx").asBool() &&
                Model.GetProperty(BrewerUIConstants.INVOICE_TYPE).asEnum<InvoiceType>() == InvoiceType.fatturapa;

            set
            {
                // Only a switch to true from another invoice type writes anything, so repeated
                // activation leaves the document name alone.
                if (value == true && Model.GetProperty(BrewerUIConstants.INVOICE_TYPE).asEnum<InvoiceType>() != InvoiceType.fatturapa)
                {
                    Model.SetProperty(BrewerUIConstants.INVOICE_TYPE, InvoiceType.fatturapa);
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
        public Boolean Handles(Enum format)
        {
            return true;
        }

        public System.Windows.Visibility NoLicenseVisibility
        {
            get
            {
                License lic = Model.GetLicense();
                // The notice is visible for any license check result other than 1.
                return Model.CheckLicense(lic.User, lic.Key) != 1 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public Boolean AddinMarkup
        {
            get => (Boolean)Model.GetPropertyFullPath(BrewerUIConstants.ADDIN_MARKUP);
        }
        PageFatturapa _view;
        public UserControl View
        {
            get
            {
                if (_view == null)
                    _view = new PageFatturapa(this);
                return _view;
            }
        }

        public override string LocalizedTitle => Localization.Localization.Get(Localization.Translations.ProfileEInvoiceLabelFatturapa);//set as variable to omit Localizer mistakenly identifying translations

        /// <summary>
        /// With add-in markup this uses the same integrated text as Factur-X; otherwise it uses its
        /// own FatturaPA text.
        /// </summary>
        public override string LocalizedDescription => AddinMarkup
            ? Localization.Localization.Get(Localization.Translations.IntegratedFacturxDescription)
            : Localization.Localization.Get(Localization.Translations.NoIntegratedFatturapaDescription);

    }
}
