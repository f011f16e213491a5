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
    /// This enum only exists for the advanced settings (Profile.General.Advanced.PageNumberFormat = ( classic | dashed | fraction | squarebrackets | curlybrackets | anglebrackets ).
    /// </summary>
    public enum PageNumberFormat
    {
        /// <summary>
        /// Standard page number format: n
        /// </summary>
        [LocalizedDescription("ProfilePageNumberFormatClassic", typeof(PageNumberFormat))]
        Classic,
        /// <summary>
        /// Page number format "-n-"
        /// </summary>
        [LocalizedDescription("ProfilePageNumberFormatDashed", typeof(PageNumberFormat))]
        Dashed,
        /// <summary>
        /// Page number format "n/N"
        /// </summary>
        [LocalizedDescription("ProfilePageNumberFormatFraction", typeof(PageNumberFormat))]
        Fraction,
        /// <summary>
        /// Page number format "[n]"
        /// </summary>
        [LocalizedDescription("ProfilePageNumberFormatSquareBrackets", typeof(PageNumberFormat))]
        SquareBrackets,
        /// <summary>
        /// Page number format "{n}"
        /// </summary>
        [LocalizedDescription("ProfilePageNumberFormatCurlyBrackets", typeof(PageNumberFormat))]
        CurlyBrackets,
        /// <summary>
        /// Page number format "&lt;n&gt;"
        /// </summary>
        [LocalizedDescription("ProfilePageNumberFormatAngleBrackets", typeof(PageNumberFormat))]
        AngleBrackets
    }
}
