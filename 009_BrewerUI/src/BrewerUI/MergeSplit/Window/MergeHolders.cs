/*
 * Plain-named constants of the merge window: the engine properties and command of a merge, the
 * keys of the JSON messages that other instances send it, and the separators and file types of
 * the file lists it builds.
 */
using System;

namespace BrewerUI.MergeSplit
{
    internal static class Properties
    {
        public const string FILENAME = "FileName";
        public const string MSEC_CAN_ACCESS_BREWER = "CanAccessBrewer";
        public const string OUTPUT_FILENAME = "Settings/Merge/OutputFile";
        public const string INPUT_FILENAME = "Settings/Merge/InputFiles";
        public const string PAGE_ROTATION = "Settings/Merge/PageRotation";
        public const string INTER_FILENAMEPASSWORD = "Settings/Merge/Passwords";
        public const string PROPERTY_FILENAME = "filename";
        public const string PROPERTY_MESSAGE = "message";
    }

    internal static class Actions
    {
        public const string MERGE_FILES = "mergefiles";
    }

    /// <summary>
    /// The tags of the messages that the window exchanges with other instances.
    /// </summary>
    internal static class Messages
    {
        public static readonly IntPtr MergeSplitTag = new IntPtr(1);
        public static readonly IntPtr DisplayMessageTag = new IntPtr(2);
        public static readonly IntPtr DisplayMessageReplyTag = new IntPtr(3);
    }

    internal static class FileTypes
    {
        public const string PDF = ".pdf";
        public const string PERCENT = "%";
    }

    internal static class PdfBrewerConstants
    {
        public const char CHAR_VERTICALBAR = '|';
        public const string CHAR_RANGE = "-";
        public const char CHAR_CAP = '^';
    }

    internal static class UtilStrings
    {
        public const string ID_BREWERSUITE_TEMPPREFIX = "ALVAVEX";
    }

    internal static class FontAwesome5
    {
        internal static class SolidIcons
        {
            public const string Check = "\uf00c";
        }
    }
}
