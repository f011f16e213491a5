// Hidden string pool ma.Constant_Strings / ma.Constant_FileNames: their text is not in this
// repository. Placeholder: each called member holds its own name.
namespace ma
{
    public static class Constant_Strings
    {
        public const string BACKGROUND = nameof(BACKGROUND);
        public const string BOUNDING_BOX = nameof(BOUNDING_BOX);
        public const string CAPTION_SAME_PAGE = nameof(CAPTION_SAME_PAGE);
        public const string CONTRAST = nameof(CONTRAST);
        public const string CONTRAST_WCAG = nameof(CONTRAST_WCAG);
        public const string ERROR_INLINED_SHAPES = nameof(ERROR_INLINED_SHAPES);
        public const string ERROR_OBJECT_INSPECTOR = nameof(ERROR_OBJECT_INSPECTOR);
        public const string FONT_SIZE = nameof(FONT_SIZE);
        public const string FOREGROUND = nameof(FOREGROUND);
        public const string IS_BOLD = nameof(IS_BOLD);
        public const string PAGE = nameof(PAGE);
        public const string RELATIVE_POS = nameof(RELATIVE_POS);
        public const string STR_COLOR_CONTRAST_VIOALTION = nameof(STR_COLOR_CONTRAST_VIOALTION);
        public const string SYMBOLS = nameof(SYMBOLS);
        public const string WARNING_WORD_OBJECT_INSPECTOR = nameof(WARNING_WORD_OBJECT_INSPECTOR);
        public const string WORD = nameof(WORD);
    }

    public static class Constant_FileNames
    {
        public const string TABLE_ONE_LINE_FOOTER = nameof(TABLE_ONE_LINE_FOOTER);
        public const string TOCBREAKS = nameof(TOCBREAKS);
    }
}
