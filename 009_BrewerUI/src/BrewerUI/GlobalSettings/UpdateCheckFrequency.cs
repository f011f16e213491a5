/*
 * Update check interval with localized labels. Never is 0, so an uninitialized value means Never.
 * The remaining members follow in order of growing interval.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.GlobalSettings
{
    public enum UpdateCheckFrequency
    {
        [LocalizedDescription("UpdateCheckFrequencyNever", typeof(UpdateCheckFrequency))]
        Never,
        [LocalizedDescription("UpdateCheckFrequencyDaily", typeof(UpdateCheckFrequency))]
        Daily,
        [LocalizedDescription("UpdateCheckFrequencyWeekly", typeof(UpdateCheckFrequency))]
        Weekly,
        [LocalizedDescription("UpdateCheckFrequencyMonthly", typeof(UpdateCheckFrequency))]
        Monthly
    }
}
