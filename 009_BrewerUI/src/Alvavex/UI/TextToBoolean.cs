/*
 * Converter that reports whether a bound value is a non-empty string, for flags that show whether
 * text is present; conversion back is refused.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Alvavex.UI
{
    public class TextToBoolean : IValueConverter
    {

        #region IValueConverter

        /// <summary>
        /// Null, non-string values and the empty string give false. A string of only spaces counts
        /// as present and gives true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string SourceAsString && !String.IsNullOrEmpty(SourceAsString))
            {
                return true; //SUCCESS
            }
            else
            {
                return false;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //suppress return of source value
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
