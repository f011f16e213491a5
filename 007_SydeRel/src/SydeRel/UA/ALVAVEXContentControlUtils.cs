using Microsoft.Office.Interop.Word;

namespace SydeRel.UA
{
    /// <summary>
    /// The content control that wraps a table and tells, through its tag, how the table is
    /// exported (plain, layout table with a reading order, list); see FormFields.ContentControlTable.
    /// </summary>
    internal static class ALVAVEXContentControlUtils
    {
        /// <summary>
        /// True when the range lies in a content control with a tag; Tag is that tag.
        /// </summary>
        public static bool GetTag(Range Range, out string Tag)
        {
            Tag = Range.ParentContentControl?.Tag;
            return !string.IsNullOrEmpty(Tag);
        }

        /// <summary>
        /// Removes the content control around the range and keeps its content.
        /// </summary>
        public static void Remove(Range Range)
        {
            Range.ParentContentControl?.Delete(false);
        }

        /// <summary>
        /// Wraps the range in a new content control with the given title and tag, in place of the
        /// one that wrapped it.
        /// </summary>
        public static void Replace(Range Range, string Title, string Tag)
        {
            Remove(Range);
            object Target = Range;
            ContentControl Control = Range.Document.ContentControls.Add(WdContentControlType.wdContentControlRichText, ref Target);
            Control.Title = Title;
            Control.Tag = Tag;
        }
    }
}
