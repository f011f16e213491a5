/*
 * Constants of the layout code: the special cell's font, the cell reference parts and the legacy
 * author name that Excel gives the note mirroring a threaded comment ("tc={id}").
 */
namespace AlvavexCommon
{
    public static class Constants
    {
        public const string IPALEXGOTHIC = "IPAexGothic";
        /// <summary>The absolute-reference mark, which stored cell references never contain.</summary>
        public const string REL_ADDR_PLACEHOLDER = "$";
        /// <summary>The column letters at the start of a cell reference.</summary>
        public const string COLUMN_OFFSET_PATTERN = "^[A-Z]+";
        public const string FIELD_AUTHOR_ID = "id";
        public const string PATTERN_AUTHOR_ID = @"^tc=(?<id>\{[0-9A-Fa-f-]+\})$";
    }
}
