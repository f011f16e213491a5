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
    /// This enum only exists for the advanced settings (Profile.General.Advanced.PageLayoutStationeryPosition = ( background | foreground ).
    /// </summary>
    public enum StationeryPosition
    {
        /// <summary>
        /// Stationery shown in background.
        /// </summary>
        Background,
        /// <summary>
        /// Stationery shown in foreground.
        /// </summary>
        Foreground
    };

    /// <summary>
    /// This enum only exists for the advanced settings (Profile.General.Advanced.PageLayoutStationeryRepetition = ( MultiUseAll | MultiUseFirst | SingleUse | RespectiveUse | Off ).
    /// </summary>
    public enum StationeryRepetition
    {
        /// <summary>
        /// Use the first page for output of all pages.
        /// </summary>
        [LocalizedDescription("ProfileStationeryRepetitionRepeatFirstPage", typeof(StationeryRepetition))]
        FirstOnAll,
        /// <summary>
        /// Use the first page for output of the first page without repetition, the second page for output of the rest of the pages.
        /// </summary>
        [LocalizedDescription("ProfileStationeryRepetitionFirstDifferent", typeof(StationeryRepetition))]
        FirstOnFirstSecondOnRest,
        /// <summary>
        /// Use the first page for output of the first page only
        /// </summary>
        [LocalizedDescription("ProfileStationeryRepetitionNo", typeof(StationeryRepetition))]
        FirstOnFirst,
        /// <summary>
        /// Use the pages of the stationery one-to-one for output, i.e. use the first page for output of the first page, the second page for output of the second page etc.
        /// </summary>
        [LocalizedDescription("ProfileStationeryRepetitionRespective", typeof(StationeryRepetition))]
        EveryOnEvery
    }
}
