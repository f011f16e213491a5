/*
 * Converts a certified-delivery value to a bool that is true for every Certified value except
 * STANDARD, such as THROW_IN. Null or a non-Certified object gives false. Conversion back is not
 * supported.
 */
using Alvavex.Wrappers;
using System;
using System.Windows.Data;

namespace FensaTo.UI.GlobalSettings
{
    public class UrgentEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            return value is VellatixPrinterSettings.Certified && (VellatixPrinterSettings.Certified)value != VellatixPrinterSettings.Certified.STANDARD;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
