namespace BrewerUI.Utils
{
    public static class FontStyleMethods
    {
        /// <summary>
        /// Flag test, so a combined style such as bold and italic answers true to both.
        /// </summary>
        public static bool IsBold(this FontStyle Style)
        {
            return (Style & FontStyle.Bold) == FontStyle.Bold;
        }

        public static bool IsItalic(this FontStyle Style)
        {
            return (Style & FontStyle.Italic) == FontStyle.Italic;
        }

        public static bool IsUnderline(this FontStyle Style)
        {
            return (Style & FontStyle.Underline) == FontStyle.Underline;
        }
    }
}
