using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// This enum only exists for the advanced settings (Profile.General.Advanced.DisplayAction = ( none | outlines | thumbs | oc | attachments | fulscreen ).
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName")]
    public enum OpenMode
    {
        /// <summary>
        /// Values follow declaration order from zero, so inserting or reordering members changes
        /// any stored or mapped number.
        /// </summary>
        UseNone,
        UseOutlines,
        UseThumbs,
        UseOC,
        UseAttachments,
        FullScreen,
        // The mode the display card writes when full screen is off.
        Standard = UseNone
    };
}
