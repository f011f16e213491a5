/*
 * Holds the ship settings as bindable dependency properties of the grid control and adds two
 * converters, one for image visibility and one for localized delivery-attempt tips. The properties
 * carry the same setting types that the converters in this namespace accept. Features reads the
 * current feature set from SettingsManager on each access instead of holding a copy.
 */
using Alvavex.Wrappers;
using FensaTo.UI.Localization;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Interaction logic for ShipSettingsGrid.xaml
    /// </summary>
    public partial class ShipSettingsGrid : UserControl
    {
        public ShipSettingsGrid()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The only property here registered with metadata, so it defaults to true; the others fall
        /// back to their type's default value.
        /// </summary>
        public static readonly DependencyProperty UseBorderProperty = DependencyProperty.Register("UseBorder", typeof(bool), typeof(ShipSettingsGrid), new PropertyMetadata(true));
        [System.ComponentModel.Bindable(true)]
        public bool UseBorder
        {
            get => (bool)GetValue(UseBorderProperty);
            set
            {
                SetValue(UseBorderProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date", typeof(DateTime), typeof(ShipSettingsGrid));
        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set
            {
                SetValue(DateProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        public static readonly DependencyProperty CertifiedProperty = DependencyProperty.Register("Certified", typeof(VellatixPrinterSettings.Certified), typeof(ShipSettingsGrid));
        public VellatixPrinterSettings.Certified Certified
        {
            get => (VellatixPrinterSettings.Certified)GetValue(CertifiedProperty);
            set
            {
                SetValue(CertifiedProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        public static readonly DependencyProperty PriorityProperty = DependencyProperty.Register("Priority", typeof(VellatixPrinterSettings.Priority), typeof(ShipSettingsGrid));
        public VellatixPrinterSettings.Priority Priority
        {
            get => (VellatixPrinterSettings.Priority)GetValue(PriorityProperty);
            set
            {
                SetValue(PriorityProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        public static readonly DependencyProperty ReceiptNotificationProperty = DependencyProperty.Register("ReceiptNotification", typeof(VellatixPrinterSettings.ReceiptNotification), typeof(ShipSettingsGrid));
        public VellatixPrinterSettings.ReceiptNotification ReceiptNotification
        {
            get => (VellatixPrinterSettings.ReceiptNotification)GetValue(ReceiptNotificationProperty);
            set
            {
                SetValue(ReceiptNotificationProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        public static readonly DependencyProperty DeliveryAttemptsProperty = DependencyProperty.Register("DeliveryAttempts", typeof(int), typeof(ShipSettingsGrid));
        public int DeliveryAttempts
        {
            get => (int)GetValue(DeliveryAttemptsProperty);
            set
            {
                SetValue(DeliveryAttemptsProperty, value);
            }
        }

        /// <summary>
        /// Not cached: each read goes through SettingsManager.Instance, so a replaced feature set
        /// shows up on the next read, though no change notification is raised for it.
        /// </summary>
        public IFeatures Features => SettingsManager.Instance.Settings.Features;
    }

    public class SourceNotNullConverter : IValueConverter
    {
        /// <summary>
        /// Any ImageSource subclass counts as present. Null or any other type collapses the
        /// element.
        /// </summary>
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is ImageSource)
            {
                return System.Windows.Visibility.Visible;
            }
            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class DeliveryAttemptTipConverter : IValueConverter
    {
        /// <summary>
        /// Returns localized text for 1 and 2 attempts through Manager.Instance. Any other count or
        /// a non-int value gives null.
        /// </summary>
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is int)
            {
                var v = (int)value;
                if (v == 1)
                {
                    return Manager.Instance.GetLocalizedString("OneDeliveryAttemptTip");
                }
                else if (v == 2)
                {
                    return Manager.Instance.GetLocalizedString("TwoDeliveryAttemptTip");
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
