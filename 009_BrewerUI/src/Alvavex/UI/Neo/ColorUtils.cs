/*
 * Converts colours between a packed DWORD, RGB and HSL, and derives a highlight colour by cutting
 * HSL lightness by 10%. GetHighlightColor passes a colour through GetHSL, scales l and rebuilds
 * the colour with GetRGB. GetRGB relies on ColorCalc to turn each channel's shifted hue into an
 * intensity.
 */
using System;
using System.Windows.Media;

namespace Alvavex.UI.Neo
{
    public static class ColorUtils
    {
        /// <summary>
        /// Alpha comes from the top byte, and red, green and blue from the lowest, second and third
        /// bytes, so the layout is AABBGGRR.
        /// </summary>
        public static Color GetColorFromRegDWord(Int32 DWord) => Color.FromArgb((byte)(DWord >> 24 & 255), (byte)(DWord & 255), (byte)(DWord >> 8 & 255), (byte)(DWord >> 16 & 255));

        private static Color GetRGB(HSL hsl)
        {
            byte r, g, b;
            var hue = hsl.h;
            var saturation = hsl.s;
            var light = hsl.l;
            if (saturation == 0)
            {
                r = (byte)Math.Round(light * 255);
                g = (byte)Math.Round(light * 255);
                b = (byte)Math.Round(light * 255);
            }
            else
            {
                var h = hue / 6;
                double t2;
                if (light < 0.5)
                    t2 = light * (1 + saturation);
                else
                    t2 = light + saturation - light * saturation;
                var t1 = 2 * light - t2;
                var tr = h + (1 / 3d);
                var tg = h;
                var tb = h - (1 / 3d);
                tr = ColorCalc(tr, t1, t2);
                tg = ColorCalc(tg, t1, t2);
                var tb2 = ColorCalc(tb, t1, t2);
                r = (byte)Math.Round(tr * 255);
                g = (byte)Math.Round(tg * 255);
                b = (byte)Math.Round(tb2 * 255);
            }
            return Color.FromRgb(r, g, b);
        }

        /// <summary>
        /// Hue comes out in sextants, from about −1 to 5 rather than in degrees, which is why
        /// GetRGB divides it by 6. Black (l = 0) and greys (max equals min) return early with hue
        /// and saturation both 0.
        /// </summary>
        private static HSL GetHSL(Color color)
        {
            float r = color.R / 255.0f;
            float g = color.G / 255.0f;
            float b = color.B / 255.0f;
            float v;
            float m;
            float vm;
            float h = 0;
            float s = 0;
            float l = 0;

            v = Math.Max(r, g);
            v = Math.Max(v, b);
            m = Math.Min(r, g);
            m = Math.Min(m, b);

            l = (float)((m + v) / 2.0);
            if (l <= 0.0)
                return new HSL { h = h, s = s, l = l };

            vm = v - m;
            s = vm;
            if (s > 0.0)
                if (l <= 0.5f)
                    s = (float)(s / (v + m));
                else
                    s = (float)(s / (2.0 - v - m));
            else
                return new HSL { h = h, s = s, l = l };

            if (r == v)
                h = (g - b) / vm;
            else if (g == v)
                h = 2.0f + (b - r) / vm;
            else if (b == v)
                h = 4.0f + (r - g) / vm;
            return new HSL { h = h, s = s, l = l };
        }

        /// <summary>
        /// Wraps c into [0, 1], then applies the piecewise ramp. The result rises from t1 to t2
        /// over the first sixth, stays at t2 up to one half, falls back to t1 by two thirds, and is
        /// t1 after that.
        /// </summary>
        private static double ColorCalc(double c, double t1, double t2)
        {
            if (c < 0)
                c += 1d;
            if (c > 1)
                c -= 1d;
            if (6.0 * c < 1.0)
                return t1 + (t2 - t1) * 6.0 * c;
            if (2.0 * c < 1.0)
                return t2;
            if (3.0 * c < 2.0)
                return t1 + (t2 - t1) * ((2.0 / 3.0) - c) * 6.0;
            return t1;
        }

        /// <summary>
        /// Example: pure red gives h 0, s 1 and l 0.5. Lightness becomes 0.45, so t2 = 0.9 and t1 =
        /// 0, giving roughly (230, 0, 0). Alpha is dropped because GetRGB uses FromRgb, so the
        /// result is always opaque.
        /// </summary>
        public static Color GetHighlightColor(Color color)
        {
            var HSL = GetHSL(color);
            HSL.l = HSL.l * 0.9;
            return GetRGB(HSL);
        }

        public struct HSL
        {
            public double h;
            public double s;
            public double l;
        }
    }
}
