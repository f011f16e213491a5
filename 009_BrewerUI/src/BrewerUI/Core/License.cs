namespace BrewerUI
{
    /// <summary>
    /// The licence the engine reports (SettingsConnector.getLicense).
    /// </summary>
    public class License
    {
        public string User { get; set; } = "";
        public string Key { get; set; } = "";
        public bool IsBase { get; set; }
        public bool IsBusiness { get; set; }
        public bool IsServer { get; set; }
        public bool IsMarkup { get; set; }
        public bool IsAPI { get; set; }
        public bool IsFormfields { get; set; }

        /// <summary>
        /// The PDF toolbox licence that the summary's jobs are given: none ships here, so the
        /// toolbox answers unlicensed.
        /// </summary>
        public static string LicenseCompany() => "";

        public static string LicenseValue() => "";
    }
}
