/*
 * Picks the font for a duplex label. A boolean false gets the regular Foco face, and true or any
 * non-boolean value gets the bold face; both are resolved against FontHelper.BaseUri. ConvertBack
 * throws, so only one-way bindings work.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FensaTo.UI.GridSettings
{
    public class DuplexSettingFontConverter : IValueConverter
    {
        public Object Convert(object value, Type targetType = null, Object Param = null, CultureInfo culture = null)
        {
            if (value is bool)
            {
                bool boolValue = (bool)value;
                if (boolValue == false)
                {
                    return new FontFamily(FontHelper.BaseUri, "Font/Foco.ttf#Foco");
                }                  
            }
            return new FontFamily(FontHelper.BaseUri, "Font/Foco_Bold.ttf#Foco");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
