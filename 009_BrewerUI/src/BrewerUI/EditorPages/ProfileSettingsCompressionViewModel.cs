/*
 * Backs the compression page. The chosen profile lives only in the settings model, and the slider
 * position, the four detail texts and the picture are all derived from it on each read, through
 * CompressionDict's tables. The constructor builds 24 localized text proxies and copies their text
 * into six SliderData slots; UpdateSlider repeats that copy and notifies the bound text
 * properties. Writing SliderValue or IsActive stores a profile and raises change notifications so
 * the view reads everything again. Handles is asked about each output format and records whether
 * the page applies and which format name the incompatibility message shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using BrewerUI.Forms.PDFOutputDlg;
using BrewerUI.Localization;
using BrewerUI.Properties;

namespace BrewerUI.EditorPages {

    public class ProfileSettingsCompressionViewModel : ViewModelBase, ProfileEditor.ICard, INotifyPropertyChanged {
        /// <summary>
        /// Settings store that holds the profile. Every getter reads it again, so a change made
        /// elsewhere shows up on the next read.
        /// </summary>
        private readonly SettingsModel Model;

        public const string TitleKey = "ProfilePDFCompressTitle";
        /// <summary>
        /// Created on the first read of View and cached afterwards, so the same page instance is
        /// reused.
        /// </summary>
        private PagePDFCompress InternalView = null;

        /// <summary>
        /// Proxies for the localized slider texts. The number in a name does not match the slot it
        /// fills: UpdateSlider puts Slider0 into slot 5, Slider1 into 4, Slider2 into 3, Slider3
        /// into 2, SliderFast into 1 and Slider4 into 0.
        /// </summary>
        private ProxyFrameworkElement Slider0CompressionType;
        private ProxyFrameworkElement Slider0FileSize;
        private ProxyFrameworkElement Slider0ImageQuality;
        private ProxyFrameworkElement Slider0Optimized;
        private ProxyFrameworkElement Slider1CompressionType;
        private ProxyFrameworkElement Slider1FileSize;
        private ProxyFrameworkElement Slider1ImageQuality;
        private ProxyFrameworkElement Slider1Optimized;
        private ProxyFrameworkElement Slider2CompressionType;
        private ProxyFrameworkElement Slider2FileSize;
        private ProxyFrameworkElement Slider2ImageQuality;
        private ProxyFrameworkElement Slider2Optimized;
        private ProxyFrameworkElement Slider3CompressionType;
        private ProxyFrameworkElement Slider3FileSize;
        private ProxyFrameworkElement Slider3ImageQuality;
        private ProxyFrameworkElement Slider3Optimized;
        private ProxyFrameworkElement Slider4CompressionType;
        private ProxyFrameworkElement Slider4FileSize;
        private ProxyFrameworkElement Slider4ImageQuality;
        private ProxyFrameworkElement Slider4Optimized;
        private ProxyFrameworkElement SliderFastCompressionType;
        private ProxyFrameworkElement SliderFastFileSize;
        private ProxyFrameworkElement SliderFastImageQuality;
        private ProxyFrameworkElement SliderFastOptimized;

        /// <summary>
        /// Six slots indexed by slider position, in the same order as
        /// CompressionDict.SliderToCompression. Only Image is set here; the four texts are filled
        /// by UpdateSlider. The count must cover every value in CompressionToSlider, or the display
        /// properties throw ArgumentOutOfRangeException.
        /// </summary>
        private readonly List<SliderHelper> SliderData = new List<SliderHelper> {
            new SliderHelper {
                Image = Resources.Strings_Images_PDF_compress_ZIP
            }, new SliderHelper {
                Image = Resources.Strings_Images_PDF_compress_blank
            }, new SliderHelper {
                Image = Resources.Strings_Images_PDF_compress_normal
            }, new SliderHelper {
                Image = Resources.Strings_Images_PDF_compress_highest
            }, new SliderHelper {
                Image = Resources.Strings_Images_PDF_compress_better
            }, new SliderHelper {
                Image = Resources.Strings_Images_PDF_compress_blank
            }
        };
        /// <summary>
        /// Set by Handles; no change notification is raised for it.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// Format name shown in CurrentUnhandledFormat. It starts as Resources.Invoice_PDF and is
        /// replaced whenever Handles rejects a format.
        /// </summary>
        string UnhandledFormat { get; set; } = Resources.Invoice_PDF;

        public ProfileSettingsCompressionViewModel(SettingsModel Model) {
            this.Model = Model;
            // Each proxy gets its localization key and UpdateSlider as its callback; the ref
            // argument is the field the proxy is stored in.
            ProxyFrameworkElement.Builder(ref Slider0CompressionType,
                TextLocalizations.PDFCompressionNormal, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider0FileSize,
                TextLocalizations.PDFCompressionSliderNormalFileSize, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider0ImageQuality,
                TextLocalizations.PDFCompressionSliderNormalQuality, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider0Optimized,
                TextLocalizations.PDFCompressionSliderNormalOptimized, UpdateSlider);

            ProxyFrameworkElement.Builder(ref Slider1CompressionType,
                TextLocalizations.PDFCompressionHigher, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider1FileSize,
                TextLocalizations.PDFCompressionSliderHigherFileSize, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider1ImageQuality,
                TextLocalizations.PDFCompressionSliderHigherQuality, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider1Optimized,
                TextLocalizations.PDFCompressionSliderHigherOptimized, UpdateSlider);

            ProxyFrameworkElement.Builder(ref Slider2CompressionType,
                TextLocalizations.PDFCompressionHighest, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider2FileSize,
                TextLocalizations.PDFCompressionSliderHighestFileSize, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider2ImageQuality,
                TextLocalizations.PDFCompressionSliderHighestQuality, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider2Optimized,
                TextLocalizations.PDFCompressionSliderHighestOptimized, UpdateSlider);

            ProxyFrameworkElement.Builder(ref Slider3CompressionType,
                TextLocalizations.PDFCompressionLosslessJPEG, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider3FileSize,
                TextLocalizations.PDFCompressionSliderLosslessJPEGFileSize, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider3ImageQuality,
                TextLocalizations.PDFCompressionSliderLosslessJPEGQuality, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider3Optimized,
                TextLocalizations.PDFCompressionSliderLosslessJPEGOptimized, UpdateSlider);

            ProxyFrameworkElement.Builder(ref Slider4CompressionType,
                TextLocalizations.PDFCompressionZIP, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider4FileSize,
                TextLocalizations.PDFCompressionSliderZIPFileSize, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider4ImageQuality,
                TextLocalizations.PDFCompressionSliderZIPQuality, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider4Optimized,
                TextLocalizations.PDFCompressionSliderZIPOptimized, UpdateSlider);

            ProxyFrameworkElement.Builder(ref SliderFastCompressionType,
                TextLocalizations.PDFCompressionFast, UpdateSlider);
            ProxyFrameworkElement.Builder(ref SliderFastFileSize,
                TextLocalizations.PDFCompressionSliderFastFileSize, UpdateSlider);
            ProxyFrameworkElement.Builder(ref SliderFastImageQuality,
                TextLocalizations.PDFCompressionSliderFastQuality, UpdateSlider);
            ProxyFrameworkElement.Builder(ref SliderFastOptimized,
                TextLocalizations.PDFCompressionSliderFastOptimized, UpdateSlider);
            // Runs after every proxy is built because it reads each proxy's Content. It fills
            // SliderData before the view first binds.
            UpdateSlider();
        }

        /// <summary>
        /// Built anew on every read, so the description always reflects the current profile.
        /// </summary>
        public ProfileEditor.Setting Setting => new ProfileEditor.Setting(ProfileSettingsCompressionViewModel.TitleKey,
                                                                          GetLocalizeDescription(), '\uE602', false, true, null);

        /// <summary>
        /// Produces the overview summary. For example, with CompressionHighest stored the slider
        /// value is 3, and the text is the description prefix, then ": ", then
        /// SliderData[3].CompressionType. Reading IsActive here may rewrite the model.
        /// </summary>
        private string GetLocalizeDescription() {
            if (IsActive && SliderValue != -1) {
                return (string)PublicVoidProxyElements.Peek(Shared.DescriptionText) + ": " + SliderData[SliderValue].CompressionType;
            } else {
                return (string)PublicVoidProxyElements.Peek(Shared.DisabledDescription);
            }
        }

        /// <summary>
        /// Copies the current proxy text into the slots, and the slot order must stay in step with
        /// SliderToCompression. ImageSlider and SliderValue are not notified, because neither
        /// depends on the text.
        /// </summary>
        public void UpdateSlider() {
            SliderData[5].CompressionType = Slider0CompressionType.Content;
            SliderData[5].FileSize = Slider0FileSize.Content;
            SliderData[5].ImageQuality = Slider0ImageQuality.Content;
            SliderData[5].Optimized = Slider0Optimized.Content;

            SliderData[4].CompressionType = Slider1CompressionType.Content;
            SliderData[4].FileSize = Slider1FileSize.Content;
            SliderData[4].ImageQuality = Slider1ImageQuality.Content;
            SliderData[4].Optimized = Slider1Optimized.Content;

            SliderData[3].CompressionType = Slider2CompressionType.Content;
            SliderData[3].FileSize = Slider2FileSize.Content;
            SliderData[3].ImageQuality = Slider2ImageQuality.Content;
            SliderData[3].Optimized = Slider2Optimized.Content;

            SliderData[2].CompressionType = Slider3CompressionType.Content;
            SliderData[2].FileSize = Slider3FileSize.Content;
            SliderData[2].ImageQuality = Slider3ImageQuality.Content;
            SliderData[2].Optimized = Slider3Optimized.Content;

            SliderData[1].CompressionType = SliderFastCompressionType.Content;
            SliderData[1].FileSize = SliderFastFileSize.Content;
            SliderData[1].ImageQuality = SliderFastImageQuality.Content;
            SliderData[1].Optimized = SliderFastOptimized.Content;

            SliderData[0].CompressionType = Slider4CompressionType.Content;
            SliderData[0].FileSize = Slider4FileSize.Content;
            SliderData[0].ImageQuality = Slider4ImageQuality.Content;
            SliderData[0].Optimized = Slider4Optimized.Content;


            OnPropertyChanged(nameof(ImageQuality));
            OnPropertyChanged(nameof(Optimized));
            OnPropertyChanged(nameof(CompressionType));
            OnPropertyChanged(nameof(FileSize));
        }

        /// <summary>
        /// Active means any profile other than LosslessZIP, so the ZIP slot doubles as "off".
        /// </summary>
        public bool IsActive {
            get {
                // The getter also migrates state: a set CompressionEnabled flag is cleared and the
                // profile reset to CompressionNormal before the check, so a read can write to the
                // model. For example, flag true with LosslessZIP stored becomes flag false with
                // CompressionNormal, and the result is true.
                if (Model.GetProperty(SettingNames.CompressionEnabled).asBool()) {
                    Model.SetProperty(SettingNames.CompressionEnabled, false);
                    Model.SetProperty(SettingNames.CompressionProfile, CompressionProfile.CompressionNormal);
                }
                return !(Model.GetProperty(SettingNames.CompressionProfile).asEnum<CompressionProfile>()
                    == CompressionProfile.LosslessZIP);
            }

            set {
                // Turning on only changes anything when the page is off (LosslessZIP stored) or
                // the flag is set. An already active profile such as CompressionHigher is kept.
                // The flag itself is left for the getter to clear.
                if (value) {
                    if (Model.GetProperty(SettingNames.CompressionProfile).asEnum<CompressionProfile>()
                    == CompressionProfile.LosslessZIP || Model.GetProperty(SettingNames.CompressionEnabled).asBool()) {
                        Model.SetProperty(SettingNames.CompressionProfile, CompressionProfile.CompressionNormal);
                        OnPropertyChanged(nameof(SliderValue));
                        OnPropertyChanged(nameof(Optimized));
                        OnPropertyChanged(nameof(ImageQuality));
                        OnPropertyChanged(nameof(CompressionType));
                        OnPropertyChanged(nameof(FileSize));
                        OnPropertyChanged(nameof(ImageSlider));
                    }
                } else {
                    // Switching off stores LosslessZIP, which the getter reads as inactive; no
                    // notifications are raised on this path.
                    Model.SetProperty(SettingNames.CompressionProfile, CompressionProfile.LosslessZIP);
                }
            }
        }
        /// <summary>
        /// Lazily creates the page with this view model as its data source.
        /// </summary>
        public UserControl View {
            get {
                if (InternalView == null) {
                    InternalView = new PagePDFCompress(this);
                }
                return InternalView;
            }
        }
        /// <summary>
        /// Fills the localized incompatibility template with the most recently rejected format
        /// name.
        /// </summary>
        public string CurrentUnhandledFormat => string.Format((string)PublicVoidProxyElements.Peek(TextLocalizations.IncompatibleProfileSetting), UnhandledFormat);
        /// <summary>
        /// Returns whether the page applies to the format, and sets IsEnabled and UnhandledFormat
        /// to match. Invoice formats PDF, PNG and JPEG and every FormatImageOutput value are
        /// rejected. Any other FormatInvoice value falls through the switch and is accepted, as is
        /// a value of any other enum type.
        /// </summary>
        public bool Handles(Enum format) {
            if (format is ProfileEditor.FormatInvoice invoiceFormat) {
                switch (invoiceFormat) {
                    case ProfileEditor.FormatInvoice.PDF:
                    case ProfileEditor.FormatInvoice.PNG:
                    case ProfileEditor.FormatInvoice.JPEG:
                        UnhandledFormat = EnumUtils.GetEnumDescription(invoiceFormat);
                        IsEnabled = false;
                        return false;
                }
            }
            if (format is ProfileEditor.FormatImageOutput) {
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }
            IsEnabled = true;
            return true;
        }

        /// <summary>
        /// Slider position derived from the stored profile through CompressionToSlider. A profile
        /// missing from the table yields 0, so the result always stays inside SliderData.
        /// </summary>
        public int SliderValue {
            get {
                CompressionProfile current = Model.GetProperty(SettingNames.CompressionProfile).asEnum<CompressionProfile>();
                if (CompressionDict.CompressionToSlider.TryGetValue(current, out uint v)) {
                    return (int)v;
                }
                return 0;
            }

            set {
                // Positions are cast to uint, so -1 becomes 4294967295 and, like any position
                // outside 0 to 5, misses the table; 0 is then stored. The profile is written as
                // its integer value.
                int newValue = 0;
                if (CompressionDict.SliderToCompression.TryGetValue((uint)value, out var result)) {
                    newValue = (int)result;
                }
                Model.SetProperty(SettingNames.CompressionProfile, newValue);
                // Every property derived from the profile is notified, including SliderValue
                // itself, because the stored profile decides what each of them reads back.
                OnPropertyChanged(nameof(Optimized));
                OnPropertyChanged(nameof(ImageQuality));
                OnPropertyChanged(nameof(CompressionType));
                OnPropertyChanged(nameof(FileSize));
                OnPropertyChanged(nameof(ImageSlider));
                OnPropertyChanged(nameof(SliderValue));
            }
        }

        /// <summary>
        /// All display properties index SliderData by SliderValue, so each read goes back to the
        /// model. For example, CompressionFast gives position 1 and the Fast texts.
        /// </summary>
        public string FileSize => SliderData[SliderValue].FileSize;
        public string CompressionType => SliderData[SliderValue].CompressionType;

        public string ImageQuality => SliderData[SliderValue].ImageQuality;
        public string Optimized => SliderData[SliderValue].Optimized;

        /// <summary>
        /// Image resource name of the current slot, set once in SliderData's initializer.
        /// </summary>
        public string ImageSlider => SliderData[SliderValue].Image;

        /// <summary>
        /// Looked up on every read using TitleKey, the same key that Setting passes.
        /// </summary>
        public override string LocalizedTitle => (string)PublicVoidProxyElements.Peek(TitleKey);
    }
}
