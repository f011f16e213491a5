using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Globalization;

namespace Alvavex.UI
{
    /// <summary>
    /// Value converter that loads an image from the application's resources
    /// </summary>
    public class ImageConverter : IValueConverter
    {
        readonly string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Converts the resource path given as parameter into an image
        /// </summary>
        /// <param name="parameter">The resource path, optionally followed by '|' and further values</param>
        /// <returns>An image suitable for being the button's image.</returns>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // When the bound value is an Image, it is registered with the colour manager together
            // with the full parameter, including any part after '|'.
            Image img = value as Image;

            if (img != null)
            {
                ImageColorManager.Instance.Add(img, (string)parameter);
            }

            // The parameter must be a string. Only the part before the first '|' names the
            // resource, so "Icons/save.png|x" loads component/Icons/save.png from this assembly.
            string[] strings = ((string)parameter).Split(new[] { '|' });
            return new BitmapImage(new Uri("pack://application:,,,/" + AssemblyName + ";component/" + strings[0], UriKind.Absolute));
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
