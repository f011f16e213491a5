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
    /// This enum only exists for the advanced settings (Profile.General.Advanced.OpenLayout = ( SinglePage | OneColumn TwoColumnLeft | TwoColumnRight | TwoPageLeft | TwoPageRight ).
    /// </summary>
    public enum OpenLayout
    {
        /// <summary>
        /// Display a single page.
        /// </summary>
        [LocalizedDescription("ProfileDisplaySinglePage", typeof(OpenLayout))]
        SinglePage, 
        /// <summary>
        /// Display pages in one column.
        /// </summary>
        [LocalizedDescription("ProfileDisplaySinglePageColumn", typeof(OpenLayout))]
        OneColumn, 
        /// <summary>
        /// Display the pages in two columns, with odd-numbered pages on the left.
        /// </summary>
        [LocalizedDescription("ProfileDisplayTwoColumnLeft", typeof(OpenLayout))]
        TwoColumnLeft,
        /// <summary>
        /// Display the pages in two columns, with odd-numbered pages on the right.
        /// </summary>
        [LocalizedDescription("ProfileDisplayTwoColumnRight", typeof(OpenLayout))]
        TwoColumnRight, 
        /// <summary>
        /// Display the pages two at a time, with odd-numbered pages on the left.
        /// </summary>
        [LocalizedDescription("ProfileDisplayTwoPageLeft", typeof(OpenLayout))]
        TwoPageLeft,
        /// <summary>
        /// Display the pages two at a time, with odd-numbered pages on the right.
        /// </summary>
        [LocalizedDescription("ProfileDisplayTwoPageRight", typeof(OpenLayout))]
        TwoPageRight
    };
}
