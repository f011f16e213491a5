/*
 * Three enums describe where a stamp goes: an orientation angle, a cell in a three-by-three grid,
 * and a Top or Bottom level. Each member carries a plain Description text rather than a localized
 * one, and each value is set explicitly, so reordering members keeps their numbers.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;
using System.ComponentModel;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Degrees in steps of 45, with Bottom at 90 and Left at 180, so angles grow toward the bottom,
    /// as in screen coordinates with y pointing down.
    /// </summary>
    public enum StampOrientation
    {
        [Description("Right")]
        Right = 0,
        [Description("BottomRight")]
        BottomRight = 45,
        [Description("Bottom")]
        Bottom = 90,
        [Description("BottomLeft")]
        BottomLeft = 135,
        [Description("Left")]
        Left = 180,
        [Description("TopLeft")]
        TopLeft = 225,
        [Description("Top")]
        Top = 270,
        [Description("TopRight")]
        TopRight = 315
    };
    /// <summary>
    /// Row-major grid numbering, value = row * 3 + column, e.g. MiddleRight is 1 * 3 + 2 = 5 and
    /// BottomCenter is 2 * 3 + 1 = 7.
    /// </summary>
    public enum StampPosition
    {
        [Description("Top left")]
        TopLeft = 0,
        [Description("Top center")]
        TopCenter = 1,
        [Description("Top right")]
        TopRight = 2,
        [Description("Middle left")]
        MiddleLeft = 3,
        [Description("Middle center")]
        MiddleCenter = 4,
        [Description("Middle right")]
        MiddleRight = 5,
        [Description("Bottom left")]
        BottomLeft = 6,
        [Description("Bottom center")]
        BottomCenter = 7,
        [Description("Bottom right")]
        BottomRight = 8
    };

    public enum StampZLevel
    {
        [Description("Top")]
        Top = 0,
        [Description("Bottom")]
        Bottom = 1
    };
}
