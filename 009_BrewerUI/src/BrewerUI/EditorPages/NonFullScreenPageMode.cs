using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// This enum only exists for the advanced settings (Profile.General.Advanced.DisplayAction = ( none | outlines | thumbs | .. | ..).
    /// </summary>
    public enum NonFullScreenPageMode
    {
        /// <summary>
        /// No mode.
        /// </summary>
        [LocalizedDescription("ProfileDisplayUseNone", typeof(NonFullScreenPageMode))]
        UseNone, 
        /// <summary>
        /// Display the list of outlines (bookmarks).
        /// </summary>
        [LocalizedDescription("ProfileDisplayUseOutlines", typeof(NonFullScreenPageMode))]
        UseOutlines,
        /// <summary>
        /// Display the list of thumbnails.
        /// </summary>
        [LocalizedDescription("ProfileDisplayUseThumbs", typeof(NonFullScreenPageMode))]
        UseThumbs,
        /// <summary>
        /// Display optional content.
        /// </summary>
        [LocalizedDescription("ProfileDisplayUseOC", typeof(NonFullScreenPageMode))]
        UseOC,
        /// <summary>
        /// Display embedded attachments.
        /// </summary>
        [LocalizedDescription("ProfileDisplayUseAttachments", typeof(NonFullScreenPageMode))]
        UseAttachments,
    };
}
