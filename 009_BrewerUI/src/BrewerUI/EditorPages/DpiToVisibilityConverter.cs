/*
 * Returns Visible only when the bound value is the int 150, and Hidden for anything else,
 * including null or another type; ConvertBack throws, so only one-way bindings can use it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BrewerUI.EditorPages
{
    public class DpiToVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int)
            {
                if ((int)value == 150)
                    return Visibility.Visible;
            }

            return Visibility.Hidden;
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
