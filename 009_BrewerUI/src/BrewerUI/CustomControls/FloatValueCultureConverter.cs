/*
 * Converts a bound value to text with ToString and back with float.Parse, both using the thread's
 * current culture rather than the culture argument. Text that isn't a number makes ConvertBack
 * throw FormatException.
 */
using Alvavex.UI.CommonStyle;
using System;
using System.Windows.Data;

namespace BrewerUI.CustomControls
{
    public class FloatValueCultureConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.ToString();
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return float.Parse(value.ToString());
        }
    }
}
