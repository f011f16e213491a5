/*
 * Exposes a profile's hybrid-attachment output as a card backed by a shared SettingsModel:
 * IsActive switches the HybridOutput key between Off and PDFA3, and ShareResources toggles the
 * HybridShared key. Whether the hybrid options are visible is read once in the constructor and
 * gates both the card description and creation of the PageHybrid view. Handles enables or disables
 * the card per output format with the same rules as the display card.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using Constants;
using BrewerUI.Localization;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsHybridViewModel : ViewModelBase, ProfileEditor.ICard
    {
        public bool IsEnabled { get; set; } = true;
        private readonly SettingsModel Model;

        public const string TitleKey = "ProfileAttachmentsHybrid";
        public const string DescriptionKey = "ProfileAttachmentsHybridDescription";

        private PageHybrid InternalView = null;

        /// <summary>
        /// Read once at construction and never refreshed; while it is false the View getter returns
        /// null and the description is always the "off" text.
        /// </summary>
        private bool hybridPdfOptionsVisibility;

        private string UnhandledFormat { get; set; } = Constants.Temp.EmptyString;

        public ProfileSettingsHybridViewModel(SettingsModel Model)
        {
            this.Model = Model;
            // Unboxing to bool throws if the model holds no value under that path.
            hybridPdfOptionsVisibility = (bool)this.Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfilePdfAttachmentHybridOptions);
        }

        public override string LocalizedTitle
            => (string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.HybridTitle);

        public ProfileEditor.Setting Setting => new ProfileEditor.Setting(Constants.Localization.Keys.HybridTitle,
            GetLocalizeDescription(),
            '\uE620');

        /// <summary>
        /// Picks one of three texts: Description2 when active, visible and sharing resources,
        /// Description1 when active and visible without sharing, and Description0 otherwise.
        /// </summary>
        private string GetLocalizeDescription()
        {
            string result = Constants.Temp.EmptyString;
            if (IsActive && hybridPdfOptionsVisibility) 
            {
                if (ShareResources)
                {
                    result = (string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.AttachmentsHybridDescription2);
                }
                else 
                {
                    result = (string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.AttachmentsHybridDescription1);
                }
            }
            else 
            {
                result = (string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.AttachmentsHybridDescription0);
            }
            return result;
        }

        public bool IsActive {
            get {
                // Any HybridOutput other than Off counts as active, while the setter only ever
                // writes PDFA3 or Off.
                return (UInt32)Model.GetProperty(Constants.Keys.Attachment.HybridOutput).asEnum<HybridSettings.HybridOutput>()
                    != (UInt32)HybridSettings.HybridOutput.Off;
            }
            set {
                Model.SetProperty<HybridSettings.HybridOutput>(Constants.Keys.Attachment.HybridOutput, value ? HybridSettings.HybridOutput.PDFA3 : HybridSettings.HybridOutput.Off);
            }
        }

        public string CurrentUnhandledFormat
            => string.Format((string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.UnsupportedOption)
                            , UnhandledFormat);

        public bool Handles(Enum format) 
        {
            if (format is ProfileEditor.FormatInvoice) 
            {
                ProfileEditor.FormatInvoice invoiceFormat = (ProfileEditor.FormatInvoice)format;
                if (invoiceFormat == ProfileEditor.FormatInvoice.FormCalc
                    || invoiceFormat == ProfileEditor.FormatInvoice.NL
                    || invoiceFormat == ProfileEditor.FormatInvoice.Pdf)
                {   
                    UnhandledFormat = EnumUtils.GetEnumDescription(invoiceFormat);
                    IsEnabled = false;
                    return false;
                }
            }
            if (format is ProfileEditor.FormatImageOutput)
            {
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }
            IsEnabled = true;
            return true;
        }

        public bool ShareResources {
            get {
                return Model.GetProperty(Constants.Keys.Attachment.HybridShared).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Attachment.HybridShared, value);
                // Raises change notification for the DynamicHybridMargin name after the model has
                // been updated.
                OnPropertyChanged(Constants.Keys.PropertyHandlerNames.DynamicHybridMargin);
            }
        }
        
        public System.Windows.Controls.UserControl View
        {
            get
            {
                // Requires both that no view exists yet and that options are visible; while
                // options are hidden, every call returns null.
                if (InternalView == null && hybridPdfOptionsVisibility)
                {
                    InternalView = new PageHybrid(this);
                }
                return InternalView;
            }
        }
    }
}
