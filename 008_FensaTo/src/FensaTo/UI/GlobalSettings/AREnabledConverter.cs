/*
 * Converts a certified-delivery value to a bool that is true only for Certified.THROW_IN. Null,
 * other values and non-Certified objects give false. Conversion back is not supported.
 */
using Alvavex.Wrappers;
using System;
using System.Windows.Data;

namespace FensaTo.UI.GlobalSettings
{
    public class AREnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            return value is VellatixPrinterSettings.Certified && (VellatixPrinterSettings.Certified)value == VellatixPrinterSettings.Certified.THROW_IN;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
