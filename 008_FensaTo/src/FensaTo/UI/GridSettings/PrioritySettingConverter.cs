/*
 * Maps shipping setting values to fixed name strings or to Visibility values for display, with one
 * IValueConverter per setting. Each converter checks the boxed value's type first. It falls back
 * to a default result for null, an unexpected type or an unlisted value. None supports
 * ConvertBack, where each throws NotSupportedException, so they suit one-way bindings only.
 */
using Alvavex.Wrappers;
using FensaTo.UI.Localization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Only WITHIN_24H gets its own name. Every other Priority value, null or a non-Priority object
    /// gives the standard description name.
    /// </summary>
    public class PrioritySettingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, CultureInfo culture = null)
        {
            if (value is VellatixPrinterSettings.Priority)
            {
                var v = (VellatixPrinterSettings.Priority)value;
                if (v == VellatixPrinterSettings.Priority.WITHIN_24H)
                {
                    return "WithinTwentyFourHoursPriorityDescription";
                }
            }
            return "StandardPriorityDescription";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class CertifiedSettingConverter : IValueConverter
    {
        /// <summary>
        /// THROW_IN is the one case that depends on global state: it reads the feature provider
        /// from SettingsManager on each call, so the same input can give a different name when the
        /// configured provider differs. An enum value outside the three cases drops out of the
        /// switch to the plain description.
        /// </summary>
        public object Convert(object value, Type targetType = null, object Param = null, CultureInfo culture = null)
        {
            if (value is VellatixPrinterSettings.Certified)
            {
                switch ((VellatixPrinterSettings.Certified)value)
                {
                    case VellatixPrinterSettings.Certified.NONE:
                        return "PlainShipDescription";
                    case VellatixPrinterSettings.Certified.THROW_IN:
                        if (SettingsManager.Instance.Settings.Features.Provider == FeaturesProvider.Spain)
                        {
                            return "WithoutACKShipDescription";
                        }
                        else
                            return "ContentGuaranteeShipDescription";
                    case VellatixPrinterSettings.Certified.STANDARD:
                        return "WithACKShipDescription";
                }
            }
            return "PlainShipDescription";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class ReceiptNotificationVisibilitySettingConverter : IValueConverter
    {
        /// <summary>
        /// The parameter names the channel an element stands for, and the value is the current
        /// setting; BOTH makes both channels visible. Example: value DIGITAL with parameter PAPER
        /// fails the first check, does not match the second, and gives Collapsed. The parameter
        /// must be a boxed ReceiptNotification, since a plain string parameter fails the type test
        /// and always yields Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType = null, object param = null, CultureInfo culture = null)
        {
            if (value is VellatixPrinterSettings.ReceiptNotification)
            {
                var v = (VellatixPrinterSettings.ReceiptNotification)value;
                if (param is VellatixPrinterSettings.ReceiptNotification)
                {
                    var v2 = (VellatixPrinterSettings.ReceiptNotification)param;
                    if (v2 == VellatixPrinterSettings.ReceiptNotification.PAPER)
                    {
                        if (v == VellatixPrinterSettings.ReceiptNotification.PAPER || v == VellatixPrinterSettings.ReceiptNotification.BOTH)
                        {
                            return System.Windows.Visibility.Visible;
                        }
                    }
                    if (v2 == VellatixPrinterSettings.ReceiptNotification.DIGITAL)
                    {
                        if (v == VellatixPrinterSettings.ReceiptNotification.DIGITAL || v == VellatixPrinterSettings.ReceiptNotification.BOTH)
                        {
                            return System.Windows.Visibility.Visible;
                        }
                    }
                }

            }
            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class DeliveryAttemptSettingConverter : IValueConverter
    {
        /// <summary>
        /// Counts of 1 and 2 get their own labels. Any other count, such as 0, or a non-int value
        /// returns the same standard priority description name that PrioritySettingConverter uses.
        /// </summary>
        public object Convert(object value, Type targetType = null, object param = null, CultureInfo culture = null)
        {
            if (value is int)
            {
                var v = (int)value;
                if (v == 1)
                {
                    return "OneDeliveryAttemptLabel";
                }
                else if (v == 2)
                {
                    return "TwoDeliveryAttemptsLabel";
                }
            }
            return "StandardPriorityDescription";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class DeliveryAttemptVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Visible only for counts 1 and 2, the same counts that get labels above. A count of 0, a
        /// negative count or a larger one collapses the element.
        /// </summary>
        public object Convert(object value, Type targetType = null, object param = null, CultureInfo culture = null)
        {
            if (value is int)
            {
                var v = (int)value;
                if (v == 1 || v == 2)
                {
                    return System.Windows.Visibility.Visible;
                }
            }
            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
