/*
 * Shows one job's ship settings in a compact view and supplies converters that turn its print date
 * and ship type into localized tooltip text. The view holds only the Job reference. Its popup
 * handler keeps mouse-down from routing further for any sender that is not a CheckBox.
 */
using Alvavex.Wrappers;
using FensaTo.UI.Localization;
using FensaTo.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Interaction logic for ShipSettingsQuickView.xaml
    /// </summary>
    public partial class ShipSettingsQuickView : UserControl
    {
        public ShipSettingsQuickView()
        {
            InitializeComponent();
        }

        [System.ComponentModel.Bindable(true)]
        public static readonly DependencyProperty JobProperty = DependencyProperty.Register("Job", typeof(JobData), typeof(ShipSettingsQuickView));
        public JobData Job
        {
            get => (JobData)GetValue(JobProperty);
            set
            {
                SetValue(JobProperty, value);
            }
        }

        private void Popup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is CheckBox))
            {
                e.Handled = true;
            }
        }
    }

    public class PrintDateTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            // Close dates read as the localized today hint. Other dates use ToShortDateString,
            // which formats with the current thread culture and ignores the culture argument.
            // Non-DateTime values give null.
            if (value is DateTime)
            {
                var v = (DateTime)value;
                if (DateUtils.IsDayClose(v))
                {
                    return Manager.Instance.GetLocalizedString("TodayTip");
                }
                return v.ToShortDateString();
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class ShipTypeTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            // Unlike CertifiedSettingConverter, this maps THROW_IN to one tip whatever the feature
            // provider, and it returns localized text rather than a name. Unlisted values and
            // other types give null.
            if (value is VellatixPrinterSettings.Certified)
            {
                switch ((VellatixPrinterSettings.Certified)value)
                {
                    case VellatixPrinterSettings.Certified.NONE:
                        return Manager.Instance.GetLocalizedString("PlainShipTip");
                    case VellatixPrinterSettings.Certified.THROW_IN:
                        return Manager.Instance.GetLocalizedString("WithoutACKShipTip");
                    case VellatixPrinterSettings.Certified.STANDARD:
                        return Manager.Instance.GetLocalizedString("WithACKShipTip");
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
