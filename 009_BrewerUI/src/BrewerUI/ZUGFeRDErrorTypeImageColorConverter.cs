/*
 * Turns an InvoiceErrorType into either a brush or a localized label for display. Error and
 * Warning each have their own result. Every other value, including input that is not an
 * InvoiceErrorType, falls back to the error result. Both converters are one-way, since ConvertBack
 * returns DependencyProperty.UnsetValue.
 */
using System;
using System.Windows.Data;
using System.Runtime;
using System.Globalization;

namespace BrewerUI
{
    public class ZUGFeRDErrorTypeImageColorConverter : IValueConverter
    {
        /// <summary>
        /// Set from XAML; if it is left unset, Convert returns null for errors.
        /// </summary>
        public System.Windows.Media.SolidColorBrush ErrorBrush { get; set; }

        public System.Windows.Media.SolidColorBrush WarningBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is InvoiceErrorType errorType)
            {
                switch (errorType)
                {
                    case InvoiceErrorType.Error: return ErrorBrush;
                    case InvoiceErrorType.Warning: return WarningBrush;
                    default: break;
                }
            }
            // Also reached for a null value or an unlisted enum member.
            return ErrorBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }

    public class ZUGFeRDErrorTypeImageLocalizationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is InvoiceErrorType errorType)
            {
                switch (errorType)
                {
                    case InvoiceErrorType.Error:
                        // Each call creates a fresh LocalizeConverter and looks up the message key
                        // "MsgError" or "MsgWarning".
                        return (string)new Localization.LocalizeConverter().Convert("MsgError", null, null, null);
                    case InvoiceErrorType.Warning:
                        return (string)new Localization.LocalizeConverter().Convert("MsgWarning", null, null, null);
                    default: break;
                }
            }
            return (string)new Localization.LocalizeConverter().Convert("MsgError", null, null, null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
