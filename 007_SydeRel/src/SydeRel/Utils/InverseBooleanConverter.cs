using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SydeRel.Utils
{
    /// <summary>
    /// This class converts a boolean into the oppisite boolean, than can be
    /// read by WPF. This class allows a control to be enabled whenever
    /// a condition is false.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object Value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-boolean input, including null, yields UnsetValue so the binding uses its
            // fallback.
            if (!(Value is bool))
            {
                return DependencyProperty.UnsetValue;
            }

            bool Output = (bool)Value;

            // The negated value is boxed as a bool, suitable for properties such as IsEnabled.
            return !Output;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; writing back is ignored.
            return DependencyProperty.UnsetValue;
        }
    }
}
