/*
 * Converts between WPF Color values and two integer encodings. fromInt/toInt keep red in the low
 * byte, so 255 is red. fromString/toString use decimal text with red in the high byte, so "255" is
 * blue.
 */
using System.Windows.Media;

namespace BrewerUI.EditorPages
{
    class ColorConverter
    {
        public static Color fromInt(int value)
        {
            return Color.FromRgb((byte)value, (byte)(value / 256), (byte)(value / 65536));
        }
        public static int toInt(Color c)
        {
            return c.B * 65536 + c.G * 256 + c.R;
        }
        public static Color fromString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return Colors.Black;
            }
            // int.Parse throws on non-numeric text; only null or empty text falls back to black.
            int intValue = int.Parse(value);
            return Color.FromRgb((byte)(intValue / 65536), (byte)(intValue / 256), (byte)intValue);
        }
        public static string toString(Color c)
        {
            return (c.R * 65536 + c.G * 256 + c.B).ToString();
        }
    }
}
