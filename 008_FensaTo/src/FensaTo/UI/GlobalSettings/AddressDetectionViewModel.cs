/*
 * Holds the address detection options. The constructor copies them from Manager.Settings and takes
 * a hash snapshot, Changed compares against that snapshot, and Save writes the options back and
 * derives ForceManualPrint from them.
 */
using System;
using Alvavex.Wrappers;
using FensaTo.Utils;

namespace FensaTo.UI.GlobalSettings
{
    public class AddressDetectionViewModel : ViewModelBase, ISettingsSaver
    {
        private int InitialConfigurationHash = 0;
        private SettingsManager Manager = SettingsManager.Instance;
        public AddressDetectionViewModel()
        {
            AutoPositionAddresses = Manager.Settings.AutoPrint;
            // When manual printing was forced, the mask is shown empty instead of the stored one.
            CheckMask = Manager.Settings.ForceManualPrint ? "" : Manager.Settings.CheckMask;
            ManualCheckmask = Manager.Settings.ManualCheckmask;
            UseOCRAsFallback = Manager.Settings.UseOCRAsFallback;
            AutoDetectLeftMargin = Manager.Settings.AutoDetectLeftMargin;
            UseOriginalFontFamily = Manager.Settings.UseOriginalFontFamily;
            UseAIAddressDetection = Manager.Settings.UseAIAddressDetection;
            InitialConfigurationHash = GetCurrentHash();
        }
        public bool AutoPositionAddresses { get; set; }
        public string CheckMask { get; set; }
        public string ManualCheckmask { get; set; }
        public bool UseOCRAsFallback { get; set; }
        public bool AutoDetectLeftMargin { get; set; }
        public bool UseOriginalFontFamily { get; set; }
        public bool UseAIAddressDetection { get; set; }
        public bool Changed()
        {
            return GetCurrentHash() != InitialConfigurationHash;
        }
        public void Save()
        {
            // The comparison with the features' default mask ignores case, so a mask that differs
            // only in letter case counts as the default.
            bool IsUsingDefaultCheckmask = string.Compare(CheckMask, Manager.Settings.Features.CheckMask, StringComparison.OrdinalIgnoreCase) == 0;
            // Manual printing is forced only when automatic positioning is on and the mask is not
            // the default; reopening the page then shows an empty mask.
            Manager.Settings.ForceManualPrint = (AutoPositionAddresses && !IsUsingDefaultCheckmask);
            Manager.Settings.AutoPrint = AutoPositionAddresses;
            Manager.Settings.CheckMask = CheckMask;
            Manager.Settings.ManualCheckmask = ManualCheckmask;
            Manager.Settings.UseOCRAsFallback = UseOCRAsFallback;
            Manager.Settings.AutoDetectLeftMargin = AutoDetectLeftMargin;
            Manager.Settings.UseOriginalFontFamily = UseOriginalFontFamily;
            Manager.Settings.UseAIAddressDetection = UseAIAddressDetection;
        }
        /// <summary>
        /// Sum of every option's hash; Save does not retake it, so Changed keeps comparing against
        /// the values loaded when the view model was built.
        /// </summary>
        private int GetCurrentHash()
        {
            return AutoPositionAddresses.GetHashCode()
                + CheckMask.GetHashCode()
                + ManualCheckmask.GetHashCode()
                + UseOCRAsFallback.GetHashCode()
                + AutoDetectLeftMargin.GetHashCode()
                + UseOriginalFontFamily.GetHashCode()
                + UseAIAddressDetection.GetHashCode();
        }
    }
}
