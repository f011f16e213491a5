/*
 * Chooses the label font for an Envelope setting. The six listed envelope kinds get the regular
 * Foco face and everything else gets the bold face, both resolved against FontHelper.BaseUri, and
 * ConvertBack throws.
 */
using static Alvavex.Wrappers.VellatixPrinterSettings;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FensaTo.UI.GridSettings
{
    public class EnvelopeSettingFontConverter : IValueConverter
    {
        public Object Convert(object value, Type targetType = null, Object Param = null, CultureInfo culture = null)
        {
            if (value is Envelope)
            {
                var envelope = (Envelope)value;
                // The six named kinds return at once. OFF and unlisted values only break out of
                // the switch and land on the bold fallback below.
                switch (envelope)
                {
                    case Envelope.Automatic:
                    case Envelope.C4:
                    case Envelope.C5:
                    case Envelope.C6:
                    case Envelope.SEALED:
                    case Envelope.DL:
                        return new FontFamily(FontHelper.BaseUri, "Font/Foco.ttf#Foco");

                    case Envelope.OFF:
                        break;
                    default:
                        break;
                }

            }
            // Also covers null and any non-Envelope input.
            return new FontFamily(FontHelper.BaseUri, "Font/Foco_Bold.ttf#Foco");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
