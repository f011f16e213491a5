/*
 * WPF value converter that reports every filename as valid; converting back throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrewerUI
{
    internal sealed class IsValidFilenameConverter : IValueConverter
    {
        /// <summary>
        /// Returns true for any value, including null.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return true;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
