/*
 * Picks the label font for a Grammage setting using the same test as GrammageSettingConverter.
 * Grammage.Normal gets the regular Foco face and any other value or input gets the bold face, both
 * resolved against FontHelper.BaseUri. ConvertBack throws.
 */
using static Alvavex.Wrappers.VellatixPrinterSettings;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FensaTo.UI.GridSettings
{
    public class GrammageSettingFontConverter : IValueConverter
    {
        public Object Convert(object value, Type targetType = null, Object Param = null, CultureInfo culture = null)
        {
            if (value is Grammage)
            {
                var inkSave = (Grammage)value;
                if (inkSave == Grammage.Normal)
                {
                    return new FontFamily(FontHelper.BaseUri , "Font/Foco.ttf#Foco");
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
