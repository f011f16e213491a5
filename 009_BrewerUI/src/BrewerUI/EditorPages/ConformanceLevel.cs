using BrewerUI.Localization;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Conformance level; the comments name the ISO 24517 parts with minimum and maximum color
    /// requirements.
    /// </summary>
    public enum ConformanceLevel
    {
        [LocalizedDescription("ConformanceLevelBasic", typeof(ConformanceLevel))]
        /// <summary>
        /// min. CIE RGB, MAX. XXX
        /// ISO 24517-1
        /// </summary>
        Basic = 0, 
        
        [LocalizedDescription("ConformanceLevelComfort", typeof(ConformanceLevel))]
        /// <summary>
        /// min. sRGB ICC v2, MAX. Arbitrary
        /// ISO 24517-2
        /// </summary>
        Comfort = 1,

        [LocalizedDescription("ConformanceLevelExtended", typeof(ConformanceLevel))]
        /// <summary>
        /// min. ISO ICC V4, MAX: Arbitrary
        /// ISO 24517-2
        /// </summary>
        Extended = 2
    }
}
