/*
 * Two multi-value converters turn a tooltip's target width (values[0]) and its own width
 * (values[1]) into the HorizontalOffset that the tooltip styles bind. Each one returns NaN while
 * any input is still unset, and neither converts back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Alvavex.UI.CommonStyle
{
    public class CenterToolTipConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var unsetValue = values.FirstOrDefault(v => v == DependencyProperty.UnsetValue);
            if (unsetValue != null)
                return double.NaN;

            var totalWidth = (double)values[0];
            var controlWidth = (double)values[1];
            // Centres the tooltip on the target: a 100 px target and a 60 px tooltip give 50 − 30
            // = 20.
            return totalWidth / 2 - controlWidth / 2;
        }

        public object[] ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class RightToolTipConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var unsetValue = values.FirstOrDefault(v => v == DependencyProperty.UnsetValue);
            if (unsetValue != null)
                return double.NaN;

            var totalWidth = (double)values[0];
            var controlWidth = (double)values[1];
            // Lines up the tooltip's right edge with the target's and then moves it 5 px further
            // right: 100 − 60 + 5 = 45.
            return totalWidth - controlWidth + 5;
        }

        public object[] ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
