/*
 * Text keys of the print tile tooltips.
 */
namespace Alvavex.IKU
{
    public static class IKU
    {
        public const string STR_BW_TIP = "STR_BW_TIP";
        public const string STR_COLOR_TIP = "STR_COLOR_TIP";
        public const string STR_SIMPLEX_TIP = "STR_SIMPLEX_TIP";
        public const string STR_DUPLEX_TIP = "STR_DUPLEX_TIP";
    }
}
