using System.Drawing;

namespace SydeRel.FormFields
{
    public static class ColorConverterExtensions
    {
        /// <summary>
        /// Two uppercase hex digits per channel; alpha is dropped, e.g. R255 G0 B128 gives
        /// "#FF0080".
        /// </summary>
        public static string ToHexString(this Color c) =>
            $"#{c.R:X2}{c.G:X2}{c.B:X2}";

        public static string ToRgbString(this Color c) =>
            $"rgb({c.R}, {c.G}, {c.B})";

        /// <summary>
        /// A PDF RGB colour: three components from 0 to 1, e.g. R255 G0 B128 gives "1 0 0.502".
        /// </summary>
        public static string ToPDFString(this Color c) =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###}", c.R / 255f, c.G / 255f, c.B / 255f);
    }
}
