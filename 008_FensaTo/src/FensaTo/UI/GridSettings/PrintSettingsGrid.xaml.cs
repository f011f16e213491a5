/*
 * Exposes Color, Duplex, Grammage, Envelope and AvailableEnvelopes as dependency properties on one
 * control, and provides tooltip converters for those values. The control itself only stores these
 * values, and whatever binds to it reads and writes them. Features is not stored but read from the
 * shared SettingsManager on each access. ColorTipConverter and DuplexTipConverter turn a bool into
 * a localized tip string, and GrammageTipConverter turns a Grammage into its enum description.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Alvavex.IKU;
using Alvavex.Wrappers;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// False gives the black-and-white tip and true gives the colour tip. Each string is looked up
    /// through Localization.Manager when Convert runs, so the text follows the language that is
    /// active at that moment. A non-bool value gives null.
    /// </summary>
    public class ColorTipConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is bool)
            {
                if (!(bool)value)
                {
                    return Localization.Manager.Instance.GetLocalizedString(IKU.STR_BW_TIP);
                }
                return Localization.Manager.Instance.GetLocalizedString(IKU.STR_COLOR_TIP);
            }
            return null;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Follows the same pattern as ColorTipConverter: false gives the simplex tip, true gives the
    /// duplex tip, and a non-bool value gives null.
    /// </summary>
    public class DuplexTipConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is bool)
            {
                if (!(bool)value)
                {
                    return Localization.Manager.Instance.GetLocalizedString(IKU.STR_SIMPLEX_TIP);
                }
                return Localization.Manager.Instance.GetLocalizedString(IKU.STR_DUPLEX_TIP);
            }
            return null;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Returns whatever EnumUtils.GetEnumDescription gives for a Grammage value, or null for any
    /// other value.
    /// </summary>
    public class GrammageTipConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is VellatixPrinterSettings.Grammage grammage)
            {
                return EnumUtils.GetEnumDescription(grammage);
            }
            return null;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    public partial class PrintSettingsGrid : UserControl
    {
        /// <summary>
        /// Defaults to true. Unlike the other registrations, this field has no Bindable attribute,
        /// although its wrapper property does.
        /// </summary>
        public static readonly DependencyProperty UseBorderProperty = DependencyProperty.Register(nameof(UseBorder), typeof(bool), typeof(PrintSettingsGrid), new PropertyMetadata(true));
        /// <summary>
        /// Color and Duplex default to false, and Grammage and Envelope default to their enum's
        /// zero value, because none of these registrations supplies metadata.
        /// </summary>
        [Bindable(true)]
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(name: nameof(Color), propertyType: typeof(bool), ownerType: typeof(PrintSettingsGrid));
        [Bindable(true)]
        public static readonly DependencyProperty DuplexProperty = DependencyProperty.Register(nameof(Duplex), typeof(bool), typeof(PrintSettingsGrid));
        [Bindable(true)]
        public static readonly DependencyProperty GrammageProperty = DependencyProperty.Register(nameof(Grammage), typeof(VellatixPrinterSettings.Grammage), typeof(PrintSettingsGrid));
        [Bindable(true)]
        public static readonly DependencyProperty EnvelopeProperty = DependencyProperty.Register(nameof(Envelope), typeof(VellatixPrinterSettings.Envelope), typeof(PrintSettingsGrid));
        /// <summary>
        /// The default collection holds every Envelope value in the order Enum.GetValues returns
        /// them, and it is built once when the field is initialised. A default value is shared by
        /// every PrintSettingsGrid that has not set its own collection. Adding to or removing from
        /// it through one instance therefore changes what the others see.
        /// </summary>
        [Bindable(true)]
        public static readonly DependencyProperty AvailableEnvelopesProperty = DependencyProperty.Register(nameof(AvailableEnvelopes), typeof(ObservableCollection<VellatixPrinterSettings.Envelope>), typeof(PrintSettingsGrid), new PropertyMetadata(new ObservableCollection<VellatixPrinterSettings.Envelope>((VellatixPrinterSettings.Envelope[])System.Enum.GetValues(typeof(VellatixPrinterSettings.Envelope)))));

        public PrintSettingsGrid()
        {
            InitializeComponent();
        }

        [Bindable(true)]
        public bool UseBorder
        {
            get => (bool)GetValue(UseBorderProperty);
            set => SetValue(UseBorderProperty, value);
        }

        public bool Color
        {
            get => (bool)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public bool Duplex
        {
            get => (bool)GetValue(DuplexProperty);
            set => SetValue(DuplexProperty, value);
        }

        public VellatixPrinterSettings.Grammage Grammage
        {
            get => (VellatixPrinterSettings.Grammage)GetValue(GrammageProperty);
            set => SetValue(GrammageProperty, value);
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

        /// <summary>
        /// This is not a dependency property and raises no change notification. Each read fetches
        /// SettingsManager.Instance.Settings.Features again, so a binding sees the value current at
        /// the time it reads and is not told of later changes.
        /// </summary>
        public IFeatures Features
        {
            get
            {
                var settings = SettingsManager.Instance.Settings;
                return settings.Features;
            }
        }
    }
}
