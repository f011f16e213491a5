/*
 * JPEG quality choices for TIFF output, shown through EnumDescriptionConverter with localized
 * labels. Each member's integer value equals the number in its name, e.g. (int)TIFFJPEGQuality.Q75
 * is 75. Zero is not a member, so default(TIFFJPEGQuality) is not one of the listed choices.
 */
using System.ComponentModel;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    [TypeConverter(typeof(EnumDescriptionConverter))]
    public enum TIFFJPEGQuality
    {
        [LocalizedDescription("ProfileTIFFCompressQ50", typeof(TIFFJPEGQuality))]
        Q50 = 50,
        [LocalizedDescription("ProfileTIFFCompressQ60", typeof(TIFFJPEGQuality))]
        Q60 = 60,
        [LocalizedDescription("ProfileTIFFCompressQ75", typeof(TIFFJPEGQuality))]
        Q75 = 75,
        [LocalizedDescription("ProfileTIFFCompressQ80", typeof(TIFFJPEGQuality))]
        Q80 = 80,
        [LocalizedDescription("ProfileTIFFCompressQ85", typeof(TIFFJPEGQuality))]
        Q85 = 85,
        [LocalizedDescription("ProfileTIFFCompressQ100", typeof(TIFFJPEGQuality))]
        Q100 = 100
    }
}
