/*
 * Compression schemes for TIFF output, shown through EnumDescriptionConverter with localized
 * labels. Each member has an explicit value from 0 to 6, so the numbers stay fixed if members are
 * reordered. None at 0 is also what an unset field holds. The JPEG member is spelled Jpeg, unlike
 * the upper-case names beside it.
 */
using System.ComponentModel;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    [TypeConverter(typeof(EnumDescriptionConverter))]
    public enum TiffCompression
    {
        [LocalizedDescription("ProfileTIFFCompressNone", typeof(TiffCompression))]
        None = 0,
        [LocalizedDescription("ProfileTIFFCompressGroup3", typeof(TiffCompression))]
        Group3 = 1,
        [LocalizedDescription("ProfileTIFFCompressGroup4", typeof(TiffCompression))]
        Group4 = 2,
        [LocalizedDescription("ProfileTIFFCompressRLE", typeof(TiffCompression))]
        RLE = 3,
        [LocalizedDescription("ProfileTIFFCompressLZW", typeof(TiffCompression))]
        LZW = 4,
        [LocalizedDescription("ProfileTIFFCompressJPEG", typeof(TiffCompression))]
        Jpeg = 5,
        [LocalizedDescription("ProfileTIFFCompressPackbits", typeof(TiffCompression))]
        Packbits = 6
    }
}
