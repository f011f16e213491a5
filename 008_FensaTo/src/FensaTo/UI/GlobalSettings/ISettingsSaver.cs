namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Defines the settings required to be stored globally for a process
    /// </summary>
    interface ISettingsSaver
    {
        /// <summary>
        /// Returns true if the LocalSettings values do not match and SaveSettings is required.
        /// </summary>
        bool Changed();

        /// <summary>
        /// Save LocalSettings into GlobalSettings.
        /// </summary>
        void Save();
    }
}
