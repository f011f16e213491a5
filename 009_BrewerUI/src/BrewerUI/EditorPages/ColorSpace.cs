/*
 * Color spaces selectable in the editor, with display text taken from Description attributes.
 */
using System.ComponentModel;

namespace BrewerUI.EditorPages
{
    public enum ColorSpace
    {
        [Description("RGB (Recommended)")]
        RGB = 0,
        [Description("CYMK")]
        CMYK = 1
    }
}
