/*
 * Declares an attached boolean high-contrast property that inherits down the element tree. Setting
 * it on one element makes it readable on every descendant through GetHighContrast.
 */
using System.Windows;
using AddinRibbon.Utils;
using App.Strings;

namespace AddinRibbon.WPF
{
    public class SystemParametersExtensions
    {
        /// <summary>
        /// The metadata sets only inheritance, so the default is false, the default of bool.
        /// </summary>
        public static readonly DependencyProperty HighContrastProperty =
            DependencyProperty.RegisterAttached(StringTable.Text33(), typeof(bool), typeof(SystemParametersExtensions),
                                                new FrameworkPropertyMetadata { Inherits = true });

        public static void SetHighContrast(DependencyObject obj, bool value)
        {
            obj.SetValue(HighContrastProperty, value);
        }

        public static bool GetHighContrast(DependencyObject obj)
        {
            return (bool)obj.GetValue(HighContrastProperty);
        }
    }
}
