/*
 * Describes one table cell: how many rows and columns it spans, whether it is marked for removal,
 * whether it takes part in a vertical merge, and whether it is a header.
 */
namespace SydeRel.UA.Objects
{
    public class CellMetadata
    {
        public int RowSpan { get; set; }
        public int ColumnSpan { get; set; }
        public bool Remove { get; set; }
        public bool VerticalMerge { get; set; }
        public bool IsHeader { get; set; }

        /// <summary>
        /// Values are stored exactly as given, with no range checks, so a span of zero or a
        /// negative span is kept.
        /// </summary>
        public CellMetadata(int RowSpan, int ColumnSpan, bool Remove, bool VerticalMerge, bool IsHeader)
        {
            this.RowSpan = RowSpan;
            this.ColumnSpan = ColumnSpan;
            this.Remove = Remove;
            this.VerticalMerge = VerticalMerge;
            this.IsHeader = IsHeader;
        }
    }
}
