namespace Alvavex.UI
{
    /// <summary>
    /// Enumeration of known layout color types.
    /// </summary>
    public enum LayoutColorType
    {
        /// <summary>
        /// Value zero.
        /// </summary>
        PdfBrewer4,
        Default,
    }
}
