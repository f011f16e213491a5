/*
 * True for past dates and for dates under two whole days ahead.
 */
using System;

namespace Alvavex.UI
{
    public static class DateUtils
    {
        public static bool IsDayClose(DateTime Date)
        {
            return (Date.ToUniversalTime() - DateTime.UtcNow).Days < 2;
        }
    }
}
