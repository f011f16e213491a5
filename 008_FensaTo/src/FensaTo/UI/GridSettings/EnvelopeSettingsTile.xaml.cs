/*
 * Provides a tile for choosing an Envelope value and three converters that decide how each option
 * is shown. The mouse-up handler expects its sender to be a Panel whose Tag holds an Envelope, and
 * copies that value into Envelope. EnvelopeConverter bolds the option that equals the current
 * Envelope. EnvelopeEnabledVisibilityConverter shows or collapses an option by asking IFeatures.
 * EnvelopeEnabledConverter reports whether an option is in AvailableEnvelopes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Alvavex.Wrappers;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Gives Bold only when the bound value and the parameter are both Envelope values and are
    /// equal. The parameter must arrive as a boxed Envelope. A parameter written as plain text in
    /// markup arrives as a string, fails the type test and gives Regular.
    /// </summary>
    public class EnvelopeConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object parameter = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is VellatixPrinterSettings.Envelope val)
            {
                if (parameter is VellatixPrinterSettings.Envelope Param)
                {
                    return (val == Param) ? FontWeights.Bold : FontWeights.Regular;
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
    /// Visibility follows whatever IFeatures.IsEnvelopeEnabled returns for the parameter. A null or
    /// non-IFeatures value, or a parameter that is not an Envelope, collapses the option.
    /// </summary>
    public class EnvelopeEnabledVisibilityConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object parameter = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is IFeatures features)
            {
                if (parameter is VellatixPrinterSettings.Envelope Param)
                {
                    return features.IsEnvelopeEnabled(Param) ? Visibility.Visible : Visibility.Collapsed;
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
    /// Returns whether the parameter is in the collection. Only an ObservableCollection of Envelope
    /// passes the type test, so any other list type, null, or a non-Envelope parameter gives false.
    /// A binding on the collection property is re-evaluated when the property is replaced, not when
    /// items are added to or removed from the same collection.
    /// </summary>
    public class EnvelopeEnabledConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object parameter = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is ObservableCollection<VellatixPrinterSettings.Envelope> observableCollection)
            {
                if (parameter is VellatixPrinterSettings.Envelope Param)
                {
                    return observableCollection.Contains(Param);
                }
            }

            return false;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    public partial class EnvelopeSettingsTile : UserControl
    {
        [Bindable(true)]
        public static readonly DependencyProperty EnvelopeProperty = DependencyProperty.Register(nameof(Envelope), typeof(VellatixPrinterSettings.Envelope), typeof(EnvelopeSettingsTile));
        [Bindable(true)]
        public static readonly DependencyProperty AvailableEnvelopesProperty = DependencyProperty.Register(nameof(AvailableEnvelopes), typeof(ObservableCollection<VellatixPrinterSettings.Envelope>), typeof(EnvelopeSettingsTile));
        [Bindable(true)]
        public static readonly DependencyProperty FeaturesProperty = DependencyProperty.Register(nameof(Features), typeof(IFeatures), typeof(EnvelopeSettingsTile));

        public EnvelopeSettingsTile()
        {
            InitializeComponent();
        }

        public VellatixPrinterSettings.Envelope Envelope
        {
            get => (VellatixPrinterSettings.Envelope)GetValue(EnvelopeProperty);
            set => SetValue(EnvelopeProperty, value);
        }

        public ObservableCollection<VellatixPrinterSettings.Envelope> AvailableEnvelopes
        {
            get => (ObservableCollection<VellatixPrinterSettings.Envelope>)GetValue(AvailableEnvelopesProperty);
            set => SetValue(AvailableEnvelopesProperty, value);
        }

        public IFeatures Features
        {
            get => (IFeatures)GetValue(FeaturesProperty);
            set => SetValue(FeaturesProperty, value);
        }

        /// <summary>
        /// A sender that is not a Panel, or whose Tag is not an Envelope, is ignored and Envelope
        /// stays unchanged.
        /// </summary>
        private void PanelMouseUp(object sender, MouseButtonEventArgs e)
        {
            if ((sender is Panel panel) && (panel.Tag is VellatixPrinterSettings.Envelope envelope))
            {
                Envelope = envelope;
            }
        }
    }
}
