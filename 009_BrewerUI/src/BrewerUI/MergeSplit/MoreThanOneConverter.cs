/*
 * Reports whether a bound integer is greater than one for one-way bindings; any non-integer value
 * gives false.
 */
using System;
using System.Windows.Data;

namespace BrewerUI.MergeSplit;

class MoreThanOneConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // A boxed int of 1, 0 or a negative value gives false.
        if (value is int intValue)
        {
            return intValue > 1;
        }
        return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
