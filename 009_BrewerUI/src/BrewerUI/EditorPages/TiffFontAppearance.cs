/*
 * Three-way TIFF font setting with localized labels: Off is 0, On is 1, Default is 2, so
 * default(TiffFontAppearance) is Off, not Default.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    public enum TiffFontAppearance
    {
        [LocalizedDescription("ProfileTIFFAdvancedOff", typeof(TiffFontAppearance))]
        Off,
        [LocalizedDescription("ProfileTIFFAdvancedOn", typeof(TiffFontAppearance))]
        On,
        [LocalizedDescription("ProfileTIFFAdvancedDefault", typeof(TiffFontAppearance))]
        Default
    }
}
