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
            // A mask still shown empty while manual printing was forced keeps the stored mask.
            string SavedCheckMask = (Manager.Settings.ForceManualPrint && string.IsNullOrEmpty(CheckMask)) ? Manager.Settings.CheckMask : CheckMask;
            bool IsUsingDefaultCheckmask = string.Compare(SavedCheckMask, Manager.Settings.Features.CheckMask, StringComparison.OrdinalIgnoreCase) == 0;
            // Manual printing is forced only when automatic positioning is on and the mask is not
            // the default; reopening the page then shows an empty mask.
            Manager.Settings.ForceManualPrint = (AutoPositionAddresses && !IsUsingDefaultCheckmask);
            Manager.Settings.AutoPrint = AutoPositionAddresses;
            Manager.Settings.CheckMask = SavedCheckMask;
            Manager.Settings.ManualCheckmask = ManualCheckmask;
            Manager.Settings.UseOCRAsFallback = UseOCRAsFallback;
            Manager.Settings.AutoDetectLeftMargin = AutoDetectLeftMargin;
            Manager.Settings.UseOriginalFontFamily = UseOriginalFontFamily;
            Manager.Settings.UseAIAddressDetection = UseAIAddressDetection;
        }
        /// <summary>
        /// Position-weighted hash of every option, so two switched options do not cancel out; Save
        /// does not retake it, so Changed keeps comparing against the values loaded when the view
        /// model was built.
        /// </summary>
        private int GetCurrentHash()
        {
            return (AutoPositionAddresses, CheckMask, ManualCheckmask, UseOCRAsFallback,
                AutoDetectLeftMargin, UseOriginalFontFamily, UseAIAddressDetection).GetHashCode();
        }
    }
}
