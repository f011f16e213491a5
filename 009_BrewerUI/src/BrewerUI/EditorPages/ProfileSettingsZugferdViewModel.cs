/*
 * View model for the Zugferd e-invoice card, backed by a shared SettingsModel. The invoice format
 * setting decides which version is active. It also decides which conformance level setting the
 * level text reads and writes, so the version and level properties depend on each other. Version
 * changes raise both ZUGFERD1_SELECTED and ZUGFERD2_SELECTED so both version flags re-read. The
 * summary line, license notice and lazily built page follow the same pattern as the XRechnung
 * card.
 */
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsZugferdViewModel : ViewModelBase, ICard
    {
        private SettingsModel Model;
        public const string TitleKey = "ProfileEInvoiceLabelZugferd";
        public bool IsEnabled { get; set; } = true;

        public ProfileSettingsZugferdViewModel(SettingsModel Model)
        {
            this.Model = Model;
        }

        public Setting Setting
        {
            get
            {
                return new Setting(
                    "ProfileEInvoiceLabelZugferd",
                    DescriptionString,
                    '\xE634'
                    );
            }
        }

        /// <summary>
        /// Zugferd 1 summary: version label and level. Any other format, not only Zugferd 2, gets
        /// the version 2 label, level and payment type, joined by the list separator.
        /// </summary>
        private string DescriptionString
        {
            get
            {
                return (Zugferd1Active ?
                            LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileEInvoiceLabelZugferd1) + LocalizationManager.Instance.GetLocalizedString(LANG_KEY.LabelListSeparator) + ZugferdConformanceLevelString :
                            LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileEInvoiceLabelZugferd2) + LocalizationManager.Instance.GetLocalizedString(LANG_KEY.LabelListSeparator) + ZugferdConformanceLevelString + LocalizationManager.Instance.GetLocalizedString(LANG_KEY.LabelListSeparator) + Zugferd2PaymentTypeCodeString
                            );
            }
        }

        /// <summary>
        /// True for either Zugferd version.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return (Zugferd1Active || Zugferd2Active);
            }

            set
            {
                // True from a non-Zugferd format selects Zugferd 2 and adapts the document name.
                // If either version is already set nothing changes, and false is ignored.
                if (value)
                {
                    InvoiceType CurrentFormat = Model.GetProperty(ProfileSettings.FORMAT_INVOICE).asEnum<InvoiceType>();
                    if ((CurrentFormat != InvoiceType.zugferd1) && (CurrentFormat != InvoiceType.zugferd2))
                    {
                        Model.SetProperty(ProfileSettings.FORMAT_INVOICE, InvoiceType.zugferd2);
                        Utils.DocumentUtils.AdaptDocumentName(Model);
                        // Both selection keys are raised so listeners of either version flag
                        // re-read it.
                        OnPropertyChanged(ProfileSettings.ZUGFERD1_SELECTED);
                        OnPropertyChanged(ProfileSettings.ZUGFERD2_SELECTED);
                    }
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

        public bool Handles(System.Enum format)
        {
            return true;
        }

        public Visibility NoLicenseVisibility
        {
            get
            {
                License LicenseData = Model.GetLicense();
                int Status = Model.CheckLicense(LicenseData.User, LicenseData.Key);
                return (Status == 1) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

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
        /// Radio-style: false is ignored and true stores the format. Unlike IsActive, this does not
        /// adapt the document name.
        /// </summary>
        public bool Zugferd1Active
        {
            get
            {
                return Model.GetProperty(ProfileSettings.FORMAT_INVOICE).asEnum<InvoiceType>() == InvoiceType.zugferd1;
            }

            set
            {
                if (value)
                {
                    Model.SetProperty(ProfileSettings.FORMAT_INVOICE, InvoiceType.zugferd1);
                    OnPropertyChanged(ProfileSettings.ZUGFERD1_SELECTED);
                    OnPropertyChanged(ProfileSettings.ZUGFERD2_SELECTED);
                }
            }
        }

        public bool Zugferd2Active
        {
            get
            {
                return Model.GetProperty(ProfileSettings.FORMAT_INVOICE).asEnum<InvoiceType>() == InvoiceType.zugferd2;
            }

            set
            {
                if (value)
                {
                    Model.SetProperty(ProfileSettings.FORMAT_INVOICE, InvoiceType.zugferd2);
                    OnPropertyChanged(ProfileSettings.ZUGFERD1_SELECTED);
                    OnPropertyChanged(ProfileSettings.ZUGFERD2_SELECTED);
                }
            }
        }

        /// <summary>
        /// Shows the level of the active version, using Zugferd 2's setting for every format other
        /// than Zugferd 1; the enum name gets its first letter upper-cased.
        /// </summary>
        public string ZugferdConformanceLevelString
        {
            get
            {
                string BaseString = "";
                if (Zugferd1Active)
                {
                    BaseString = Model.GetProperty(ProfileSettings.ZUGFERD1_CONFORMANCE_LEVEL).asEnum<ConformanceLevel>().ToString();
                }
                else
                {
                    BaseString = Model.GetProperty(ProfileSettings.ZUGFERD2_CONFORMANCE_LEVEL).asEnum<ConformanceLevel>().ToString();
                }
                return StringExtensions.FirstCharToUpper(BaseString);
            }

            set
            {
                // The combo lists the levels in ConformanceLevel order, so the chosen item's
                // position is the level; it goes to the active version's setting. A text that is
                // not listed (the combo clears its choice when the stored name is not among the
                // localized items) keeps the stored level.
                int Level = new List<string>(GetConformanceLevelItems).IndexOf(value);
                if (Level < 0)
                {
                    return;
                }
                if (Zugferd1Active)
                {
                    Zugferd1ConformanceLevel = Level;
                }
                else
                {
                    Zugferd2ConformanceLevel = Level;
                }
            }
        }

        /// <summary>
        /// The int is the ConformanceLevel's numeric value.
        /// </summary>
        public int Zugferd1ConformanceLevel
        {
            get
            {
                return ((int)Model.GetProperty(ProfileSettings.ZUGFERD1_CONFORMANCE_LEVEL).asEnum<ConformanceLevel>());
            }

            set
            {
                // Value 1 stores Comfort and any other value stores Basic, so this setter only
                // writes these two levels.
                Model.SetProperty(ProfileSettings.ZUGFERD1_CONFORMANCE_LEVEL, value == 1 ? ConformanceLevel.Comfort : ConformanceLevel.Basic);
            }
        }

        public int Zugferd2ConformanceLevel
        {
            get
            {
                return ((int)Model.GetProperty(ProfileSettings.ZUGFERD2_CONFORMANCE_LEVEL).asEnum<ConformanceLevel>());
            }

            set
            {
                // Zugferd 2 keeps Comfort and Extended; any other value, including one outside the
                // enum, is stored as Basic.
                switch ((ConformanceLevel)value)
                {
                    case ConformanceLevel.Comfort:
                        {
                            Model.SetProperty(ProfileSettings.ZUGFERD2_CONFORMANCE_LEVEL, ConformanceLevel.Comfort);
                            break;
                        }
                    case ConformanceLevel.Extended:
                        {
                            Model.SetProperty(ProfileSettings.ZUGFERD2_CONFORMANCE_LEVEL, ConformanceLevel.Extended);
                            break;
                        }
                    default:
                        {
                            Model.SetProperty(ProfileSettings.ZUGFERD2_CONFORMANCE_LEVEL, ConformanceLevel.Basic);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Payment type names for the combo. The index property below casts the selected position
        /// straight to PaymentTypeCodes, so list order has to match the enum's values.
        /// </summary>
        public IEnumerable<string> Zugferd2PaymentTypeCode
        {
            get
            {
                return EnumUtils.GetEnumerableOf<PaymentTypeCodes>();
            }
        }

        public string Zugferd2PaymentTypeCodeString
        {
            get
            {
                return Model.GetProperty(ProfileSettings.ZUGFERD2_PAYMENTTYPECODE).asEnum<PaymentTypeCodes>().GetEnumDescription();
            }
        }

        public int Zugferd2PaymentTypeCodeIndex
        {
            get
            {
                return (int)(Model.GetProperty(ProfileSettings.ZUGFERD2_PAYMENTTYPECODE).asEnum<PaymentTypeCodes>());
            }

            set
            {
                Model.SetProperty(ProfileSettings.ZUGFERD2_PAYMENTTYPECODE, (PaymentTypeCodes)value);
            }
        }


        public bool AddinMarkup
        {
            get
            {
                return (bool)Model.GetPropertyFullPath(ProfileSettings.ADDIN_MARKUP_ENABLED);
            }
        }

        /// <summary>
        /// Built on the first read of View and cached afterwards.
        /// </summary>
        private PageZugferd InternalView;
        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    InternalView = new PageZugferd(this);
                }
                return InternalView;
            }
        }

        /// <summary>
        /// Level names in the order the ZugferdConformanceLevelString setter relies on when it
        /// turns a chosen name back into a level by its position.
        /// </summary>
        public IEnumerable<string> GetConformanceLevelItems
        {
            get
            {
                return EnumUtils.GetEnumerableOf<ConformanceLevel>();
            }
        }

        public override string LocalizedTitle
        {
            get
            {
                return LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileEInvoiceLabelZugferd);
            }
        }

        public override string LocalizedDescription
        {
            get
            {
                return AddinMarkup ?
                    LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileZugferdDescription) :
                    LocalizationManager.Instance.GetLocalizedString(LANG_KEY.ProfileZugferdDescriptionNoAddin)
                    ;
            }
        }
    }
}
