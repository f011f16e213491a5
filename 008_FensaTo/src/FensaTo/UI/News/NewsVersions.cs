namespace FensaTo.UI.News
{
    /// <summary>
    /// Markers are compared by position, so new versions belong before ALWAYS, keeping the two
    /// special markers last.
    /// </summary>
    public enum NewsVersions
    {
        /// <summary>
        /// No news for this release and/or client system.
        /// </summary>
        NONE,
        /// <summary>
        /// The release was developed and tested using the 3.11.0 version of the FB Client.
        /// </summary>
        VER_3_11_0,
        /// <summary>
        /// The release was developed and tested using the 4.0.0 version of the FB Client.
        /// </summary>
        VER_4_0_0,
        /// <summary>
        /// The release was developed and tested using the 4.2.0 version of the FB Client.
        /// </summary>
        VER_4_2_0,
        /// <summary>
        /// The release was developed and tested using the 4.3.0 version of the FB Client.
        /// </summary>
        VER_4_3_0,
        /// <summary>
        /// The release was developed and tested using the 4.4.0 version of the FB Client.
        /// </summary>
        VER_4_4_0,
        /// <summary>
        /// The release was developed and tested using the 4.5.0 version of the FB Client.
        /// </summary>
        VER_4_5_0,
        /// <summary>
        /// The release was developed and tested using the 4.6.0 version of the FB Client.
        /// </summary>
        VER_4_6_0,
        /// <summary>
        /// The release was developed and tested using the 4.7.0 version of the FB Client.
        /// </summary>
        VER_4_7_0,
        /// <summary>
        /// The release was developed and tested using the 4.8.0 version of the FB Client.
        /// </summary>
        VER_4_8_0,
        /// <summary>
        /// The release was developed and tested using the 4.9.0 version of the FB Client.
        /// </summary>
        VER_4_9_0,
        /// <summary>
        /// The release was developed and tested using the 4.11.0 version of the FB Client.
        /// </summary>
        VER_4_11_0,
        /// <summary>
        /// Always display this news, no matter what the config file says.
        /// </summary>
        ALWAYS,
        /// <summary>
        /// Never display this news, and set the config file to tell the program never to display it again.
        /// </summary>
        NEVER,
    }
}
