/*
 * Color depth choices for TIFF output, shown through EnumDescriptionConverter. Values are implicit
 * and follow declaration order rather than the depth in the name: Depth24 is 0, Depth1 is 1 and
 * Depth4 is 4. Reordering members changes their integer values.
 */
using System.ComponentModel;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    [TypeConverter(typeof(EnumDescriptionConverter))]
    public enum TiffColorDepth
    {
        [LocalizedDescription("ProfileTIFFCompressDepth24", typeof(TiffColorDepth))]
        Depth24,
        [LocalizedDescription("ProfileTIFFCompressDepth1", typeof(TiffColorDepth))]
        Depth1,
        [LocalizedDescription("ProfileTIFFCompressDepth8", typeof(TiffColorDepth))]
        Depth8,
        [LocalizedDescription("ProfileTIFFCompressDepth8Gray", typeof(TiffColorDepth))]
        Depth8Gray,
        [LocalizedDescription("ProfileTIFFCompressDepth4", typeof(TiffColorDepth))]
        Depth4
    }
}
