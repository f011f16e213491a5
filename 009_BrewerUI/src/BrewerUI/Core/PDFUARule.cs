using System;

namespace BrewerUI.Utils
{
    /// <summary>
    /// One accessible-PDF rule of PDFUAHelper: the profile key it reads, the localization key of
    /// the reason it fails, the check and the repairs. A rule without a check always passes.
    /// </summary>
    public class PDFUARule
    {
        public string Key { get; set; }
        public string ReasonKey { get; set; }
        public Func<SettingsConnector, string, bool> IsValid { get; set; } = (Connector, ProfileId) => true;
        public Action<SettingsConnector, string> Fix { get; set; } = (Connector, ProfileId) => { };
        public Action<SettingsConnector> FixCurrent { get; set; } = Connector => { };
    }
}
