using System.Collections.Generic;
using System.Windows;
using AddinRibbon.Utils;
using EMFShared;
using SharedExcel;
using Xunit;

namespace ValbeVio.Tests
{
    /// <summary>
    /// EMFLayoutTool places the sheet's comments on the printed page by the row and column
    /// headers found in the page's EMF records.
    /// </summary>
    public class EMFLayoutTests
    {
        private static EMFRecordMetadata Header(double left, double width, bool column)
        {
            return new EMFRecordMetadata { Page = 1, Rectangle = new Rect(left, 0, width, 10), IsColHeader = column, IsRowHeader = !column };
        }

        private static SheetLayoutInfo Sheet(CommentHelper comment, List<CellRange> merged, List<uint> skippedColumns)
        {
            return new SheetLayoutInfo
            {
                SheetComments = new Dictionary<string, CommentHelper> { [comment.relativeAddress] = comment },
                RelativeMergedCellsCache = merged,
                SkippedHeaders = new SkippedHeaderHelper { SkippedRowHeaders = new List<uint>(), SkippedColumnHeaders = skippedColumns },
            };
        }

        [Fact]
        public void CommentOnAMergeEndingInAHiddenColumn_CoversOnlyTheShownColumn()
        {
            // A1:B1 is merged and column B is hidden, so the page shows the headers of A and C.
            CommentHelper comment = new CommentHelper { relativeAddress = "A1", comment = "note" };
            ExcelLayoutInfo layout = new ExcelLayoutInfo
            {
                SheetsLayoutInfo = new Dictionary<string, SheetLayoutInfo>
                {
                    ["Data"] = Sheet(comment, new List<CellRange> { new CellRange(new CellCoordinates(1, 1), new CellCoordinates(1, 2)) }, new List<uint> { 2 }),
                },
            };
            List<EMFRecordMetadata> records = new List<EMFRecordMetadata> { Header(0, 10, false), Header(10, 20, true), Header(30, 20, true) };

            EMFLayoutTool.ProcessEMFLayout(records, new ConversionInfo { comments = true }, layout);

            Assert.NotNull(comment.BoundingBox);
            Assert.Equal(20, comment.BoundingBox.width, 6);
        }

        [Fact]
        public void PageWithoutHeaders_DoesNotStopTheLayoutOfTheOtherSheets()
        {
            CommentHelper comment = new CommentHelper { relativeAddress = "A1", comment = "note" };
            ExcelLayoutInfo layout = new ExcelLayoutInfo
            {
                SheetsLayoutInfo = new Dictionary<string, SheetLayoutInfo>
                {
                    ["Data"] = Sheet(comment, new List<CellRange>(), new List<uint>()),
                    ["Chart"] = Sheet(new CommentHelper { relativeAddress = "A1" }, new List<CellRange>(), new List<uint>()),
                },
            };
            List<EMFRecordMetadata> records = new List<EMFRecordMetadata> { Header(0, 10, false), Header(10, 20, true) };
            // Page 2 holds a drawing only: no row or column header.
            records.Add(new EMFRecordMetadata { Page = 2, Rectangle = new Rect(5, 5, 40, 40) });

            EMFLayoutTool.ProcessEMFLayout(records, new ConversionInfo { comments = true }, layout);

            Assert.NotNull(comment.BoundingBox);
            Assert.Equal(1, layout.SheetsLayoutInfo["Data"].Page);
            Assert.Equal(0, layout.SheetsLayoutInfo["Chart"].Page);
        }
    }
}
