/*
 * Shows the address-detection page. Its view model copies six values from the shared settings when
 * it is built and records a hash of them. Changed compares the current hash with that recorded
 * one, and Save writes the six values back to the settings. Save never re-records the hash, so
 * Changed still returns true after a save. The settings window depends on this: it saves the
 * visible page first and then asks whether this page changed, to decide whether to restart the
 * application.
 */
using System.Windows;
using System.Windows.Controls;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Interaction logic for AddressDetection.xaml
    /// </summary>
    public partial class AddressDetection : UserControl
    {
        public AddressDetection()
        {
            DataContext = new AddressDetectionViewModel();

            InitializeComponent();
        }
    }

    public class AddressDetectionViewModel : ViewModelBase, ISettingsSaver
    {
        /// <summary>
        /// This hash is recorded only once, in the constructor, so every later comparison is
        /// against the values the page opened with.
        /// </summary>
        private int InitialConfigurationHash;
        private SettingsManager Manager;

        public AddressDetectionViewModel()
        {
            this.Manager = SettingsManager.Instance;

            this.CheckMask = this.Manager.Settings.CheckMask;
            this.AutoPositionAddresses = this.Manager.Settings.AutoPositionAddresses;
            this.UseOCRAsFallback = this.Manager.Settings.UseOCRAsFallback;
            this.AutoDetectLeftMargin = this.Manager.Settings.AutoDetectLeftMargin;
            this.UseOriginalFontFamily = this.Manager.Settings.UseOriginalFontFamily;
            this.UseAIAddressRecognition = this.Manager.Settings.UseAIAddressRecognition;

            // The hash must be taken after all six properties are loaded, or Changed would report
            // an edit the user never made.
            this.InitialConfigurationHash = this.GetCurrentHash();
        }

        public string CheckMask { get; set; }
        public bool AutoPositionAddresses { get; set; }
        public bool UseOCRAsFallback { get; set; }
        public bool AutoDetectLeftMargin { get; set; }
        public bool UseOriginalFontFamily { get; set; }
        public bool UseAIAddressRecognition { get; set; }

        public bool Changed()
        {
            return this.GetCurrentHash() != this.InitialConfigurationHash;
        }

        public void Save()
        {
            this.Manager.Settings.CheckMask = this.CheckMask;
            this.Manager.Settings.AutoPositionAddresses = this.AutoPositionAddresses;
            this.Manager.Settings.UseOCRAsFallback = this.UseOCRAsFallback;
            this.Manager.Settings.AutoDetectLeftMargin = this.AutoDetectLeftMargin;
            this.Manager.Settings.UseOriginalFontFamily = this.UseOriginalFontFamily;
            this.Manager.Settings.UseAIAddressRecognition = this.UseAIAddressRecognition;
        }

        private int GetCurrentHash()
        {
            // The value is the mask's hash code plus a distinct bit for each option that is set.
            // CheckMask is dereferenced, so a null mask from the settings throws both here and in
            // the constructor.
            return this.CheckMask.GetHashCode()
                    + (this.AutoPositionAddresses ? 1 : 0)
                    + (this.UseOCRAsFallback ? 2 : 0)
                    + (this.AutoDetectLeftMargin ? 4 : 0)
                    + (this.UseOriginalFontFamily ? 8 : 0)
                    + (this.UseAIAddressRecognition ? 16 : 0);
        }
    }
}
