using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SydeRel.Utils
{
    /// <summary>
    /// This class converts a boolean into a visibility, than can be
    /// read by WPF.
    /// 
    /// In the boolean, true means visible and false means hidden.
    /// In the corresponding visibility: true is Visible and false
    /// is Collapsed.
    /// </summary>
    class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object Value, Type targetType, object parameter, CultureInfo culture)
        {
            // If the value is not boolean, return an error
            if (!(Value is bool))
            {
                // Returning UnsetValue for non-boolean input, including null, makes the binding
                // fall back to the property's default instead of throwing.
                return DependencyProperty.UnsetValue;
            }

            // Turn into boolean
            bool Output = (bool)Value;

            // Turn into visibility
            Visibility Result = Visibility.Collapsed;
            // False maps to Collapsed rather than Hidden, so a hidden element also gives up its
            // layout space.
            if (Output)
            {
                Result = Visibility.Visible;
            }

            // Return
            return Result;
        }

        /// <summary>
        /// Returns the inverse mapping, but we do not use this.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; any attempt to write back leaves the source
            // untouched.
            return DependencyProperty.UnsetValue;
        }
    }
}
