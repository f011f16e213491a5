/*
 * Maps a Grammage setting to an icon URI. Grammage.Normal shows the "ink save on" image, and every
 * other value, as well as null or non-Grammage input, shows the "ink save off" image. ConvertBack
 * throws, so bind one way.
 */
using static Alvavex.Wrappers.VellatixPrinterSettings;
using System;
using System.Globalization;
using System.Windows.Data;

namespace FensaTo.UI.GridSettings
{
    public class GrammageSettingConverter : IValueConverter
    {
        public Object Convert(object value, Type targetType = null, Object Param = null, CultureInfo culture = null)
        {
            if (value is Grammage)
            {
                var inkSave = (Grammage)value;
                if (inkSave == Grammage.Normal)
                {
                    return "/FensaTo;component/Resources/Images/InkSaveOn.png";
                }                
            }
            return "/FensaTo;component/Resources/Images/InkSaveOff.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
