/*
 * Exposes the profile's text-recognition options to the editor, both as a card and as bindable
 * properties. Every value is read and written straight through the SettingsModel under fixed keys,
 * so nothing is cached here. The constructor builds the embedded OCRSettings control once from two
 * visibility flags, while the page itself is created on the first read of View. IsActive and
 * LaunchDoXiviewToCorrectOCR are linked: switching recognition off also clears the correction
 * request. The card summary is rebuilt from the current values each time Setting is read.
 */
using System;
using System.Collections.Generic;
using BrewerUI.EditorPages;
using BrewerUI.Profiles;
using BrewerUI.TextRecognition;

namespace BrewerUI
{
    public class ProfileSettingsOCRViewModel : ViewModelBase, ProfileEditor.ICard
    {
        private SettingsModel Model;
        public const string TitleKey = "ProfileOCRTitle";
        private OCRSettings OCRSettingsControl;
        private PageOCR InternalView;
        public bool IsEnabled { get; set; } = true;
        private string UnhandledFormat { get; set; } = "";

        public ProfileSettingsOCRViewModel(SettingsModel model)
        {
            // Model must be assigned first, because the visibility properties passed to
            // OCRSettings read from it.
            Model = model;
            OCRSettingsControl = new OCRSettings(
                OCRDeepERVisibility,
                DoxiviewVisibility,
                false);
            OCRSettingsControl.DataContext = this;
        }

        public ProfileEditor.Setting Setting => new ProfileEditor.Setting("ProfileOCRTitle", GetLocalizedDescription(), '\xE642');

        public bool IsActive
        {
            get { return UseOCR; }

            set
            {
                UseOCR = value;
                // Switching off clears the correction request; switching on leaves it unchanged.
                if (!value) 
                    LaunchDoXiviewToCorrectOCR = false;
                // While that option is hidden, any write here, true or false, also forces
                // DeepERActive to false.
                if (!OCRDeepERVisibility)
                    DeepERActive = false;
                OnPropertyChanged("IsActive");
            }
        }
        

        public string CurrentUnhandledFormat => string.Format(Localization.Localization.FormatNotYetHandled, UnhandledFormat);

        /// <summary>
        /// Ignores the format and refuses only when the backend-mode flag is set. In that case it
        /// records the reason and disables the card, and this method never sets IsEnabled back to
        /// true.
        /// </summary>
        public bool Handles(Enum format)
        {
            if (Model.GetPropertyFullPath(Localization.Localization.BooklyBackendModeToken).asBool()){
                UnhandledFormat = Localization.Localization.BooklyIncompatibleToken;
                IsEnabled = false;
                return false;
            }
            return true;
        }

        public System.Windows.Controls.UserControl View
        {
            get
            {
                if (InternalView == null)
                    InternalView = new PageOCR(this);
                return InternalView;
            }
        }

        private string GetLocalizedDescription()
        {
            string output = "";

            if (IsActive)
            {
                if (DeepERActive)
                    output += Localization.Localization.DeepERTitle + ", ";
                else
                    output += Localization.Localization.TesseractTitle + ", ";

                if (OCROnlyOnImagePages)
                    output += Localization.Localization.ImagePageOnly + ", ";
                    
                if (LaunchDoXiviewToCorrectOCR)
                    output += Localization.Localization.ManualCorrectionRequested + ", ";
            }

            // Each part ends with ", ". The first character is uppercased and the last two
            // characters are dropped, e.g. "x, y, " becomes "X, y". An inactive card yields an
            // empty string and falls back to Inactive.
            if (!string.IsNullOrWhiteSpace(output))
                return (output[0].ToString().ToUpper() + output.Substring(1)).Remove(output.Length - 2, 2);
            return Localization.Localization.Inactive;
        }
        
        public bool UseOCR
        {
            get { return Model.GetProperty("UseOCRForPDFBookmarks").asBool(); }
            set { Model.SetProperty("UseOCRForPDFBookmarks", value); }
        }
        
        public OCRSettings OCRSettings
        {
            get { return OCRSettingsControl; }
            set
            {
                OCRSettingsControl = value;
                OnPropertyChanged("OCRSettings");
            }
        }


        public bool OCROnlyOnImagePages
        {
            get { return Model.GetProperty("OCRImagePageOnlyForTextPDF").asBool(); }
            set { Model.SetProperty("OCRImagePageOnlyForTextPDF", value); }
        }

        public bool LaunchDoXiviewToCorrectOCR
        {
            get
            {
                // True only when the AskIfOCRIncorrect bit is set in the action mask and
                // OCRCorrectionAllowed is also true.
                return ((int)Model.GetProperty(Localization.Localization.TriggerActionMask).asEnum<ProfileEditor.ActionMask>() & (int)ProfileEditor.ActionMask.AskIfOCRIncorrect)>0 && Model.GetProperty("OCRCorrectionAllowed").asBool();
            }
            set {
                // Setting true adds the bit. Setting false leaves the bit in place and only clears
                // OCRCorrectionAllowed, which is enough to make the getter return false.
                if (value)
                    Model.SetProperty(Localization.Localization.TriggerActionMask, (int)Model.GetProperty(Localization.Localization.TriggerActionMask).asEnum<ProfileEditor.ActionMask>() | (int)ProfileEditor.ActionMask.AskIfOCRIncorrect);
                Model.SetProperty("OCRCorrectionAllowed", value); 
                OnPropertyChanged("LaunchDoXiviewToCorrectOCR");
            }
        }

        public bool DeepERActive
        {
            get { return Model.GetProperty("DeepREndUser").asBool(); }
            set
            {
                // Writes and notifies only on an actual change.
                if (DeepERActive != value)
                {
                    Model.SetProperty("DeepREndUser", value);
                    OnPropertyChanged("DeepERActive");
                    OnPropertyChanged(nameof(TesseractActive));
                }
            }
        }

        /// <summary>
        /// The Tesseract radio button's side of DeepERActive: the engine is one stored value.
        /// </summary>
        public bool TesseractActive { get => !DeepERActive; set => DeepERActive = !value; }

        /// <summary>
        /// The stored value is cast directly, so it must be a boxed bool.
        /// </summary>
        public bool OCRDeepERVisibility => (bool)Model.GetPropertyFullPath(Localization.Localization.LocaleZH_CNToken);


        public bool DoxiviewVisibility => (bool)Model.GetPropertyFullPath(Localization.Localization.DoXiviewAdminModeToken);

        public override string LocalizedTitle => Localization.Localization.ProfileOCRTitle;
    }
}
