namespace BrewerUI.EditorPages
{
    /// <summary>
    /// One stop of the TIFF resolution slider: its dpi and the texts shown for it.
    /// </summary>
    public class TIFFSliderHelper
    {
        public int DPI { get; set; }
        public string ImageQuality { get; set; }
        public string Optimized { get; set; }
    }
}
