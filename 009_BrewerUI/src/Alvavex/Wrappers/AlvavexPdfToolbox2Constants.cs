using System;

namespace Alvavex.Wrappers
{
    /// <summary>
    /// Fixed property values and property names for the job; the names are the enum descriptions,
    /// so they follow any change to AlvavexProperty.
    /// </summary>
    public class AlvavexPdfToolbox2Constants
    {
        // PdfVersion: New target pdf format version
        public static string PdfVersion1_4 = "1.4";
        /// <exclude />
        public static string PdfVersion1_5 = "1.5";
        /// <exclude />
        public static string PdfVersion1_6 = "1.6";
        /// <exclude />
        public static string PdfVersion1_7 = "1.7";
        /// <summary>
        /// These fields are static but not readonly, so any code can reassign them for the whole
        /// process.
        /// </summary>
        public static string PdfVersion2_0 = "2.0";

        // JpegQuality: jpeg_quality 0-100, 35
        public static string JpegQuality = AlvavexProperty.CompressQuality.GetDescription();
        // Jpeg2000Quality: jpeg2000_quality 0-100
        public static string Jpeg2000Quality = AlvavexProperty.Jpeg2000Quality.GetDescription();
        // Jpeg2000QualityForeground: jpeg2000_quality fg
        public static string Jpeg2000QualityForeground = AlvavexProperty.Jpeg2000QualityForeground.GetDescription();
        // Jpeg2000QualityBackground: jpeg2000_quality bg
        public static string Jpeg2000QualityBackground = AlvavexProperty.Jpeg2000QualityBackground.GetDescription();
        // MRCWriteLayers: <Boolean> mrc_write_layers
        public static string MRCWriteLayers = AlvavexProperty.MRCWriteLayers.GetDescription();
        // InvertMask: <Boolean> mrc_inversion true
        public static string InvertMask = AlvavexProperty.InvertMask.GetDescription();
        // ProcessingProfilePath: pdfa_icc
        public static string ProcessingProfilePath = AlvavexProperty.ProcessingProfilePath.GetDescription();
        // MRCIterativeJpeg2000: mrc_iterative_jpeg2000 true; 7.5.0+
        public static string MRCIterativeJpeg2000 = AlvavexProperty.MRCIterativeJpeg2000.GetDescription();
        // MRCFlipReversed: mrc_flip_reversed true; 7.5.0+
        public static string MRCFlipReversed = AlvavexProperty.MRCFlipReversed.GetDescription();

        // Constants for ImageEncodingMethodColor, ImageEncodingMethodGray, ImageEncodingMethodMonochrome:
        public static string EncodingMethodColor = "Color";
        /// <exclude />
        public static string EncodingMethodGray = "Gray";
        /// <exclude />
        public static string EncodingMethodMonochrome = "Monochrome";

        //RESERVED
        public static string ValueTrue = "true";
        /// <exclude />
        public static string ValueFalse = "false";
        // MemoryOutput
        public static string Bmp = "bmp";
        /// <exclude />
        public static string Memory = "memory";
    }
}
