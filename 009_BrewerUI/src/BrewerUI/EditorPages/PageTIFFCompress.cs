/*
 * Binds the TIFF compression page to its view model and keeps the slider's accessible name
 * current. That name joins the resolution, quality and optimization label texts with the view
 * model's DPI, ImageQuality and Optimized values. It is built once in the constructor and again on
 * every slider change.
 */
namespace BrewerUI.EditorPages
{
    using System.Windows.Controls;
    using System.Windows.Automation;
    using System.Windows.Data;
    using Localization;
    using System.Windows;

    /// <summary>
    /// Interaction logic for PageTIFFCompress.xaml
    /// </summary>
    public partial class PageTIFFCompress : UserControl, ProfileEditor.IProfilePage
    {
        private ProfileSettingsTIFFCompressionViewModel VM;

        /// <summary>
        /// Set only after InitializeComponent, so ValueChanged raised while the XAML applies the
        /// slider's starting value is ignored.
        /// </summary>
        private bool UIinitialized;
        private IValueConverter DpiToDefaultTagConverter;

        public PageTIFFCompress(ProfileSettingsTIFFCompressionViewModel VM)
        {
            this.VM = VM;
            DataContext = VM;
            InitializeComponent();
            UIinitialized = true;
            AutomationProperties.SetName(SliderCompress, ProfileTIFFCompressResolution.Content?.ToString()+Strings.Space()+VM.DPI+Strings.Comma()+ProfileTIFFCompressImageQuality.Content?.ToString() + Strings.Space() + VM.ImageQuality + Strings.PageTIFFCompress_OptimizedFor() + ProfileTIFFCompressOptFor.Content?.ToString()+VM.Optimized);
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (UIinitialized)
            {
                AutomationProperties.SetName(SliderCompress, ProfileTIFFCompressResolution.Content?.ToString() + Strings.Space() + VM.DPI + Strings.Comma() + ProfileTIFFCompressImageQuality.Content?.ToString() + Strings.Space() + VM.ImageQuality + Strings.PageTIFFCompress_OptimizedFor() + ProfileTIFFCompressOptFor.Content?.ToString() + VM.Optimized);
                // Keeps keyboard focus on the slider after each change.
                SliderCompress.Focus();
            }
        }

        public string LocalizedTitle => VM.LocalizedTitle;
    }
}
