/*
 * Plain data holder: five settable string properties with no validation or behaviour of their own.
 */
namespace BrewerUI.EditorPages
{
    public class SliderHelper
    {
        public string FileSize { get; set; }
        public string CompressionType { get; set; }
        public string ImageQuality { get; set; }
        public string Optimized { get; set; }
        public string Image { get; set; }
    }

}
