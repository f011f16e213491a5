using Microsoft.Office.Interop.Word;
using System.Drawing;

namespace SydeRel
{
    /// <summary>
    /// Color strings ignore the alpha channel; ToHexString gives two uppercase hex digits per
    /// channel, e.g. "#FF8000".
    /// </summary>
    public static class ColorConverterExtensions
    {
        // Get hex string (for CSS colors)
        public static string ToHexString(this Color c) => $"#{c.R:X2}{c.G:X2}{c.B:X2}";

        // Get RGB string
        public static string ToRgbString(this Color c) => $"RGB({c.R}, {c.G}, {c.B})";
    }
}
