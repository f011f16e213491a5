/*
 * Gathers string literals used by the PDF module as public static fields. They cover PDF version
 * values, option names, image-encoding option names and textual option values.
 */
using System;

namespace Alvavex.Wrappers
{
    public class PdfModuleConstants
    {
        /// <summary>
        /// Versions hold only major.minor, for example "1.7".
        /// </summary>
        public static string PdfVersion1_4 = "1.4";
        public static string PdfVersion1_5 = "1.5";
        public static string PdfVersion1_6 = "1.6";
        public static string PdfVersion1_7 = "1.7";

        /// <summary>
        /// From here to MRCFlipReversed each value equals its field name.
        /// </summary>
        public static string JpegQuality = "JpegQuality";
        public static string Jpeg2000Quality = "Jpeg2000Quality";
        public static string Jpeg2000QualityForeground = "Jpeg2000QualityForeground";
        public static string Jpeg2000QualityBackground = "Jpeg2000QualityBackground";
        public static string MRCWriteLayers = "MRCWriteLayers";
        public static string InvertMask = "InvertMask";
        public static string ProcessingProfilePath = "ProcessingProfilePath";
        public static string MRCIterativeJpeg2000 = "MRCIterativeJpeg2000";
        public static string MRCFlipReversed = "MRCFlipReversed";

        /// <summary>
        /// These three differ: each field maps to a Target…Images name.
        /// </summary>
        public static string EncodingMethodColor = "TargetColorImages";
        public static string EncodingMethodGray = "TargetGrayImages";
        public static string EncodingMethodMonochrome = "TargetMonochromeImages";
        /// <summary>
        /// Lower-case, unlike bool.ToString(), which yields "True" or "False".
        /// </summary>
        public static string ValueTrue = "true";
        public static string ValueFalse = "false";
        
        public static string Bmp = "Bmp";

        public static string Memory = "Memory";
    }
}
