using System;
using System.Windows.Media;

namespace BrewerUI.Utils
{
    public class BitmapUtils
    {
        /// <summary>
        /// Expects the hue in sixths of the circle, as GetHSL gives it.
        /// </summary>
        public static Color GetRGB(HSL hsv)
        {
            byte red, green, blue;
            double saturation = hsv.s;
            double lightness = hsv.l;
            double hue = hsv.h;

            // A zero in the field tested here yields a grey where all three channels are equal.
            if (saturation == 0)
            {
                red = green = blue = (byte)Math.Round(lightness * 255);
            }
            else
            {
                var num = hue / 6;

                double t2;

                if (lightness < 0.5)
                {
                    t2 = lightness * (1 + saturation);
                }
                else
                {
                    t2 = (lightness + saturation) - (lightness * saturation);
                }

                var t1 = (2 * lightness) - t2;

                var g = num;
                var r = num + (1.0 / 3.0);
                var b = num - (1.0 / 3.0);

                r = ColorCalc(r, t1, t2);
                g = ColorCalc(g, t1, t2);
                b = ColorCalc(b, t1, t2);

                red = (byte)Math.Round(r * 255);
                green = (byte)Math.Round(g * 255);
                blue = (byte)Math.Round(b * 255);
            }

            return Color.FromRgb(red, green, blue);
        }

        private static double ColorCalc(double c, double t1, double t2)
        {
            // Wraps the offset into 0..1 so a hue near either end stays on the colour wheel.
            if (c < 0) { c += 1d; }

            if (c > 1) { c -= 1d; }

            if (6 * c < 1) { return t1 + (t2 - t1) * 6 * c; }

            if (2 * c < 1) { return t2; }

            if (3 * c < 2) { return t1 + (t2 - t1) * (2.0 / 3.0 - c) * 6; }

            return t1;
        }

        /// <summary>
        /// Hue is returned in sixths of the circle, roughly -1 to 5, not in degrees; pure green
        /// gives 2.
        /// </summary>
        public static HSL GetHSL(Color color)
        {
            var rgb_r = color.R / 255f;
            var rgb_g = color.G / 255f;
            var rgb_b = color.B / 255f;

            var min = Math.Min(Math.Min(rgb_r, rgb_g), rgb_b);
            var max = Math.Max(Math.Max(rgb_r, rgb_g), rgb_b);
            var delta = max - min;
            var hue = 0f;
            var sat = 0f;
            var light = (float)((max + min) / 2f);

            // For greys (max equals min) hue and saturation stay 0, which also avoids dividing by
            // zero.
            if (delta != 0f)
            {
                if (light < 0.5f)
                {
                    sat = (float)(delta / (max + min));
                }
                else
                {
                    sat = (float)(delta / (2 - max - min));
                }

                if (rgb_r == max)
                {
                    hue = (rgb_g - rgb_b) / delta;

                }
                else if (rgb_g == max)
                {
                    hue = 2 + (rgb_b - rgb_r) / delta;
                }
                else if (rgb_b == max)
                {
                    hue = 4 + (rgb_r - rgb_g) / delta;
                }
            }

            HSL hsl;
            hsl.h = hue;
            hsl.s = sat;
            hsl.l = light;

            return hsl;
        }

        public static Color GetHighlightColor(Color color)
        {
            var hsl = GetHSL(color);

            // Scales the l field to 90 percent; a value of 0.5 becomes 0.45.
            hsl.l = hsl.l * 0.9;

            return GetRGB(hsl);
        }

        /// <summary>
        /// https://web.archive.org/web/20211006194335/https://www.w3.org/TR/WCAG20/#contrast-ratiodef
        /// </summary>
        public static double ContrastRatio(Color color1, Color color2)
        {
            // Linearises each sRGB channel: small values divide by 12.92, the rest use the 2.4
            // power curve.
            double R = 0;
            double G = 0;
            double B = 0;

            if (color1.ScR <= 0.03928)
            {
                R = color1.ScR / 12.92;
            }
            else
            {
                R = Math.Pow(((color1.ScR + 0.055) / 1.055), 2.4);
            }

            if (color1.ScG <= 0.03928)
            {
                G = color1.ScG / 12.92;
            }
            else
            {
                G = Math.Pow(((color1.ScG + 0.055) / 1.055), 2.4);
            }

            if (color1.ScB <= 0.03928)
            {
                B = color1.ScB / 12.92;
            }
            else
            {
                B = Math.Pow(((color1.ScB + 0.055) / 1.055), 2.4);
            }

            // Relative luminance weights channels by perceived brightness, green most.
            var L = 0.2126 * R + 0.7152 * G + 0.0722 * B;

            double R2 = 0;
            double G2 = 0;
            double B2 = 0;

            if (color2.ScR <= 0.03928)
            {
                R2 = color2.ScR / 12.92;
            }
            else
            {
                R2 = Math.Pow(((color2.ScR + 0.055) / 1.055), 2.4);
            }

            if (color2.ScG <= 0.03928)
            {
                G2 = color2.ScG / 12.92;
            }
            else
            {
                G2 = Math.Pow(((color2.ScG + 0.055) / 1.055), 2.4);
            }

            if (color2.ScB <= 0.03928)
            {
                B2 = color2.ScB / 12.92;
            }
            else
            {
                B2 = Math.Pow(((color2.ScB + 0.055) / 1.055), 2.4);
            }

            var L2 = 0.2126 * R2 + 0.7152 * G2 + 0.0722 * B2;

            // Returns the distance of the luminance ratio from 1, so identical colours give 0 and
            // the result depends on argument order.
            return Math.Abs(1 - ((L + 0.05) / (L2 + 0.05)));
        }
    }
}
