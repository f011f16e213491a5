/*
 * Combinable font style bits, e.g. Bold | Underline is 5; None (0) is plain.
 */
using System;

namespace BrewerUI.Utils
{
    [Flags]
    public enum FontStyle
    {
        None = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4
    };
}
