/*
 * Reports whether a date lies fewer than DaysMargin whole days ahead; past dates always qualify.
 */
using System;

namespace FensaTo.Utils
{
    public static class DateUtils
    {
        public static int DaysMargin = 2;

        public static bool IsDayClose(DateTime Date)
        {
            return (Date.ToUniversalTime() - DateTime.UtcNow).Days < DaysMargin;
        }
    }
}
