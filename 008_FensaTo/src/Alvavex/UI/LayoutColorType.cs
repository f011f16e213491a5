namespace Alvavex.UI
{
    /// <summary>
    /// This enum describes which type of color the UI should have
    /// Currently only the default color is supported
    /// </summary>
    public enum LayoutColorType
    {
        /// <summary>
        /// The only member, so every layout uses it.
        /// </summary>
        PdfBrewer4
    }
}
