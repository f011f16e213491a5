/*
 * Binds the profile's page-numbering options for the editor: on or off, number format, stamp
 * positions for normal and even pages, font family, size, style bits, colour, first numbered page
 * and distance from the edge. Every property reads and writes the SettingsModel directly under its
 * key, so the model holds the only copy of this state. Handles decides for each output format
 * whether the card is usable and sets IsEnabled to match. Setting builds the card summary from
 * IsActive and the chosen format. The page is created on the first read of View and reused after
 * that.
 */
using System;
using System.Collections.Generic;
using PageNumberFormat = BrewerUI.EditorPages.PageNumberFormat;
using StampPosition = BrewerUI.EditorPages.StampPosition;
using EditorPages = BrewerUI.EditorPages;

namespace BrewerUI
{
    public class ProfileSettingsPageNumberViewModel : ViewModelBase, ProfileEditor.ICard
    {
        private SettingsModel Model;
        public const string TitleKey = "ProfilePageNumberTitle";
        private System.Windows.Controls.UserControl InternalView;
        public bool IsEnabled { get; set; } = true;
        private string UnhandledFormat { get; set; } = "";

        public ProfileSettingsPageNumberViewModel(SettingsModel model)
        {
            Model = model;
        }

        

        public ProfileEditor.Setting Setting => new ProfileEditor.Setting("ProfilePageNumberTitle", GetLocalizedDescription(), '\xF59B');

        public bool IsActive
        {
            get { return Model.GetProperty("NumberPages").asBool(); }
            // Writes only when the value changes; no change notification is raised here.
            set { if(IsActive!=value) Model.SetProperty("NumberPages", value); }
        }

        public string CurrentUnhandledFormat => string.Format(Localization.Localization.FormatNotYetHandled, UnhandledFormat);

        /// <summary>
        /// Checks run in order: the backend-mode flag, then three invoice formats, then any
        /// image-output format; any other format re-enables the card. For example,
        /// FormatInvoice.ZUGFeRD records its enum description as the unhandled format and returns
        /// false.
        /// </summary>
        public bool Handles(Enum format)
        {
            if (Model.GetPropertyFullPath(Localization.Localization.BooklyBackendModeToken).asBool())
            {
                UnhandledFormat = Localization.Localization.BooklyIncompatibleToken;
                IsEnabled = false;
                return false;
            }
            if (format is ProfileEditor.FormatInvoice)
            {
                var FormatA = (ProfileEditor.FormatInvoice)format;
                if (FormatA == ProfileEditor.FormatInvoice.AutoDetect || FormatA == ProfileEditor.FormatInvoice.ZUGFeRD || FormatA == ProfileEditor.FormatInvoice.FeRD)
                {
                    UnhandledFormat = BrewerUI.EnumUtils.GetEnumDescription(format);
                    IsEnabled = false;
                    return false;
                }
            }
            // Image-output formats disable the card without recording an unhandled-format text.
            if(format is ProfileEditor.FormatImageOutput)
            {
                IsEnabled = false; //currently none is handled at all
                return false;
            }

            // Unlike the OCR card, a supported format sets IsEnabled back to true after an earlier
            // refusal.
            IsEnabled = true;
            return true;
        }

        public System.Windows.Controls.UserControl View
        {
            get
            {
                // Created once and cached, so every later read returns the same page instance.
                if (InternalView == null)
                    InternalView = new EditorPages.PagePageNumber(this);
                return InternalView;

            }
        }

        public IEnumerable<string> GetPageNumberFormats
        {
            get { return BrewerUI.EnumUtils.GetEnumerableOf<PageNumberFormat>(); }
        }

        /// <summary>
        /// The index is the enum's underlying integer, passed through unchanged in both directions;
        /// e.g. 2 is stored as (PageNumberFormat)2.
        /// </summary>
        public int PageNumberFormatIndex
        {
            get { return (int)Model.GetProperty("PageNumberingFormat").asEnum<PageNumberFormat>(); }
            set { Model.SetProperty<PageNumberFormat>("PageNumberingFormat", (PageNumberFormat)value); }
        }

        private string GetLocalizedDescription()
        {
            // When active, the summary is the description of the selected format; otherwise it is
            // a fixed inactive text.
            if (!IsActive)
                return Localization.Localization.AnonymousInactive;

            return BrewerUI.EnumUtils.GetEnumDescription((PageNumberFormat)PageNumberFormatIndex);
        }

        /// <summary>
        /// The six position properties act as one radio group over a single stored value. Each
        /// getter compares against its own StampPosition, and each setter writes only when set to
        /// true. So the false sent to the previously checked option changes nothing.
        /// </summary>
        public bool PositionTopLeft
        {
            get { return Model.GetProperty("PageNumberingPosition").asEnum<StampPosition>() == StampPosition.TopLeft; }
            set {
                if (value)
                    Model.SetProperty("PageNumberingPosition", (int)StampPosition.TopLeft);
            }
        }

        public bool PositionTopCenter
        {
            get { return Model.GetProperty("PageNumberingPosition").asEnum<StampPosition>() == StampPosition.TopCenter; }
            set{
                if (value)
                    Model.SetProperty("PageNumberingPosition", (int)StampPosition.TopCenter);
            }
        }

        public bool PositionTopRight
        {
            get { return Model.GetProperty("PageNumberingPosition").asEnum<StampPosition>() == StampPosition.TopRight; }
            set {
                if (value)
                    Model.SetProperty("PageNumberingPosition", (int)StampPosition.TopRight);
            }
        }

        public bool PositionBottomLeft
        {
            get { return Model.GetProperty("PageNumberingPosition").asEnum<StampPosition>() == StampPosition.BottomLeft; }
            set {
                if (value)
                    Model.SetProperty("PageNumberingPosition", (int)StampPosition.BottomLeft);
            }
        }

        public bool PositionBottomCenter
        {
            get { return Model.GetProperty("PageNumberingPosition").asEnum<StampPosition>() == StampPosition.BottomCenter; }
            set{
                if (value)
                    Model.SetProperty("PageNumberingPosition", (int)StampPosition.BottomCenter);
            }
        }

        public bool PositionBottomRight
        {
            get { return Model.GetProperty("PageNumberingPosition").asEnum<StampPosition>() == StampPosition.BottomRight; }
            set {
                if (value)
                    Model.SetProperty("PageNumberingPosition", (int)StampPosition.BottomRight);
            }
        }

        /// <summary>
        /// Same radio-group pattern over the separate PageNumberingPositionEven key; these six are
        /// the properties refreshed by UpdateOddPagePositionRadioButtons.
        /// </summary>
        public bool PositionTopLeftEven
        {
            get { return Model.GetProperty("PageNumberingPositionEven").asEnum<StampPosition>() == StampPosition.TopLeft; }
            set
            {
                if (value)
                    Model.SetProperty("PageNumberingPositionEven", (int)StampPosition.TopLeft);
            }
        }

        public bool PositionTopCenterEven
        {
            get { return Model.GetProperty("PageNumberingPositionEven").asEnum<StampPosition>() == StampPosition.TopCenter; }
            set
            {
                if (value)
                    Model.SetProperty("PageNumberingPositionEven", (int)StampPosition.TopCenter);
            }
        }

        public bool PositionTopRightEven
        {
            get { return Model.GetProperty("PageNumberingPositionEven").asEnum<StampPosition>() == StampPosition.TopRight; }
            set
            {
                if (value)
                    Model.SetProperty("PageNumberingPositionEven", (int)StampPosition.TopRight);
            }
        }

        public bool PositionBottomLeftEven
        {
            get { return Model.GetProperty("PageNumberingPositionEven").asEnum<StampPosition>() == StampPosition.BottomLeft; }
            set
            {
                if (value)
                    Model.SetProperty("PageNumberingPositionEven", (int)StampPosition.BottomLeft);
            }
        }

        public bool PositionBottomCenterEven
        {
            get { return Model.GetProperty("PageNumberingPositionEven").asEnum<StampPosition>() == StampPosition.BottomCenter; }
            set
            {
                if (value)
                    Model.SetProperty("PageNumberingPositionEven", (int)StampPosition.BottomCenter);
            }
        }

        public bool PositionBottomRightEven
        {
            get { return Model.GetProperty("PageNumberingPositionEven").asEnum<StampPosition>() == StampPosition.BottomRight; }
            set
            {
                if (value)
                    Model.SetProperty("PageNumberingPositionEven", (int)StampPosition.BottomRight);
            }
        }









        /// <summary>
        /// The style is a bit set: 1 bold, 2 italic, 4 underline. Each setter reads the current
        /// value and sets or clears only its own bit, e.g. style 3 with IsBold = false gives 3
        /// &amp; ~1 = 2 and keeps italic.
        /// </summary>
        public bool IsBold
        {
            get { return BrewerUI.Utils.FontStyleMethods.IsBold(Model.GetProperty("PageNumberingStyle").asEnum<BrewerUI.Utils.FontStyle>()); }
            set
            {
                Model.SetProperty("PageNumberingStyle", value ? (int)Model.GetProperty("PageNumberingStyle").asEnum<BrewerUI.Utils.FontStyle>() | 1 : (int)Model.GetProperty("PageNumberingStyle").asEnum<BrewerUI.Utils.FontStyle>() & ~1);
            }
        }

        public bool IsItalic
        {
            get { return BrewerUI.Utils.FontStyleMethods.IsItalic(Model.GetProperty("PageNumberingStyle").asEnum<BrewerUI.Utils.FontStyle>()); }
            set
            {
                Model.SetProperty("PageNumberingStyle", value ? (int)Model.GetProperty("PageNumberingStyle").asEnum<BrewerUI.Utils.FontStyle>() | 2 : (int)Model.GetProperty("PageNumberingStyle").asEnum<BrewerUI.Utils.FontStyle>() & ~2);
            }
        }

        public bool IsUnderlined
        {
            get { return BrewerUI.Utils.FontStyleMethods.IsUnderline(Model.GetProperty("PageNumberingStyle").asEnum<BrewerUI.Utils.FontStyle>()); }
            set
            {
                Model.SetProperty("PageNumberingStyle", value ? (int)Model.GetProperty("PageNumberingStyle").asEnum<BrewerUI.Utils.FontStyle>() | 4 : (int)Model.GetProperty("PageNumberingStyle").asEnum<BrewerUI.Utils.FontStyle>() & ~4);
            }
        }

        public System.Drawing.FontFamily FontName
        {
            // A missing or whitespace font name falls back to Defaults.PageNumberFont. A new
            // FontFamily is built on every read, and its constructor throws ArgumentException if
            // the named family is not installed.
            get { return new System.Drawing.FontFamily(string.IsNullOrWhiteSpace((string)Model.GetProperty("PageNumberingFont")) ? Defaults.PageNumberFont : (string)Model.GetProperty("PageNumberingFont")); }
            set
            {
                // Only the family name is stored.
                string FontS = value.Name;
                Model.SetProperty("PageNumberingFont", FontS);
            }
        }

        public int FontSize
        {
            // The stored value is cast straight to int, so it must be a boxed int.
            get { return (int)Model.GetProperty("PageNumberingFontSize"); }
            set {
                    Model.SetProperty("PageNumberingFontSize", value);
            }
        }

        public bool PageNumberSpreadPageOdd
        {
            // The odd and even spread options are two views of one stored flag, so each is always
            // the negation of the other.
            get { return !PageNumberSpreadPageEven; }
            set
            {
                // Only a true value acts: it turns the even option off and refreshes the odd
                // option and the even-page positions. False is ignored, leaving that direction to
                // the even option's setter.
                if (value)
                {
                    PageNumberSpreadPageEven = false;
                    OnPropertyChanged("PageNumberSpreadPageOdd");
                    UpdateOddPagePositionRadioButtons();
                }
            }
        }

        public bool PageNumberSpreadPageEven
        {
            get { return (bool)Model.GetProperty("PageNumberingUseEvenPageContent"); }
            set {
                // After writing, the even-page position bindings are refreshed so their checked
                // state is read again.
                Model.SetProperty("PageNumberingUseEvenPageContent", value);
                UpdateOddPagePositionRadioButtons();
            }
        }

        /// <summary>
        /// Raises change notifications for all six even-page position properties so bound radio
        /// buttons read the stored value again.
        /// </summary>
        private void UpdateOddPagePositionRadioButtons()
        {
            OnPropertyChanged("PositionTopLeftEven");
            OnPropertyChanged("PositionTopCenterEven");
            OnPropertyChanged("PositionTopRightEven");
            OnPropertyChanged("PositionBottomLeftEven");
            OnPropertyChanged("PositionBottomCenterEven");
            OnPropertyChanged("PositionBottomRightEven");
        }
        
        public System.Windows.Media.Color FontColor
        {
            get {
                var storedColor = (string)Model.GetProperty("PageNumberingFontColor");
                // An empty or whitespace colour falls back to black.
                if (string.IsNullOrWhiteSpace(storedColor))
                    return System.Windows.Media.Colors.Black;
                // ColorTranslator.FromHtml accepts hex such as "#FF0000" as well as named colours;
                // its alpha, red, green and blue are copied into the WPF colour.
                var color = System.Drawing.ColorTranslator.FromHtml(storedColor);
                return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
            }
            set
            {
                // ToHtml writes a colour created with FromArgb as "#RRGGBB" without alpha. For
                // example, (128, 255, 0, 0) is stored as "#FF0000" and reads back fully opaque.
                Model.SetProperty("PageNumberingFontColor", System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(value.A, value.R, value.G, value.B)));
            }
        }

        public int BeginOn
        {
            get
            {
                int number;
                // A missing or non-numeric stored value gives 1; e.g. "abc" reads as 1 and "3"
                // reads as 3.
                if (!int.TryParse((string)Model.GetProperty("PageNumberingFirstPageToNumber"), out number))
                    return 1;
                return number;
            }
            set{ Model.SetProperty("PageNumberingFirstPageToNumber", value); }
        }

        public int DistanceToEdge
        {
            get
            {
                int number;
                // Same parsing rule as BeginOn: anything that is not an integer reads as 1.
                if (!int.TryParse((string)Model.GetProperty("PageNumberingDistance"), out number))
                    return 1;
                return number;
            }
            set{ Model.SetProperty("PageNumberingDistance", value); }
        }

        public override string LocalizedTitle => Localization.Localization.ProfilePageNumberTitle;
    }
}
