/*
 * The image compressions that the old PDF compression page (ProfilePDFCompress) offers in its
 * manual settings and names in its presets; its combo boxes list them in this order.
 */
namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Compression of color and gray images.
    /// </summary>
    public enum ColorImageCompression
    {
        LosslessZIP,
        JPEG,
        JPEG2000
    }

    /// <summary>
    /// Compression of two-color (monochrome) images.
    /// </summary>
    public enum MonochromeImageCompression
    {
        JBIG2,
        CCITTGroup4
    }

    /// <summary>
    /// JPEG quality, from the smallest file to the best image.
    /// </summary>
    public enum JPEGCompression
    {
        Minimum,
        Low,
        Medium,
        High,
        Maximum
    }
}
