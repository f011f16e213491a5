/*
 * Provides a tile for choosing a Grammage value and the converters that decide how each option
 * appears. Releasing the mouse on a StackPanel whose Tag holds a Grammage copies that value into
 * Grammage. GrammageConverter bolds the option equal to the current Grammage, and
 * GrammageToVisibilityConverter shows only the element whose parameter matches it.
 * GrammageEnabledConverter shows or collapses an option by asking IFeatures.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Alvavex.Wrappers;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Returns Visible only when the bound value and the parameter are both Grammage values and are
    /// equal. Anything else collapses, including a parameter given as a string. For example, if
    /// several elements bind the same Grammage with different parameters, only the element whose
    /// parameter equals the current value is visible.
    /// </summary>
    public class GrammageToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object parameter = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is VellatixPrinterSettings.Grammage Grammage)
            {
                if (parameter is VellatixPrinterSettings.Grammage Param)
                {
                    if (Grammage == Param)
                    {
                        return Visibility.Visible;
                    }
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();

        }
    }

    /// <summary>
    /// Applies the same test as GrammageToVisibilityConverter, but gives Bold on a match and
    /// Regular otherwise.
    /// </summary>
    public class GrammageConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object parameter = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is VellatixPrinterSettings.Grammage Grammage)
            {
                if (parameter is VellatixPrinterSettings.Grammage Param)
                {
                    return (Grammage == Param) ? FontWeights.Bold : FontWeights.Regular;
                }
            }

            return FontWeights.Regular;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Returns a Visibility rather than a bool. It gives Visible when IFeatures.IsGrammageEnabled
    /// returns true for the parameter, and Collapsed otherwise or when the value is not an
    /// IFeatures.
    /// </summary>
    public class GrammageEnabledConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object parameter = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is IFeatures features)
            {
                if (parameter is VellatixPrinterSettings.Grammage Param)
                {
                    return features.IsGrammageEnabled(Param) ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    public partial class PaperWeightSettingsTile : UserControl
    {
        [Bindable(true)]
        public static readonly DependencyProperty GrammageProperty = DependencyProperty.Register(nameof(Grammage), typeof(VellatixPrinterSettings.Grammage), typeof(PaperWeightSettingsTile));
        [Bindable(true)]
        public static readonly DependencyProperty FeaturesProperty = DependencyProperty.Register(nameof(Features), typeof(IFeatures), typeof(PaperWeightSettingsTile));

        public PaperWeightSettingsTile()
        {
            InitializeComponent();
        }

        public VellatixPrinterSettings.Grammage Grammage
        {
            get => (VellatixPrinterSettings.Grammage)GetValue(GrammageProperty);
            set => SetValue(GrammageProperty, value);
        }

        public IFeatures Features
        {
            get => (IFeatures)GetValue(FeaturesProperty);
            set => SetValue(FeaturesProperty, value);
        }

        /// <summary>
        /// Only a StackPanel sender is accepted here, whereas the envelope tile takes any Panel. A
        /// Grid or other panel, or a Tag that is not a Grammage, leaves Grammage unchanged.
        /// </summary>
        private void PanelMouseUp(object sender, MouseButtonEventArgs e)
        {
            if ((sender is StackPanel panel) && (panel.Tag is VellatixPrinterSettings.Grammage grammage))
            {
                Grammage = grammage;
            }
        }
    }
}
