/*
 * Provides a tile that switches a bool between colour and black-and-white, and two converters that
 * turn that bool into font weights for the tile's two labels. The tile's mouse-up handlers write
 * IsColor directly. The converters then read that value so that one label is bold and the other
 * regular, with the inverse converter reversing the mapping. ColorEnabled and BWEnabled are only
 * stored here and start out true.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Maps true to Bold and false to Regular. Anything that is not a bool, such as null or an
    /// unset value, also gives Regular.
    /// </summary>
    public class IsColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is bool isColor)
            {
                return isColor ? FontWeights.Bold : FontWeights.Regular;
            }

            return FontWeights.Regular;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Reverses IsColorConverter for the other label: false gives Bold and true gives Regular. A
    /// non-bool value still gives Regular, so with no value neither label is bold.
    /// </summary>
    public class IsColorInverseConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is bool isColor)
            {
                return isColor ? FontWeights.Regular : FontWeights.Bold;
            }

            return FontWeights.Regular;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    public partial class ColorSettingsTile : UserControl
    {
        /// <summary>
        /// Defaults to false, so a tile with nothing bound starts on the side that BWMouseUp
        /// selects.
        /// </summary>
        [Bindable(true)]
        public static readonly DependencyProperty IsColorProperty = DependencyProperty.Register(nameof(IsColor), typeof(bool), typeof(ColorSettingsTile), new UIPropertyMetadata(false));
        [Bindable(true)]
        public static readonly DependencyProperty ColorEnabledProperty = DependencyProperty.Register(nameof(ColorEnabled), typeof(bool), typeof(ColorSettingsTile), new UIPropertyMetadata(true));
        [Bindable(true)]
        public static readonly DependencyProperty BWEnabledProperty = DependencyProperty.Register(nameof(BWEnabled), typeof(bool), typeof(ColorSettingsTile), new UIPropertyMetadata(true));

        public ColorSettingsTile()
        {
            InitializeComponent();
        }

        public bool IsColor
        {
            get => (bool)GetValue(IsColorProperty);
            set => SetValue(IsColorProperty, value);
        }

        public bool ColorEnabled
        {
            get => (bool)GetValue(ColorEnabledProperty);
            set => SetValue(ColorEnabledProperty, value);
        }

        public bool BWEnabled
        {
            get => (bool)GetValue(BWEnabledProperty);
            set => SetValue(BWEnabledProperty, value);
        }

        /// <summary>
        /// Setting IsColor reaches a bound source only through a two-way binding, because the
        /// registration does not make two-way the default.
        /// </summary>
        private void ColorMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsColor = true;
        }

        private void BWMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsColor = false;
        }
    }
}
