/*
 * Turns an Envelope setting into the pack URI of its icon for one-way bindings, and ConvertBack
 * throws NotSupportedException.
 */
using static Alvavex.Wrappers.VellatixPrinterSettings;
using System;
using System.Globalization;
using System.Windows.Data;

namespace FensaTo.UI.GridSettings
{
    public class EnvelopeSettingConverter : IValueConverter
    {
        public Object Convert(object value, Type targetType = null, Object Param = null, CultureInfo culture = null)
        {
            Envelope val;
            if (value is Envelope)
            {
                val = (Envelope)value;
                // Automatic, C4, C5 and SEALED each have their own image, while C6 and DL fall
                // through to the same C6 image.
                switch (val)
                {
                    case Envelope.Automatic:
                        return "/FensaTo;component/Resources/Images/EnvelopeAutomatic.png";
                    case Envelope.C4:
                        return "/FensaTo;component/Resources/Images/EnvelopeC4.png";
                    case Envelope.C5:
                        return "/FensaTo;component/Resources/Images/EnvelopeC5.png";
                    case Envelope.C6:
                    case Envelope.DL:
                        return "/FensaTo;component/Resources/Images/EnvelopeC6.png";
                    case Envelope.SEALED:
                        return "/FensaTo;component/Resources/Images/EnvelopeSealed.png";
                    default:
                        break;
                }

            }
            // Reached for OFF, for any enum value not listed above, and for any input that is not
            // an Envelope, such as null. Each of these shows the "off" image.
            return "/FensaTo;component/Resources/Images/EnvelopeOff.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
