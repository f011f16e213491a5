/*
 * Multi-binding converter that yields true when the first bound number is less than the second.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Data;

namespace Alvavex.Wrappers.UserControls
{
    public class IsLessThanConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any count other than two gives false.
            if (values.Length != 2)
                return false;

            long Value1 = 0;
            long Value2 = 0;

            // Values that are neither int nor long, such as null or a double, count as 0, so {5,
            // null} compares 5 < 0 and gives false.
            if (values[0] is int)
                Value1 = (int)values[0];
            else if (values[0] is long)
                Value1 = (long)values[0];

            if (values[1] is int)
                Value2 = (int)values[1];
            else if (values[1] is long)
                Value2 = (long)values[1];

            return Value1 < Value2;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
