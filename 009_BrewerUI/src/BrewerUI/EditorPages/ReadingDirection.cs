using System.Linq;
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
    /// This enum only exists for the advanced settings (Profile.General.Advanced.PageLayoutReadingDirection = ( L2R | R2L ).
    /// </summary>
    public enum ReadingDirection
    {
        /// <summary>
        /// Text direction is from left to right (common).
        /// </summary>
        [LocalizedDescription("ProfileDisplayL2R", typeof(ReadingDirection))]
        L2R,
        /// <summary>
        /// Text direction is from right to left; text flows right to left, the page number positions are reversed.
        /// </summary>
        [LocalizedDescription("ProfileDisplayR2L", typeof(ReadingDirection))]
        R2L
    }
}
