using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using BrewerUI.Localization;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// This enum only exists for the advanced settings (Profile.General.Advanced.OpenSize = ( standard | fit | fih ).
    /// </summary>
    public enum OpenSize
    {
        /// <summary>
        /// Display the pages in a standard sized viewer.
        /// </summary>
        [LocalizedDescription("ProfileDisplayStandard", typeof(OpenSize))]
        Standard,
        /// <summary>
        /// Shrink the viewer to the size of the first page being displayed and exclude all toolbars and scroll bars. If the option to show the outlines, thumbnails or attachment panels is set, the newly sized viewer fits the whole screen. 
        /// </summary>
        [LocalizedDescription("ProfileDisplayFit", typeof(OpenSize))]
        Fit,
        /// <summary>
        /// Maximize both the width and the height of the page as the viewer resizes to display the first page, including the toolbars, menu bar, window title. It is allowed that horizontal scroll bar may appear.  
        /// </summary>
        [LocalizedDescription("ProfileDisplayFitH", typeof(OpenSize))]
        FitH,
    };
}
