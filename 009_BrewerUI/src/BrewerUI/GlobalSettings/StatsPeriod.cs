/*
 * Statistics period with localized labels; All is 0, so it is the default value.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.GlobalSettings
{
    public enum StatsPeriod
    {
        [LocalizedDescription("SettingsStatisticsPeriodAll", typeof(StatsPeriod))]
        All,
        [LocalizedDescription("SettingsStatisticsPeriodYear", typeof(StatsPeriod))]
        Year
    }
}
