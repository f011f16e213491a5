/*
 * Adds an attached CornerRadius property that styles or templates can set on a radio button and
 * read back. Its default is a zero radius.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace AddinRibbon.WPF
{
    class RadioButtonExtension
    {
        /// <summary>
        /// Registered with RegisterAttached, so it can be set on any element, not only on this
        /// class.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(RadioButtonExtension), new PropertyMetadata(default(CornerRadius)));

        public static void SetCornerRadius(UIElement Element, CornerRadius Value)
        {
            Element.SetValue(CornerRadiusProperty, Value);
        }

        public static CornerRadius GetCornerRadius(UIElement Element)
        {
            return (CornerRadius)Element.GetValue(CornerRadiusProperty);
        }
    }
}
