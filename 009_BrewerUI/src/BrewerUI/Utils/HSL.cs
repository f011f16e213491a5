/*
 * Mutable hue, saturation and lightness triple of doubles; no range is enforced.
 */
namespace BrewerUI.Utils
{
    public struct HSL
    {
        public double h;
        public double s;
        public double l;
    }
}
