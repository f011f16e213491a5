using System;

namespace BrewerUI.ProfileEditor
{
    #region Save location
    // Save Location Mode
    public enum SaveLocation
    {
        // last used path
        Last,
        // user documents
        Documents,
        // predefined path
        Predefined,
        /// <summary>
        /// Desktop and Memory follow Predefined as values three and four.
        /// </summary>
        Desktop,

        Memory,
    };
    #endregion
}
