/*
 * Strip size choices for TIFF output. Each value is the size in the name divided by 8K: S256K is
 * 256 / 8 = 32 and S2M is 2048 / 8 = 256. SNone is 0.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    public enum TiffStripSize
    {
        [LocalizedDescription("ProfileTIFFAdvancedNone", typeof(TiffStripSize))]
        SNone = 0,
        [LocalizedDescription("ProfileTIFFAdvancedS8K", typeof(TiffStripSize))]
        S8K = 1,
        [LocalizedDescription("ProfileTIFFAdvancedS32K", typeof(TiffStripSize))]
        S32K = 4,
        [LocalizedDescription("ProfileTIFFAdvancedS64K", typeof(TiffStripSize))]
        S64K = 8,
        [LocalizedDescription("ProfileTIFFAdvancedS256K", typeof(TiffStripSize))]
        S256K = 32,
        [LocalizedDescription("ProfileTIFFAdvancedS1M", typeof(TiffStripSize))]
        S1M = 128,
        [LocalizedDescription("ProfileTIFFAdvancedS2M", typeof(TiffStripSize))]
        S2M = 256
    }
}
