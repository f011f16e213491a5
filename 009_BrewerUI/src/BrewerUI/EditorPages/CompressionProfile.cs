using System;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Image compression profile. Values are stored, so numbers must stay fixed; 5 is kept only so
    /// it cannot be reused.
    /// </summary>
    public enum CompressionProfile
    {
        CompressionNormal = 0,      // 300[150] dpi - best quality - lossless
        CompressionHigher = 1,      // 100[100] dpi - not selectable in pj
        CompressionHighest = 2,     // 72[75] dpi - lossy - best compression
        LossLessJPEG = 3,           // JPEG - lossless - old items using this still work
        LosslessZIP = 4,            // Flate - mostly lossless - article: https://helpx.adobe.com/acrobat/using/pdf-properties.html
        /// <summary>
        /// Marked as an error so new code cannot select it, while stored value 5 still exists.
        /// </summary>
        [Obsolete("Use CompressionProfileUseAI instead", true)]
        CompressionAI = 5,          // don't use this any more    
        CompressionFast = 6         // 300 dpi - both with jbig2 and jpeg, best size/speed - most lossless
    }
}
