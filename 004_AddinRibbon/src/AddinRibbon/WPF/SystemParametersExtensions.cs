/*
 * Declares an inheritable attached HighContrast flag: a value set on a parent element flows down
 * to every descendant that has not set its own.
 */
using System.Windows;

namespace AddinRibbon.WPF
{
    //https://stackoverflow.com/questions/10012350/high-contrast-detection-in-wpf-net-4-0
    public class SystemParametersExtensions
    {
        /// <summary>
        /// Inherits = true makes descendants pick up the value set on their nearest ancestor.
        /// </summary>
        public static readonly DependencyProperty HighContrastProperty =
            DependencyProperty.RegisterAttached("HighContrast", typeof(bool), typeof(SystemParametersExtensions),
                new FrameworkPropertyMetadata
                {
                    Inherits = true
                });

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
