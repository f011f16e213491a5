/*
 * Dates as whole days since 1 January 1970 (UTC), the form in which the feedback's last closing
 * is stored in the settings.
 */
using System;

namespace BrewerUI.Utils
{
    public static class DateUtils
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Today, in days since 1970.
        /// </summary>
        public static int GetDaysSince1970() => (int)(DateTime.UtcNow - Epoch).TotalDays;

        /// <summary>
        /// The days that have passed since the given day (itself in days since 1970).
        /// </summary>
        public static int GetDaysSince1970(int Day) => GetDaysSince1970() - Day;
    }
}
