/*
 * Provides a tile that chooses between simplex and duplex by setting the IsDuplex bool, along with
 * converters that style the tile's labels. IsDuplexConverter and IsDuplexInverseConverter choose
 * Bold or Regular for each label from IsDuplex. SimplexEnabledConverter turns an Envelope value
 * into a bool. The mouse-up handlers write IsDuplex, while SimplexEnabled, DuplexEnabled and
 * Envelope are only stored as dependency properties for bindings to read.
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
    /// True gives Bold. False, or any value that is not a bool, gives Regular.
    /// </summary>
    public class IsDuplexConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is bool isDuplex)
            {
                return isDuplex ? FontWeights.Bold : FontWeights.Regular;
            }

            return FontWeights.Regular;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// False gives Bold and true gives Regular. A non-bool value also gives Regular here, so with
    /// no value neither label is bold.
    /// </summary>
    public class IsDuplexInverseConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is bool isDuplex)
            {
                return isDuplex ? FontWeights.Regular : FontWeights.Bold;
            }

            return FontWeights.Regular;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Returns false only for VellatixPrinterSettings.Envelope.SEALED. Every other Envelope value
    /// returns true, and so does any value that is not an Envelope. For example, a bound SEALED
    /// yields false, while null yields true.
    /// </summary>
    public class SimplexEnabledConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is VellatixPrinterSettings.Envelope envelope)
            {
                return envelope != VellatixPrinterSettings.Envelope.SEALED;
            }

            return true;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    public partial class DuplexSettingsTile : UserControl
    {
        [Bindable(true)]
        public static readonly DependencyProperty IsDuplexProperty = DependencyProperty.Register(nameof(IsDuplex), typeof(bool), typeof(DuplexSettingsTile), new UIPropertyMetadata(false));
        [Bindable(true)]
        public static readonly DependencyProperty SimplexEnabledProperty = DependencyProperty.Register(nameof(SimplexEnabled), typeof(bool), typeof(DuplexSettingsTile), new UIPropertyMetadata(true));
        [Bindable(true)]
        public static readonly DependencyProperty DuplexEnabledProperty = DependencyProperty.Register(nameof(DuplexEnabled), typeof(bool), typeof(DuplexSettingsTile), new UIPropertyMetadata(true));
        /// <summary>
        /// Registered without metadata, so until something sets it the value is the enum's zero
        /// value.
        /// </summary>
        [Bindable(true)]
        public static readonly DependencyProperty EnvelopeProperty = DependencyProperty.Register(nameof(Envelope), typeof(VellatixPrinterSettings.Envelope), typeof(DuplexSettingsTile));

        public DuplexSettingsTile()
        {
            InitializeComponent();
        }

        public bool IsDuplex
        {
            get => (bool)GetValue(IsDuplexProperty);
            set => SetValue(IsDuplexProperty, value);
        }

        public bool SimplexEnabled
        {
            get => (bool)GetValue(SimplexEnabledProperty);
            set => SetValue(SimplexEnabledProperty, value);
        }

        public bool DuplexEnabled
        {
            get => (bool)GetValue(DuplexEnabledProperty);
            set => SetValue(DuplexEnabledProperty, value);
        }

        public VellatixPrinterSettings.Envelope Envelope
        {
            get => (VellatixPrinterSettings.Envelope)GetValue(EnvelopeProperty);
            set => SetValue(EnvelopeProperty, value);
        }

        /// <summary>
        /// These handlers set IsDuplex directly. The new value reaches a bound source only through
        /// a two-way binding, because the registration does not make two-way the default.
        /// </summary>
        private void SimplexMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsDuplex = false;
        }

        private void DuplexMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsDuplex = true;
        }
    }
}
