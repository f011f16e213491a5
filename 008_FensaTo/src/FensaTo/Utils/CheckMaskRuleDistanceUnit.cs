namespace FensaTo.Utils
{
    /// <summary>
    /// Invalid sits last, so appending a new unit before it keeps existing stored values unchanged.
    /// </summary>
    public enum CheckMaskRuleDistanceUnit
    {
        /// <summary>
        /// Millimeters.
        /// </summary>
        Millimeters,
        /// <summary>
        /// Centimeters.
        /// </summary>
        Centimeters,
        /// <summary>
        /// Inches.
        /// </summary>
        Inches,
        /// <summary>
        /// Feets.
        /// </summary>
        Feets,
        /// <summary>
        /// Points.
        /// </summary>
        Points,
        /// <summary>
        /// Invalid
        /// </summary>
        Invalid,
    }
}
