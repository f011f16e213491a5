/*
 * Defines five fixed PDF image-compression presets and a view model that maps a five-position
 * quality slider onto the stored "CompressionProfile" setting, plus the page control that hosts
 * it. Slider position and profile value run in opposite directions (position = 4 − profile).
 * SliderData is ordered from Maximum at index 0 to Minimum at index 4, so indexing by position
 * picks the matching preset, sample image and texts. Those texts are copied by UpdateSlider out of
 * twenty ProxyFrameworkElement fields. The DPI and compression-selection properties return 0 and
 * discard writes; the view model only raises change events for them whenever the slider is read or
 * written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using BrewerUI.EditorPages;
using BrewerUI.Localization;

namespace BrewerUI {
	/// <summary>
	/// Holds a compression choice per image class and a target resolution per class; Clone lets
	/// callers change a copy without touching the shared presets in
	/// PredefinedCompressionConfiguration.
	/// </summary>
	public class CompressionConfigurationHelper: ICloneable {
		public ColorImageCompression ColorCompression { get; set; }
		public ColorImageCompression GrayCompression { get; set; }
		public MonochromeImageCompression MonochromeCompression { get; set; }
		public JPEGCompression JPEGCompression { get; set; }

		public int ColorDPI { get; set; }
		public int GrayDPI { get; set; }
		public int MonochromeDPI { get; set; }

		/// <summary>
		/// Member-wise copy of all seven properties: a property added to the class must also be
		/// added here, or clones will carry its default value.
		/// </summary>
		public object Clone() {
			return new CompressionConfigurationHelper {
				ColorCompression = this.ColorCompression,
				GrayCompression = this.GrayCompression,
				MonochromeCompression = this.MonochromeCompression,
				JPEGCompression = this.JPEGCompression,

				ColorDPI = this.ColorDPI,
				GrayDPI = this.GrayDPI,
				MonochromeDPI = this.MonochromeDPI,
			};
		}
	}

	/// <summary>
	/// Five static presets: color and gray DPI rise 50, 100, 150, 200, 250 from Minimum to Maximum,
	/// monochrome DPI is twice that, and the method steps from lossless ZIP to JPEG to JPEG2000.
	/// The fields are readonly but the objects are mutable, so setting a property on one changes it
	/// for every holder, SliderData included; Clone first.
	/// </summary>
	public class PredefinedCompressionConfiguration {
		public PredefinedCompressionConfiguration() {
		}
		public static readonly CompressionConfigurationHelper Minimum = new CompressionConfigurationHelper {
			ColorCompression = ColorImageCompression.LosslessZIP,
			GrayCompression = ColorImageCompression.LosslessZIP,
			MonochromeCompression = MonochromeImageCompression.JBIG2,
			JPEGCompression = JPEGCompression.Minimum,

			ColorDPI = 50,
			GrayDPI = 50,
			MonochromeDPI = 100,
		};
		public static readonly CompressionConfigurationHelper Low = new CompressionConfigurationHelper {
			ColorCompression = ColorImageCompression.LosslessZIP,
			GrayCompression = ColorImageCompression.LosslessZIP,
			MonochromeCompression = MonochromeImageCompression.JBIG2,
			JPEGCompression = JPEGCompression.Low,

			ColorDPI = 100,
			GrayDPI = 100,
			MonochromeDPI = 200,

		};
		public static readonly CompressionConfigurationHelper Medium = new CompressionConfigurationHelper {
			ColorCompression = ColorImageCompression.JPEG,
			GrayCompression = ColorImageCompression.JPEG,
			MonochromeCompression = MonochromeImageCompression.JBIG2,
			JPEGCompression = JPEGCompression.Medium,

			ColorDPI = 150,
			GrayDPI = 150,
			MonochromeDPI = 300,

		};
		public static readonly CompressionConfigurationHelper High = new CompressionConfigurationHelper {
			ColorCompression = ColorImageCompression.JPEG,
			GrayCompression = ColorImageCompression.JPEG,
			MonochromeCompression = MonochromeImageCompression.CCITTGroup4,
			JPEGCompression = JPEGCompression.High,

			ColorDPI = 200,
			GrayDPI = 200,
			MonochromeDPI = 400,

		};
		public static readonly CompressionConfigurationHelper Maximum = new CompressionConfigurationHelper {
			ColorCompression = ColorImageCompression.JPEG2000,
			GrayCompression = ColorImageCompression.JPEG2000,
			MonochromeCompression = MonochromeImageCompression.CCITTGroup4,
			JPEGCompression = JPEGCompression.Maximum,

			ColorDPI = 250,
			GrayDPI = 250,
			MonochromeDPI = 500,

		};
	}

	/// <summary>
	/// Data for one slider position: four display texts filled by UpdateSlider, a fixed sample
	/// image path and the preset that position stands for.
	/// </summary>
	class SliderHelper {
		public string FileSize { get; set; }

		public string CompressionType { get; set; }

		public string ImageQuality { get; set; }

		public string Optimized { get; set; }

		public string Image { get; set; }

		public CompressionConfigurationHelper Configuration { get; set; }
	}

	class ProfilePDFCompressViewModel: ViewModelBase {
		/// <summary>
		/// Settings store read and written by key ("CompressionProfile", "CompressionFineTune");
		/// the slider position itself is not kept in this class.
		/// </summary>
		private SettingsModel model_;

		//DPIHolder variables are needed to retaint the last non-default value that was on if the user only recalulates the DPI.
		bool ColorDPIHolder;
		bool GrayDPIHolder;
		bool MonochromeDPIHolder;

		/// <summary>
		/// Text proxies for each slider position, built in the constructor under the name
		/// "ProfilePDFCompressSlider{N}{Field}"; proxy N feeds SliderData[4 − N].
		/// </summary>
		ProxyFrameworkElement Slider0CompressionType;
		ProxyFrameworkElement Slider0FileSize;
		ProxyFrameworkElement Slider0ImageQuality;
		ProxyFrameworkElement Slider0Optimized;
		ProxyFrameworkElement Slider1CompressionType;
		ProxyFrameworkElement Slider1FileSize;
		ProxyFrameworkElement Slider1ImageQuality;
		ProxyFrameworkElement Slider1Optimized;
		ProxyFrameworkElement Slider2CompressionType;
		ProxyFrameworkElement Slider2FileSize;
		ProxyFrameworkElement Slider2ImageQuality;
		ProxyFrameworkElement Slider2Optimized;
		ProxyFrameworkElement Slider3CompressionType;
		ProxyFrameworkElement Slider3FileSize;
		ProxyFrameworkElement Slider3ImageQuality;
		ProxyFrameworkElement Slider3Optimized;
		ProxyFrameworkElement Slider4CompressionType;
		ProxyFrameworkElement Slider4FileSize;
		ProxyFrameworkElement Slider4ImageQuality;
		ProxyFrameworkElement Slider4Optimized;

		/// <summary>
		/// Copies each proxy's Content into SliderData in reverse order, then raises change events
		/// for the four text properties so bound labels re-read them for the current position.
		/// Example: Slider0 texts land in SliderData[4], which FileSize returns when SliderValue is
		/// 4, that is when CompressionProfile is 0.
		/// </summary>
		public void UpdateSlider() {
			SliderData[4].CompressionType = Slider0CompressionType.Content;
			SliderData[4].FileSize = Slider0FileSize.Content;
			SliderData[4].ImageQuality = Slider0ImageQuality.Content;
			SliderData[4].Optimized = Slider0Optimized.Content;
			SliderData[3].CompressionType = Slider1CompressionType.Content;
			SliderData[3].FileSize = Slider1FileSize.Content;
			SliderData[3].ImageQuality = Slider1ImageQuality.Content;
			SliderData[3].Optimized = Slider1Optimized.Content;
			SliderData[2].CompressionType = Slider2CompressionType.Content;
			SliderData[2].FileSize = Slider2FileSize.Content;
			SliderData[2].ImageQuality = Slider2ImageQuality.Content;
			SliderData[2].Optimized = Slider2Optimized.Content;
			SliderData[1].CompressionType = Slider3CompressionType.Content;
			SliderData[1].FileSize = Slider3FileSize.Content;
			SliderData[1].ImageQuality = Slider3ImageQuality.Content;
			SliderData[1].Optimized = Slider3Optimized.Content;
			SliderData[0].CompressionType = Slider4CompressionType.Content;
			SliderData[0].FileSize = Slider4FileSize.Content;
			SliderData[0].ImageQuality = Slider4ImageQuality.Content;
			SliderData[0].Optimized = Slider4Optimized.Content;

			OnPropertyChanged( "CompressionType" );
			OnPropertyChanged( "FileSize" );
			OnPropertyChanged( "ImageQuality" );
			OnPropertyChanged( "Optimized" );
		}

		/// <summary>
		/// Order must match the 4 − CompressionProfile inversion in SliderValue, and the list must
		/// keep exactly five entries because the text properties index it directly by SliderValue.
		/// </summary>
		readonly List<SliderHelper> SliderData = new List<SliderHelper> {
			new SliderHelper {Image="../Resources/ic_quality_sample_100_percent.png",  Configuration=PredefinedCompressionConfiguration.Maximum},
			new SliderHelper {Image="../Resources/ic_quality_sample_85_percent.png",   Configuration=PredefinedCompressionConfiguration.High},
			new SliderHelper {Image="../Resources/ic_quality_sample_70_percent.png",   Configuration=PredefinedCompressionConfiguration.Medium},
			new SliderHelper {Image="../Resources/ic_quality_sample_50_percent.png",   Configuration=PredefinedCompressionConfiguration.Low},
			new SliderHelper {Image="../Resources/ic_quality_sample_30_percent.png",   Configuration=PredefinedCompressionConfiguration.Minimum},
		};


		public ProfilePDFCompressViewModel(SettingsModel model) {
			model_ = model;

			// UpdateSlider is handed to every builder call as the callback for that proxy.
			ProxyFrameworkElement.Builder( ref Slider0CompressionType , "ProfilePDFCompressSlider0CompressionType" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider0FileSize , "ProfilePDFCompressSlider0FileSize" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider0ImageQuality , "ProfilePDFCompressSlider0ImageQuality" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider0Optimized , "ProfilePDFCompressSlider0Optimized" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider1CompressionType , "ProfilePDFCompressSlider1CompressionType" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider1FileSize , "ProfilePDFCompressSlider1FileSize" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider1ImageQuality , "ProfilePDFCompressSlider1ImageQuality" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider1Optimized , "ProfilePDFCompressSlider1Optimized" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider2CompressionType , "ProfilePDFCompressSlider2CompressionType" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider2FileSize , "ProfilePDFCompressSlider2FileSize" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider2ImageQuality , "ProfilePDFCompressSlider2ImageQuality" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider2Optimized , "ProfilePDFCompressSlider2Optimized" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider3CompressionType , "ProfilePDFCompressSlider3CompressionType" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider3FileSize , "ProfilePDFCompressSlider3FileSize" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider3ImageQuality , "ProfilePDFCompressSlider3ImageQuality" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider3Optimized , "ProfilePDFCompressSlider3Optimized" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider4CompressionType , "ProfilePDFCompressSlider4CompressionType" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider4FileSize , "ProfilePDFCompressSlider4FileSize" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider4ImageQuality , "ProfilePDFCompressSlider4ImageQuality" , UpdateSlider, false );
			ProxyFrameworkElement.Builder( ref Slider4Optimized , "ProfilePDFCompressSlider4Optimized" , UpdateSlider, false );

			// Runs once after all twenty fields are assigned, since UpdateSlider dereferences
			// every one of them; this fills SliderData before the first binding read.
			UpdateSlider();
		}

		/// <summary>
		/// Mirrors the page's visibility onto all twenty proxies; called from
		/// ProfilePDFCompress.PageIsVisibleChanged.
		/// </summary>
		public void SetVisibility( bool Value ) {
			Slider0CompressionType.IsVisible = Value;
			Slider0FileSize.IsVisible = Value;
			Slider0ImageQuality.IsVisible = Value;
			Slider0Optimized.IsVisible = Value;
			Slider1CompressionType.IsVisible = Value;
			Slider1FileSize.IsVisible = Value;
			Slider1ImageQuality.IsVisible = Value;
			Slider1Optimized.IsVisible = Value;
			Slider2CompressionType.IsVisible = Value;
			Slider2FileSize.IsVisible = Value;
			Slider2ImageQuality.IsVisible = Value;
			Slider2Optimized.IsVisible = Value;
			Slider3CompressionType.IsVisible = Value;
			Slider3FileSize.IsVisible = Value;
			Slider3ImageQuality.IsVisible = Value;
			Slider3Optimized.IsVisible = Value;
			Slider4CompressionType.IsVisible = Value;
			Slider4FileSize.IsVisible = Value;
			Slider4ImageQuality.IsVisible = Value;
			Slider4Optimized.IsVisible = Value;
		}

		public int SliderValue {
			get {
				// The stored profile must be 0 to 4: any other value gives a position outside
				// SliderData and the List indexer throws in FileSize and the other text
				// properties.
				int val = (int) model_.GetProperty( "CompressionProfile" ).asEnum<CompressionProfile>();

				//Updates sliders values
				OnPropertyChanged( "ColorDPI" );
				OnPropertyChanged( "GrayDPI" );
				OnPropertyChanged( "MonochromeDPI" );
				OnPropertyChanged( "SelectedCustomColorDPI" );
				OnPropertyChanged( "SelectedCustomGrayDPI" );
				OnPropertyChanged( "SelectedCustomMonochromeDPI" );
				OnPropertyChanged( "SelectedColorCompression" );
				OnPropertyChanged( "SelectedGrayCompression" );
				OnPropertyChanged( "SelectedMonoCompression" );
				OnPropertyChanged( "SelectedJPEGCompression" );

				// Example: profile 1 gives position 3, which selects SliderData[3], the Low
				// preset.
				val = 4 - val;

				return val;
			}
			set {
				// Inverts back before storing: position 0 (leftmost, Maximum) is saved as profile
				// 4.
				model_.SetProperty<CompressionProfile>( "CompressionProfile", (CompressionProfile) (4 - value) );

				// These five properties depend on SliderValue, so they are notified only after the
				// new profile is stored.
				OnPropertyChanged( "FileSize" );
				OnPropertyChanged( "CompressionType" );
				OnPropertyChanged( "ImageQuality" );
				OnPropertyChanged( "Optimized" );
				OnPropertyChanged( "ImageSlider" );

				//Updates sliders values
				OnPropertyChanged( "ColorDPI" );
				OnPropertyChanged( "GrayDPI" );
				OnPropertyChanged( "MonochromeDPI" );
				OnPropertyChanged( "SelectedCustomColorDPI" );
				OnPropertyChanged( "SelectedCustomGrayDPI" );
				OnPropertyChanged( "SelectedCustomMonochromeDPI" );
				OnPropertyChanged( "SelectedColorCompression" );
				OnPropertyChanged( "SelectedGrayCompression" );
				OnPropertyChanged( "SelectedMonoCompression" );
				OnPropertyChanged( "SelectedJPEGCompression" );

			}
		}

		/// <summary>
		/// Like the four below, reads SliderValue on each call, so it always shows the entry for
		/// the stored profile.
		/// </summary>
		public string FileSize {
			get {
				return SliderData[SliderValue].FileSize;
			}
		}
		public string CompressionType {
			get {
				return SliderData[SliderValue].CompressionType;
			}
		}
		public string ImageQuality {
			get {
				return SliderData[SliderValue].ImageQuality;
			}
		}
		public string Optimized {
			get {
				return SliderData[SliderValue].Optimized;
			}
		}
		public string ImageSlider {
			get {
				return SliderData[SliderValue].Image;
			}
		}

		public int ColorDPI {
			get {
				return 0; //doesn't matter, it's just to be considered on the XAML
			}
			set {
			}
		}
		public int GrayDPI {
			get {
				return 0; //doesn't matter, it's just to be considered on the XAML
			}
			set {
			}
		}
		public int MonochromeDPI {
			get {
				return 0; //doesn't matter, it's just to be considered on the XAML
			}
			set {
			}
		}

		public int SelectedColorCompression {
			get {
				return 0; // doesn't matter, it's just to be considered on ItemSource
			}
			set {
			}
		}
		public int SelectedGrayCompression {
			get {
				return 0; // doesn't matter, it's just to be considered on ItemSource
			}
			set {
			}
		}
		public int SelectedMonoCompression {
			get {
				return 0; // doesn't matter, it's just to be considered on ItemSource
			}
			set {
			}
		}
		public int SelectedJPEGCompression {
			get {
				return 0; // doesn't matter, it's just to be considered on ItemSource
			}
			set {
			}
		}

		/// <summary>
		/// Item lists for the compression dropdowns from EnumUtils.GetEnumerableOf; gray
		/// compression uses the ColorImageCompression type, so it shares this list rather than
		/// having its own.
		/// </summary>
		public IEnumerable<string> ColorImageCompressionStrings {
			get {
				return EnumUtils.GetEnumerableOf<ColorImageCompression>( null );
			}
		}
		public IEnumerable<string> MonochromeCompressionStrings {
			get {
				return EnumUtils.GetEnumerableOf<MonochromeImageCompression>( null );
			}
		}
		public IEnumerable<string> JPEGCompressionStrings {
			get {
				return EnumUtils.GetEnumerableOf<JPEGCompression>( null );
			}
		}

		/// <summary>
		/// Backed by "CompressionFineTune"; the setter notifies the three custom-DPI flags because
		/// each of their getters ANDs with this value.
		/// </summary>
		public bool SelectedManualCompression {
			get {
				return model_.GetProperty( "CompressionFineTune" ).asBool();
			}
			set {
				model_.SetProperty( "CompressionFineTune", value );
				OnPropertyChanged( "SelectedCustomColorDPI" );
				OnPropertyChanged( "SelectedCustomGrayDPI" );
				OnPropertyChanged( "SelectedCustomMonochromeDPI" );
			}
		}

		/// <summary>
		/// True only when manual compression is on and either the holder flag is set or ColorDPI
		/// differs from 150; gray uses the same 150 and monochrome uses 300.
		/// </summary>
		public bool SelectedCustomColorDPI {
			get {
				return ( SelectedManualCompression && ColorDPIHolder ) || ( SelectedManualCompression && ColorDPI != 150 );
			}
			set {
				// Switching from custom to non-custom writes 150 back before the flag is cleared;
				// the check must read the old flag value, so the order of these steps matters.
				if( ColorDPIHolder && !value ) {
					ColorDPI = 150;
				}
				ColorDPIHolder = value;
			}
		}
		public bool SelectedCustomGrayDPI {
			get {
				return ( SelectedManualCompression && GrayDPIHolder ) || ( SelectedManualCompression && GrayDPI != 150 );
			}
			set {
				if( GrayDPIHolder && !value ) {
					GrayDPI = 150;
				}
				GrayDPIHolder = value;
			}
		}
		public bool SelectedCustomMonochromeDPI {
			get {
				return ( SelectedManualCompression && MonochromeDPIHolder ) || ( SelectedManualCompression && MonochromeDPI != 300 );
			}
			set {
				if( MonochromeDPIHolder && !value ) {
					MonochromeDPI = 300;
				}
				MonochromeDPIHolder = value;
			}
		}
	}

	public partial class ProfilePDFCompress: UserControl {
		/// <summary>
		/// DataContext is set before InitializeComponent so bindings created while the XAML loads
		/// resolve against the view model.
		/// </summary>
		public ProfilePDFCompress(SettingsModel model) {
			var vm = new ProfilePDFCompressViewModel( model );
			DataContext = vm;
			
			// Must run before the Items.Add calls below, which use the combo boxes it creates;
			// each of the three boxes then gets 100 to 400 in steps of 50.
			InitializeComponent();

			#region Dropdown Menus
			//Dropdown menus
			colorDPI.Items.Add( 100 ); //low
			colorDPI.Items.Add( 150 ); //medium
			colorDPI.Items.Add( 200 ); //high
			colorDPI.Items.Add( 250 ); //max
			colorDPI.Items.Add( 300 ); //custom
			colorDPI.Items.Add( 350 ); //custom
			colorDPI.Items.Add( 400 ); //custom

			grayDPI.Items.Add( 100 ); //low
			grayDPI.Items.Add( 150 ); //medium
			grayDPI.Items.Add( 200 ); //high
			grayDPI.Items.Add( 250 ); //max
			grayDPI.Items.Add( 300 ); //custom
			grayDPI.Items.Add( 350 ); //custom
			grayDPI.Items.Add( 400 ); //custom

			twocolDPI.Items.Add( 100 ); //low
			twocolDPI.Items.Add( 150 ); //medium
			twocolDPI.Items.Add( 200 ); //high
			twocolDPI.Items.Add( 250 ); //max
			twocolDPI.Items.Add( 300 ); //custom
			twocolDPI.Items.Add( 350 ); //custom
			twocolDPI.Items.Add( 400 ); //custom
			#endregion
		}

		/// <summary>
		/// Forwards visibility changes to the view model; the "as" cast yields null if DataContext
		/// holds another type, and the next line then throws.
		/// </summary>
		private void PageIsVisibleChanged( object sender , System.Windows.DependencyPropertyChangedEventArgs e ) {
			var viewModel = this.DataContext as ProfilePDFCompressViewModel;
			viewModel.SetVisibility(IsVisible);
		}
	}
}
