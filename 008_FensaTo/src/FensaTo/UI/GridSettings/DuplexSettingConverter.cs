/*
 * Maps a duplex flag to the pack URI of an icon for one-way bindings: false picks the duplex image
 * and true the simplex image, while any non-boolean value, null included, falls back to the
 * monochrome image. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FensaTo.UI.GridSettings
{
    public class DuplexSettingConverter : IValueConverter
    {
        public Object Convert(object value, Type targetType = null, Object Param = null, CultureInfo culture = null)
        {
            if (value is bool)
            {
                bool boolValue = (bool)value;
                if (boolValue == false)
                    return "/FensaTo;component/Resources/Images/RecDuplex.png";
                else
                    return "/FensaTo;component/Resources/Images/RecSimplex.png";
            }
            return "/FensaTo;component/Resources/Images/RecMonochrome.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
