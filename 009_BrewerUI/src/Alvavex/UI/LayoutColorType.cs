namespace Alvavex.UI
{
    /// <summary>
    /// Enumeration of known layout color types.
    /// </summary>
    public enum LayoutColorType
    {
        /// <summary>
        /// Only member, value zero.
        /// </summary>
        PdfBrewer4,
        Default,
    }
}
