/*
 * View model for the TIFF settings card. It reads and writes Resolution, ColorDepth, Compression
 * and TIFFCompressionQuality through the shared SettingsModel on every access rather than keeping
 * copies. Nine fixed DPI stops back a slider. The slider index is found from the stored resolution
 * by midpoints between stops, and each stop carries quality texts that UpdateSlider copies from
 * eight localizable proxy elements. The chosen color depth decides which compressions are listed,
 * and a compression that does not fit that depth becomes None when it is read or written. IsActive
 * treats one fixed combination of the four values as the inactive state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BrewerUI.Localization;
using System.ComponentModel;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsTIFFCompressionViewModel : ViewModelBase, ICard, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared settings store; nothing is cached here, so a change made elsewhere shows on the
        /// next read.
        /// </summary>
        private readonly SettingsModel Model;

        public const string TitleKey = "ProfileTIFFCompressTitle";

        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// Description of the last format Handles rejected, shown through CurrentUnhandledFormat;
        /// it stays empty until a non-TIFF format is seen.
        /// </summary>
        private string UnhandledFormat { get; set; } = "";

        /// <summary>
        /// Each Builder call is given a proxy field, its localized text and UpdateSlider;
        /// UpdateSlider reads the Content of all eight proxies, which is why it runs only after
        /// every Builder call.
        /// </summary>
        public ProfileSettingsTIFFCompressionViewModel(SettingsModel Model)
        {
            this.Model = Model;
            ProxyFrameworkElement.Builder(ref Slider0ImageQuality, ProfileSettings.TIFFHighestQualityTitle, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider0Optimized, ProfileSettings.TIFF300dpiDescription700_1000, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider1ImageQuality, ProfileSettings.TIFFHighQualityTitle, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider1Optimized, ProfileSettings.TIFF225dpiDescription450_750, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider2ImageQuality, ProfileSettings.TIFFMediumQualityTitle, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider2Optimized, ProfileSettings.TIFF175dpiDescription350_500, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider3ImageQuality, ProfileSettings.TIFFLowQualityTitle, UpdateSlider);
            ProxyFrameworkElement.Builder(ref Slider3Optimized, ProfileSettings.TIFF150dpiDescriptionLessThan300, UpdateSlider);
            UpdateSlider();
        }

        public Setting Setting
        {
            get
            {
                // Built on each read, so the card description follows the current model values.
                return new Setting(ProfileSettings.CardTitle, GetLocalizeDescription(), '\uE602');
            }
        }

        /// <summary>
        /// When active, it builds the depth description, then the resolution formatted into
        /// TIFFResolutionDpiString, then a comma, the compression description and
        /// CompressionString; when inactive it shows the card title text instead.
        /// </summary>
        private string GetLocalizeDescription()
        {
            if (IsActive)
            {
                TiffColorDepth depth = Model.GetProperty("ColorDepth").asEnum<TiffColorDepth>();
                TiffCompression compress = Model.GetProperty("Compression").asEnum<TiffCompression>();

                string setting = EnumUtils.GetEnumDescription(depth);
                setting += String.Format(ProfileSettings.TIFFResolutionDpiString, Model.GetProperty("Resolution").asInt());
                // With compression None the description ends at the resolution.
                if (compress != TiffCompression.None)
                    setting += ProfileSettings.Comma + EnumUtils.GetEnumDescription(compress) + ProfileSettings.CompressionString;
                return setting;
            }
            else
                return (string)PublicVoidProxyElements.Peek(ProfileSettings.CardTitle);
        }

        /// <summary>
        /// Stops must stay in ascending DPI order: SliderValue takes its range boundaries from
        /// neighbouring stops, and UpdateSlider addresses stops by fixed indexes 0 to 8.
        /// </summary>
        private readonly List<TIFFSliderHelper> SliderData = new List<TIFFSliderHelper>()
        {
            new TIFFSliderHelper(){DPI = 50},
            new TIFFSliderHelper(){DPI = 96},
            new TIFFSliderHelper(){DPI = 150},
            new TIFFSliderHelper(){DPI = 200},
            new TIFFSliderHelper(){DPI = 300},
            new TIFFSliderHelper(){DPI = 450},
            new TIFFSliderHelper(){DPI = 600},
            new TIFFSliderHelper(){DPI = 900},
            new TIFFSliderHelper(){DPI = 1200},
        };

        public bool IsActive
        {
            get
            {
                // Inactive only when all four values equal this exact set; any single difference
                // makes the card active.
                if (Model.GetProperty("Resolution").asInt() == 150 &&
                    Model.GetProperty("ColorDepth").asEnum<TiffColorDepth>() == TiffColorDepth.Depth1 &&
                    Model.GetProperty("Compression").asEnum<TiffCompression>() == TiffCompression.Group4 &&
                    Model.GetProperty("TIFFCompressionQuality").asInt() == (int)TIFFJPEGQuality.Q75)
                    return false;
                else
                    return true;
            }
            set
            {
                // True changes no setting and only re-raises notifications; false writes the four
                // values the getter checks, so IsActive then reads false.
                if (value == true)
                    NotifyAllPropertiesHaveChanged();
                else
                {
                    Model.SetProperty("Resolution", 150);
                    Model.SetProperty("ColorDepth", (int)TiffColorDepth.Depth1);
                    Model.SetProperty("Compression", (int)TiffCompression.Group4);
                    Model.SetProperty("TIFFCompressionQuality", (int)TIFFJPEGQuality.Q75);
                }
            }
        }

        private PageTIFFCompress InternalView;
        public UserControl View
        {
            get
            {
                // The page is created on first access and the same instance is reused afterwards.
                if (InternalView == null)
                    InternalView = new PageTIFFCompress(this);
                return InternalView;
            }
        }

        public string CurrentUnhandledFormat
        {
            get
            {
                // The message text comes from the MessageIssue proxy with the rejected format's
                // description put into its placeholder.
                return String.Format((string)PublicVoidProxyElements.Peek(ProfileSettings.MessageIssue), UnhandledFormat);
            }
        }

        /// <summary>
        /// Only FormatImageOutput.Tiff is accepted; any other value, including values of other enum
        /// types, disables the card and records the format's description.
        /// </summary>
        public bool Handles(Enum format)
        {
            if (format is FormatImageOutput && (FormatImageOutput)format == FormatImageOutput.Tiff)
            {
                IsEnabled = true;
                return true;
            }

            UnhandledFormat = EnumUtils.GetEnumDescription(format);
            IsEnabled = false;
            return false;
        }

        /// <summary>
        /// Four pairs of texts, one pair per quality level; UpdateSlider copies their Content into
        /// the nine stops.
        /// </summary>
        public ProxyFrameworkElement Slider0ImageQuality;
        public ProxyFrameworkElement Slider0Optimized;
        public ProxyFrameworkElement Slider1ImageQuality;
        public ProxyFrameworkElement Slider1Optimized;
        public ProxyFrameworkElement Slider2ImageQuality;
        public ProxyFrameworkElement Slider2Optimized;
        public ProxyFrameworkElement Slider3ImageQuality;
        public ProxyFrameworkElement Slider3Optimized;

        /// <summary>
        /// Stops 0-2 (up to 150 dpi) take the Slider3 texts, the lowest quality, stops 3-5 take
        /// Slider2, stops 6-7 take Slider1 and stop 8 (1200 dpi) takes Slider0, the highest quality.
        /// </summary>
        public void UpdateSlider()
        {
            SliderData[0].ImageQuality = Slider3ImageQuality.Content;
            SliderData[0].Optimized = Slider3Optimized.Content;
            SliderData[1].ImageQuality = Slider3ImageQuality.Content;
            SliderData[1].Optimized = Slider3Optimized.Content;
            SliderData[2].ImageQuality = Slider3ImageQuality.Content;
            SliderData[2].Optimized = Slider3Optimized.Content;

            SliderData[3].ImageQuality = Slider2ImageQuality.Content;
            SliderData[3].Optimized = Slider2Optimized.Content;
            SliderData[4].ImageQuality = Slider2ImageQuality.Content;
            SliderData[4].Optimized = Slider2Optimized.Content;
            SliderData[5].ImageQuality = Slider2ImageQuality.Content;
            SliderData[5].Optimized = Slider2Optimized.Content;

            SliderData[6].ImageQuality = Slider1ImageQuality.Content;
            SliderData[6].Optimized = Slider1Optimized.Content;
            SliderData[7].ImageQuality = Slider1ImageQuality.Content;
            SliderData[7].Optimized = Slider1Optimized.Content;

            SliderData[8].ImageQuality = Slider0ImageQuality.Content;
            SliderData[8].Optimized = Slider0Optimized.Content;

            OnPropertyChanged("SliderValue");
            OnPropertyChanged("DPI");
        }

        /// <summary>
        /// Forwards the visibility of the old TIFF page (ProfileTIFFCompress) to the slider's text
        /// proxies, so that the translation window lists them only while the page is shown.
        /// </summary>
        public void SetVisibility(bool Value)
        {
            // The same flag goes to all eight proxies, so none is listed while the others are
            // hidden.
            foreach (var Proxy in new[] { Slider0ImageQuality, Slider0Optimized, Slider1ImageQuality, Slider1Optimized,
                Slider2ImageQuality, Slider2Optimized, Slider3ImageQuality, Slider3Optimized })
                Proxy.IsVisible = Value;
        }

        /// <summary>
        /// Each stop covers the range from the previous boundary to the midpoint with the next
        /// stop, using integer division. For 150 dpi: stop 0 ends at (50+96)/2=73, stop 1 at
        /// (96+150)/2=123, stop 2 at (150+200)/2=175, so 150 gives index 2. A value exactly on a
        /// boundary, such as 73, goes to the lower stop. The last stop reaches int.MaxValue, so
        /// every non-negative resolution maps to a stop. A negative one matches no range and
        /// throws.
        /// </summary>
        public int SliderValue
        {
            get
            {
                int value = Model.GetProperty("Resolution").asInt();
                int start = 0;

                for (int i = 0; i < SliderData.Count; i++)
                {
                    int end = 0;
                    if (i == SliderData.Count - 1)
                        end = int.MaxValue;
                    else
                        end = (SliderData[i + 1].DPI + SliderData[i].DPI) / 2;

                    if (value >= start && value <= end)
                        return i;

                    start = end;
                }
                throw new ArgumentOutOfRangeException("Resolution");
            }
            set
            {
                // The value indexes SliderData directly, so it must be 0 to 8. The exact DPI of
                // the stop is stored, so a resolution of 160 becomes 150 once the slider is set to
                // index 2.
                Model.SetProperty("Resolution", SliderData[value].DPI);
                OnPropertyChanged("SliderValue");
                OnPropertyChanged("DPI");
                // ImageQuality and Optimized are worked out from SliderValue, so they change with
                // it.
                OnPropertyChanged("ImageQuality");
                OnPropertyChanged("Optimized");
            }
        }

        public string ImageQuality
        {
            get
            {
                // Works out SliderValue again from the model on every read.
                return SliderData[SliderValue].ImageQuality;
            }
        }

        public string Optimized
        {
            get
            {
                return SliderData[SliderValue].Optimized;
            }
        }

        public string DPI
        {
            get
            {
                // For example, stop 2 gives "150", then DotOrientated, then DefaultParenthesis;
                // other stops leave out the parenthesis text. 150 is also the resolution that
                // IsActive false writes.
                return SliderData[SliderValue].DPI.ToString() + ProfileSettings.DotOrientated + (SliderData[SliderValue].DPI == 150 ? ProfileSettings.DefaultParenthesis : "");
            }
        }

        public bool IsColor24
        {
            get
            {
                return SelectedColorDepthValue == TiffColorDepth.Depth24;
            }
        }

        public bool IsBW
        {
            get
            {
                return SelectedColorDepthValue == TiffColorDepth.Depth1;
            }
        }

        public bool IsColorLessThan24
        {
            get
            {
                // True for every depth except the 1-bit and 24-bit values.
                return !IsBW && !IsColor24;
            }
        }

        public bool IsJPEGCompression
        {
            get
            {
                return SelectedCompressionValue == TiffCompression.Jpeg;
            }
        }

        /// <summary>
        /// Changing depth changes which compressions are allowed, so the dependent flags, the
        /// compression list and the (possibly coerced) compression are raised again here.
        /// </summary>
        public TiffColorDepth SelectedColorDepthValue
        {
            get
            {
                return Model.GetProperty("ColorDepth").asEnum<TiffColorDepth>();
            }
            set
            {
                // Stored as int, like the other enum settings here.
                Model.SetProperty("ColorDepth", (int)value);

                OnPropertyChanged("IsColor24");
                OnPropertyChanged("IsBW");
                OnPropertyChanged("IsColorLessThan24");
                OnPropertyChanged("IsJPEGCompression");
                // Re-raising these makes bindings read the getters again; the
                // SelectedCompressionValue getter then replaces a compression the new depth
                // doesn't allow.
                OnPropertyChanged("CompressionValues");
                OnPropertyChanged("SelectedCompressionValue");
            }
        }

        /// <summary>
        /// Compressions hidden for each depth: below 24 bits hides all that 24-bit hides plus Jpeg,
        /// and 1-bit hides only Jpeg.
        /// </summary>
        private List<TiffCompression> ColorLessThan24CompressionSkipList = new List<TiffCompression>()
        {
                TiffCompression.Group3,
                TiffCompression.Group4,
                TiffCompression.Packbits,
                TiffCompression.RLE,
                TiffCompression.Jpeg
        };

        private List<TiffCompression> Color24CompressionSkipList = new List<TiffCompression>()
        {
                TiffCompression.Group3,
                TiffCompression.Group4,
                TiffCompression.Packbits,
                TiffCompression.RLE
        };

        private List<TiffCompression> BWCompressionSkipList = new List<TiffCompression>()
        {
                TiffCompression.Jpeg
        };

        public IEnumerable<TiffColorDepth> ColorDepthValues
        {
            // Lists every defined color depth value, with no filtering.
            get { return Enum.GetValues(typeof(TiffColorDepth)).OfType<TiffColorDepth>(); }
        }

        public TIFFJPEGQuality SelectedJPEGQualityValue
        {
            get
            {
                return Model.GetProperty("TIFFCompressionQuality").asEnum<TIFFJPEGQuality>();
            }
            set
            {
                // The JPEG quality is stored as given, with no check against depth or compression.
                Model.SetProperty("TIFFCompressionQuality", (int)value);
            }
        }

        public IEnumerable<TIFFJPEGQuality> JPEGQualityValues
        {
            get { return Enum.GetValues(typeof(TIFFJPEGQuality)).OfType<TIFFJPEGQuality>(); }
        }

        public TiffCompression SelectedCompressionValue
        {
            get
            {
                // Reading can write to the model. For example, with 1-bit depth and Jpeg stored,
                // Compression is set to None and None is returned.
                TiffCompression compress = Model.GetProperty("Compression").asEnum<TiffCompression>();
                if (IsColor24 && Color24CompressionSkipList.Contains(compress) ||
                    IsColorLessThan24 && ColorLessThan24CompressionSkipList.Contains(compress) ||
                    IsBW && BWCompressionSkipList.Contains(compress))
                {
                    Model.SetProperty("Compression", TiffCompression.None);
                    return TiffCompression.None;
                }
                return compress;
            }
            set
            {
                // A compression the current depth doesn't allow is stored as None rather than
                // rejected, so the model never holds a disallowed pair after this setter.
                if (IsColor24 && Color24CompressionSkipList.Contains(value) ||
                    IsColorLessThan24 && ColorLessThan24CompressionSkipList.Contains(value) ||
                    IsBW && BWCompressionSkipList.Contains(value))
                    Model.SetProperty("Compression", TiffCompression.None);
                else
                    Model.SetProperty("Compression", value);

                // Only IsJPEGCompression depends on the compression among the flags, so it is the
                // one raised.
                OnPropertyChanged("IsJPEGCompression");
            }
        }

        public IEnumerable<TiffCompression> CompressionValues
        {
            get
            {
                // All compression values minus the skip list for the current depth; the last
                // branch covers 1-bit, because the other two tests are false only for that depth.
                IEnumerable<TiffCompression> all = Enum.GetValues(typeof(TiffCompression)).OfType<TiffCompression>();
                if (IsColor24)
                    return all.Except(Color24CompressionSkipList);
                else if (IsColorLessThan24)
                    return all.Except(ColorLessThan24CompressionSkipList);
                else
                    return all.Except(BWCompressionSkipList);
            }
        }

        /// <summary>
        /// Same card title text that GetLocalizeDescription shows while the card is inactive.
        /// </summary>
        public override String LocalizedTitle { get { return (string)PublicVoidProxyElements.Peek(ProfileSettings.CardTitle); } }
    }
}
