/*
 * Defines an attached CornerRadius property that any UIElement can carry, with get and set
 * helpers. Styles and templates can then read a corner radius from elements that have none of
 * their own.
 */
using System.Windows;
using App.Strings;

namespace AddinRibbon.Native
{
    using
        global::System;
    using
        global::System.Collections.Generic;
    using
        global::System.Linq;
    using
        global::System.Text;
    using System.Windows;

    internal class CornerRadiusHelper
    {
        /// <summary>
        /// The default metadata is a CornerRadius with all four corners at zero.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached(StringTable.Text32(), typeof(CornerRadius), typeof(CornerRadiusHelper),
                                                new PropertyMetadata(new CornerRadius()));

        public static void SetCornerRadius(UIElement element, CornerRadius value)
        {
            element.SetValue(CornerRadiusProperty, value);
        }

        public static CornerRadius GetCornerRadius(UIElement element)
        {
            return (CornerRadius)element.GetValue(CornerRadiusProperty);
        }
    }
}
