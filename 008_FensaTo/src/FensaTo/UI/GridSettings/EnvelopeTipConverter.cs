/*
 * Produces the tooltip text for an Envelope setting by passing it to EnumUtils.GetEnumDescription.
 * A value that is not an Envelope, null included, gives a null tip, and converting back throws.
 */
using static Alvavex.Wrappers.VellatixPrinterSettings;
using System;
using System.Globalization;
using System.Windows.Data;

namespace FensaTo.UI.GridSettings
{
    public class EnvelopeTipConverter : IValueConverter
    {
        public Object Convert(object value, Type targetType = null, Object Param = null, CultureInfo culture = null)
        {
            if (value is Envelope)
            {
                Envelope val = (Envelope)value;
                return EnumUtils.GetEnumDescription(val);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
