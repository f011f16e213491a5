/*
 * Trims a worksheet's threaded comments to a rectangular layout region, records the kept ones, and
 * maps absolute sheet coordinates to coordinates relative to that region with hidden rows and
 * columns squeezed out. FetchAndCleanThreadedComments walks the threaded comments and passes each
 * one inside the inclusive row and column bounds to StoreThreadedComment. StoreThreadedComment
 * computes the comment's relative address through GetRelativeCellReference and files it per sheet
 * in WorkbookLayoutInfo. FetchAndCleanThreadedComments then strips the comments it did not keep
 * from both the threaded and the legacy comment parts. In the relative-address methods the
 * region's top-left cell becomes row 1, column 1, and hidden rows and columns lying between it and
 * the target are subtracted. Smaller helpers add cell formats to the stylesheet, read a cell's
 * horizontal alignment, insert or find cells in a row, and look up ranges by cell or row.
 */
using AddinRibbon.Utils;
using AlvavexCommon;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.Office2019.Excel.ThreadedComments;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using Color = System.Windows.Media.Color;
using OpenXmlColor = DocumentFormat.OpenXml.Spreadsheet.Color;
using Font = DocumentFormat.OpenXml.Spreadsheet.Font;
using Rectangle = System.Drawing.Rectangle;
using Sheet = DocumentFormat.OpenXml.Spreadsheet.Sheet;

namespace SharedExcel
{
    public partial class ExcelLayoutTool
    {
        // Returns the index of the cell format associated to a given font,fill and alignment
        // *** It creates the format if needed
        private UInt32Value InsertStyleInStyleSheet(WorkbookPart workbookPart, DocumentFormat.OpenXml.Spreadsheet.Font Font = null, Fill Fill = null, Alignment Alignment = null)
        {

            // With no font, fill or alignment there is nothing to put in a format, so the call
            // logs and falls back to format 0, the workbook's first cell format.
            if (Font == null && Fill == null && Alignment == null)
            {
                QuickLogger.LogError("Could not find corresponding format for null values. Defaulting to first cell format.");
                return 0;
            }

            // The font, fill and format indices below are all derived from the Count attributes,
            // so each count must equal the number of child elements already in its list.
            Stylesheet StyleSheet = workbookPart.WorkbookStylesPart.Stylesheet;
            Fills Fills = null;
            CellFormats CellFormats = null;
            Fonts Fonts = null;

            if (StyleSheet == null)
            {
                StyleSheet = new Stylesheet();
                Fills = new Fills() { Count = 1 };
                CellFormats = new CellFormats() { Count = 1 };
                Fonts = new Fonts() { Count = 1 };
            }
            else
            {
                Fills = StyleSheet.Fills;
                CellFormats = StyleSheet.CellFormats;
                Fonts = StyleSheet.Fonts;
            }

            // A fresh format is appended on every call and no existing format is searched for, so
            // two calls with equal arguments add two formats.
            CellFormat CellFormat = new CellFormat();

            if (Font != null)
            {
                // The font goes to the end of the list, so its index is the old count: with
                // Fonts.Count 3 it becomes child 3, Count turns 4, and FontId is 4 - 1 = 3.
                Fonts.Append(Font);
                Fonts.Count += 1;
                var fontIndex = Fonts.Count - 1;
                CellFormat.FontId = fontIndex;
                CellFormat.ApplyFont = true;
            }
            if (Alignment != null)
            {
                // Alignment is stored inside the cell format itself rather than in a shared list,
                // so it needs no index.
                CellFormat.Alignment = Alignment;
                CellFormat.ApplyAlignment = true;
            }
            if (Fill != null)
            {
                // Uses the same end-append scheme as the font, so FillId is the fill count from
                // before the append.
                Fills.Append(Fill);
                Fills.Count += 1;
                var fillIndex = Fills.Count - 1;
                CellFormat.FillId = fillIndex;
                CellFormat.ApplyFill = true;
            }


            // The returned position of the new format is the value a cell's StyleIndex must hold
            // to use it.
            CellFormats.AppendChild(CellFormat);
            CellFormats.Count += 1;
            return CellFormats.Count - 1;
        }

        private HorizontalAlignmentValues GetCellContentAligment(Stylesheet StyleSheet, Cell Cell)
        {
            // Left is the result for unstyled cells, for formats that don't apply alignment, and
            // for any failure during the lookup.
            HorizontalAlignmentValues cellAlignment = HorizontalAlignmentValues.Left;

            try
            {
                if (Cell.StyleIndex != null)
                {
                    // StyleIndex is a zero-based position in the cell format list, so ElementAt
                    // picks the format by counting; an index past the end throws and the empty
                    // catch absorbs it.
                    CellFormat cellformat = StyleSheet.CellFormats.Descendants<CellFormat>()
                            .ElementAt((int)Cell.StyleIndex.Value);

                    // All three must hold: ApplyAlignment on, an Alignment element present, and
                    // its Horizontal attribute set; otherwise the Left default stands.
                    if (cellformat.ApplyAlignment && cellformat.Alignment != null && cellformat.Alignment.Horizontal != null)
                    {
                        cellAlignment = cellformat.Alignment.Horizontal;
                    }

                }
            }
            catch { }

            return cellAlignment;
        }

        private struct CellHeightTop
        {

            public double height;
            public double top;
        }

        private struct CellWidthLeft
        {
            public double width;
            public double left;
        }

        private void FetchAndCleanThreadedComments(
            WorksheetPart WorksheetPart,
            PersonList Persons,
            bool thereAreNoteComments,
            IEnumerable<Row> hiddenRows,
            IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Column> hiddenCols,
            UInt32 fromRow,
            UInt32 toRow,
            UInt32 fromCol,
            UInt32 toCol,
            string shName
            )
        {

            // Only the worksheet's first threaded comments part is examined.
            WorksheetThreadedCommentsPart ThreadedCommentPart = WorksheetPart.WorksheetThreadedCommentsParts.First();

            if (ThreadedCommentPart != null)
            {
                var belongingThreadedComments = new List<ThreadedComment>();
                var nonBelongingThreadedComments = new List<ThreadedComment>();
                foreach (ThreadedComment ThreadedComment in ThreadedCommentPart.ThreadedComments)
                {
                    var thCoord = CoordinatesUtils.GetCellCoordinates(ThreadedComment.Ref);
                    // Each Ref is converted to row and column numbers and tested against the
                    // inclusive bounds; with rows 2..10 and columns 1..5, a comment at C4 is
                    // stored and kept, while one at G4 is marked for removal.
                    if (fromRow <= thCoord.row && thCoord.row <= toRow && fromCol <= thCoord.column && thCoord.column <= toCol)
                    {
                        // StoreThreadedComment logs and returns when it hits an
                        // InvalidOperationException, so the comment stays in the part even if it
                        // was not recorded.
                        this.StoreThreadedComment(ThreadedComment, Persons, hiddenRows, hiddenCols, fromRow, toRow, fromCol, toCol, shName);

                        belongingThreadedComments.Add(ThreadedComment);
                    }
                    else
                    {
                        nonBelongingThreadedComments.Add(ThreadedComment);
                    }
                }
                // Removal waits for a second loop because detaching elements while enumerating the
                // ThreadedComments collection would disturb that enumeration.
                foreach (ThreadedComment noBelCom in nonBelongingThreadedComments)
                {
                    noBelCom.Remove();
                }

                // When no comment falls inside the bounds, the threaded part is deleted outright,
                // and so is the legacy comment part unless note comments must survive.
                if (belongingThreadedComments.Count == 0)
                {
                    // Delete legacy Comment part if empty
                    if (!thereAreNoteComments)
                    {
                        // The legacy part is removed from the worksheet through its relationship
                        // id.
                        var legacyPartId = WorksheetPart.GetIdOfPart(WorksheetPart.WorksheetCommentsPart);
                        WorksheetPart.DeletePart(legacyPartId);
                    }
                    // Delete Threaded Comment part if empty
                    WorksheetPart.DeleteParts(WorksheetPart.WorksheetThreadedCommentsParts);
                }

                // Empty space of the Comment part reserved to belonging threaded comments.
                // If there are note comments these remain unaffected.
                var LegacyCommentPart = WorksheetPart.WorksheetCommentsPart;
                // If the legacy part was deleted above, this is null and the cleanup is skipped;
                // otherwise legacy entries that mirror removed threaded comments are stripped.
                if (LegacyCommentPart != null)
                {
                    Comments comments = LegacyCommentPart.Comments;

                    RemoveNonBelongingThreadedComments(belongingThreadedComments, comments.CommentList, WorksheetPart.WorksheetCommentsPart.Comments.Authors);
                }
            }
        }

        private void RemoveNonBelongingThreadedComments(List<ThreadedComment> ThreadedCommentList, CommentList Comments, Authors Authors)
        {
            if (Comments != null)
            {
                // ToList copies the comments first, so removing one inside the loop doesn't break
                // iteration over the live list.
                foreach (Comment c in Comments.Elements<Comment>().ToList())
                {
                    // A failure, such as an AuthorId past the end of Authors, skips only that
                    // comment, and the loop goes on.
                    try
                    {

                        // A legacy comment's AuthorId indexes the Authors list; the author's text
                        // is matched against Constants.PATTERN_AUTHOR_ID to pull out a threaded
                        // comment id.
                        Match m = Regex.Match(Authors.ElementAt((int)c.AuthorId.Value).InnerText, Constants.PATTERN_AUTHOR_ID);
                        // Comments whose author text doesn't match the pattern are never removed
                        // here.
                        if (m.Success)
                        {
                            string id = m.Groups[Constants.FIELD_AUTHOR_ID].Value;
                            // If no kept threaded comment has the extracted Id, the threaded
                            // comment was dropped, so its legacy counterpart is removed too.
                            if (!ThreadedCommentList.Any(th => th.Id == id))
                            {
                                c.Remove();
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        private void StoreThreadedComment(ThreadedComment ThreadedComment, DocumentFormat.OpenXml.Office2019.Excel.ThreadedComments.PersonList Persons, IEnumerable<Row> hiddenRows, IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Column> hiddenCols, UInt32 fromRow, UInt32 toRow, UInt32 fromCol, UInt32 toCol, string shName)
        {

            try
            {
                // First throws InvalidOperationException when no person has the comment's
                // PersonId; the catch below turns that into a log entry, and the comment is not
                // stored.
                Person Person = Persons.Where(p => (p as Person).Id.Value == ThreadedComment.PersonId.Value).First() as Person;

                string text = ThreadedComment.ThreadedCommentText.Text;

                // address keeps the absolute Ref and relativeAddress is the position inside the
                // region. GetRelativeCellReference throws InvalidOperationException for a hidden
                // cell or one above or left of the region, and that lands in the same catch.
                CommentHelper ch = new CommentHelper()
                {
                    address = ThreadedComment.Ref,
                    relativeAddress = GetRelativeCellReference(ThreadedComment.Ref, fromRow, fromCol, hiddenRows, hiddenCols),
                    comment = text,
                    author = Person.DisplayName,
                    CommentType = CommentType.COMMENT,
                    Replies = new List<CommentHelper>()
                };

                // The first comment found at a cell becomes the entry for that Ref, and each later
                // one at the same Ref is added to its Replies, so document order decides which is
                // the parent.
                if (WorkbookLayoutInfo.SheetsLayoutInfo[shName].SheetComments.TryGetValue(ThreadedComment.Ref, out _))
                {
                    WorkbookLayoutInfo.SheetsLayoutInfo[shName].SheetComments[ThreadedComment.Ref].Replies.Add(ch);
                }
                else
                {
                    WorkbookLayoutInfo.SheetsLayoutInfo[shName].SheetComments.Add(ThreadedComment.Ref, ch);
                }
            }
            catch (InvalidOperationException exp)
            {
                QuickLogger.LogError($"Couldn't find the Person with corresponding PersonId for comment in {ThreadedComment.Ref} -- {exp.Message}");
            }
        }

        private void InsertCell(Row row, Cell cell)
        {
            // Only the column of the new cell matters here; the row is taken as the caller gives
            // it.
            UInt32 colIndex = CoordinatesUtils.GetCellCoordinates(cell.CellReference).column;

            // Skips the leading cells whose column sorts before the new cell's column, which
            // relies on the row's cells already being in column order; a reference that doesn't
            // match COLUMN_OFFSET_PATTERN also ends the skip.
            IEnumerable<Cell> rightCells = row.Descendants<Cell>()
                   .SkipWhile(c => {
                       var pattern = Constants.COLUMN_OFFSET_PATTERN;
                       Match m = Regex.Match(c.CellReference, pattern, RegexOptions.IgnoreCase);

                       if (m.Success && CoordinatesUtils.GetColNumberFromLetter(m.Value) < colIndex)
                       {
                           return true;
                       }

                       return false;
                   });

            // For a new cell in column C and existing cells A, B, D, the skip stops at D and the
            // cell goes before it; an existing C cell would also stop the skip, so the new cell
            // lands in front of it rather than replacing it.
            if (rightCells.Any())
            {
                rightCells.First().InsertBeforeSelf(cell);
            }
            else
            {
                // With no cell at or right of the column, the new cell goes last.
                row.Append(cell);
            }

        }

        private Cell GetCell(string CellReference, IEnumerable<Row> rows)
        {
            Cell cell = null;
            CellCoordinates CellCoordinates = CoordinatesUtils.GetCellCoordinates(CellReference);
            try
            {
                // Takes the first row whose RowIndex equals the parsed row; if there is none,
                // First throws and the catch reports a missing cell.
                Row row = rows.SkipWhile(r => r.RowIndex != CellCoordinates.row).First();

                // The relative-address placeholder is stripped so the text can match the plain
                // CellReference stored on the cell.
                if (CellReference.Contains(Constants.REL_ADDR_PLACEHOLDER))
                {
                    CellReference = CellReference.Replace(Constants.REL_ADDR_PLACEHOLDER, "");
                }

                cell = row.Descendants<Cell>().SkipWhile(c => c.CellReference != CellReference).First();
            }
            catch
            {
                // Every lookup failure, whether of the row or of the cell, surfaces as this same
                // generic exception.
                throw new Exception("The requested cell doesn't exist");
            }
            return cell;
        }

        private string GetRelativeCellRangeReference(string RangeCellReference, uint fromRow, uint fromCol, IEnumerable<Row> hiddenRows, IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Column> hiddenCols)
        {
            // When the region starts at A1 and nothing is hidden, relative and absolute addresses
            // coincide, so only the placeholder is stripped.
            if (fromRow == 1 && fromCol == 1 && !hiddenRows.Any() && !hiddenCols.Any())
            {
                return RangeCellReference.Replace(Constants.REL_ADDR_PLACEHOLDER, "");
            }

            // Expects a two-part "from:to" reference; GetRelativeRange parses and shifts both
            // corners together.
            var cellRef = RangeCellReference.Split(':');
            var fromCell = CoordinatesUtils.GetCellCoordinates(cellRef[0]);
            var toCell = CoordinatesUtils.GetCellCoordinates(cellRef[1]);

            var relativeCell = GetRelativeRange(fromCell, toCell, fromRow, fromCol, hiddenRows, hiddenCols);

            return relativeCell.ToCellReference();
        }

        private uint GetRelativeRow(uint rowIndex, uint fromRow, IEnumerable<Row> hiddenRows)
        {
            if (fromRow == 1 && !hiddenRows.Any())
            {
                return rowIndex; // Nothing needs to be done in this case
            }

            // Rows above the region and hidden rows have no relative position, so both throw
            // instead of returning a number.
            if (rowIndex < fromRow)
            {
                throw new InvalidOperationException("The cell's row you're trying to retrieve is before the beginning of the LayoutObject.");
            }

            if (IsHiddenRow(rowIndex, hiddenRows))
            {
                throw new InvalidOperationException("The current LayoutObject's cell is hidden.");
            }

            UInt32 RowsHiddenBefore = 0;
            try
            {
                // TakeWhile counts only the leading run of hidden rows inside [fromRow, rowIndex),
                // so hiddenRows must be ascending and start at or after fromRow for the count to
                // be complete.
                RowsHiddenBefore = (UInt32)hiddenRows.TakeWhile(r => fromRow <= r.RowIndex && r.RowIndex < rowIndex).Count();
            }
            catch
            {
                throw new InvalidOperationException("Error constructing Relative coordinate.");
            }

            // Example: fromRow 5, hidden rows 6 and 7, and rowIndex 9 give 9 - 5 - 2 + 1 = 3,
            // because visible rows 5, 8 and 9 make row 9 the third.
            return (rowIndex - fromRow - RowsHiddenBefore) + 1;
        }

        private CellRange GetRelativeRange(CellCoordinates FromCellCoordinates, CellCoordinates ToCellCoordinates, uint fromRow, uint fromCol, IEnumerable<Row> hiddenRows, IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Column> hiddenCols)
        {
            // Only the end corner is checked against the region's start; the start corner isn't
            // checked here.
            if (ToCellCoordinates.row < fromRow || ToCellCoordinates.column < fromCol)
            {
                throw new InvalidOperationException("The cell's row or column you're trying to retrieve is before the beginning of the LayoutObject.");
            }

            // Spans count both ends, so rows 3 to 6 give rowSpan 4.
            uint rowSpan = (ToCellCoordinates.row - FromCellCoordinates.row) + 1;
            uint colSpan = (ToCellCoordinates.column - FromCellCoordinates.column) + 1;


            uint totalRowsHiddenBefore = 0;
            uint totalRowsHiddenInside = 0;
            uint totalColsHiddenBefore = 0;
            uint totalColsHiddenInside = 0;

            // Hidden rows inside the range shrink only the end row; if they cover every row of the
            // range, no cell in it is visible.
            var hiddenRowsInside = hiddenRows.Where(r => FromCellCoordinates.row <= r.RowIndex && r.RowIndex <= ToCellCoordinates.row);

            if (hiddenRowsInside.Any())
            {
                totalRowsHiddenInside = (uint)hiddenRowsInside.Count();
                if (totalRowsHiddenInside == rowSpan)
                {
                    throw new InvalidOperationException("The current layout is entirely hidden.");
                }
            }
            // Hidden columns come as Min..Max spans. A span covering the first column counts from
            // it to Max, a span strictly inside counts whole, and a span covering the last column
            // counts from Min to it and ends the loop, which assumes the spans are in ascending
            // order.
            foreach (var hiddenCol in hiddenCols)
            {
                if (hiddenCol.Min <= FromCellCoordinates.column && FromCellCoordinates.column <= hiddenCol.Max)
                {
                    if (ToCellCoordinates.column <= hiddenCol.Max)
                    {
                        throw new InvalidOperationException("The current layout is entirely hidden.");
                    }
                    totalColsHiddenInside = (hiddenCol.Max - FromCellCoordinates.column) + 1U;
                }
                else if (FromCellCoordinates.column < hiddenCol.Min && hiddenCol.Max < ToCellCoordinates.column)
                {
                    totalColsHiddenInside = totalColsHiddenInside + (hiddenCol.Max - hiddenCol.Min) + 1U;

                }
                else if (hiddenCol.Min <= ToCellCoordinates.column && ToCellCoordinates.column <= hiddenCol.Max)
                {
                    totalColsHiddenInside = totalColsHiddenInside + ToCellCoordinates.column - hiddenCol.Min + 1U;
                    break;
                }
            }

            // Catches several spans that together hide every column without any single one
            // covering both ends.
            if (totalColsHiddenInside == colSpan)
            {
                throw new InvalidOperationException("The current layout is entirely hidden.");
            }

            // Hidden rows between the region's first row and the range's first row move both
            // corners up; Where counts them regardless of order.
            var hiddenRowsBefore = hiddenRows.Where(r => fromRow <= r.RowIndex && r.RowIndex < FromCellCoordinates.row);

            if (hiddenRowsBefore.Any())
            {
                totalRowsHiddenBefore = (uint)hiddenRowsBefore.Count();
            }


            // Example: fromRow 1, range rows 3..6, hidden rows 2 and 4: before 1, inside 1, so
            // fromRelRow = 3 - 1 - 1 + 1 = 2 and toRelRow = 6 - 1 - 1 - 1 + 1 = 4, matching
            // visible rows 1, 3, 5, 6.
            var fromRelRow = (FromCellCoordinates.row - fromRow - totalRowsHiddenBefore) + 1;
            var toRelRow = (ToCellCoordinates.row - fromRow) - totalRowsHiddenInside - totalRowsHiddenBefore + 1;

            // Columns hidden left of the range use the same three cases, measured from fromCol to
            // the range's first column; a span reaching that column adds Min up to the column
            // minus one.
            foreach (var hiddenCol in hiddenCols)
            {
                if (hiddenCol.Min <= fromCol && fromCol <= hiddenCol.Max)
                {
                    totalColsHiddenBefore = (hiddenCol.Max - fromCol) + 1U;
                }
                else if (fromCol < hiddenCol.Min && hiddenCol.Max < FromCellCoordinates.column)
                {
                    totalColsHiddenBefore = totalColsHiddenBefore + (hiddenCol.Max - hiddenCol.Min) + 1U;
                }
                else if (hiddenCol.Min < FromCellCoordinates.column && FromCellCoordinates.column <= hiddenCol.Max)
                {
                    totalColsHiddenBefore = totalColsHiddenBefore + FromCellCoordinates.column - hiddenCol.Min;
                    break;
                }
            }



            // Example: fromCol 1, range C..E (3..5), hidden column B only: B lies before the
            // range, so fromRelCol = 3 - 1 - 1 + 1 = 2 and toRelCol = 5 - 1 - 0 - 1 + 1 = 4,
            // matching visible columns A, C, D, E.
            var fromRelCol = (FromCellCoordinates.column - fromCol - totalColsHiddenBefore) + 1;
            var toRelCol = (ToCellCoordinates.column - fromCol) - totalColsHiddenInside - totalColsHiddenBefore + 1;


            return new CellRange(new CellCoordinates(fromRelRow, fromRelCol), new CellCoordinates(toRelRow, toRelCol));

        }

        private string GetRelativeCellReference(string CellReference, uint fromRow, uint fromCol, IEnumerable<Row> hiddenRows, IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Column> hiddenCols)
        {
            CellCoordinates CurrentCellCoordinates = CoordinatesUtils.GetCellCoordinates(CellReference);

            // In the identity case only the placeholder is removed; the general path below builds
            // a new reference from numbers, so it never carries the placeholder.
            if (fromRow == 1 && fromCol == 1 && !hiddenRows.Any() && !hiddenCols.Any())
            {
                return CellReference.Replace(Constants.REL_ADDR_PLACEHOLDER, "");
            }
            // A cell above or left of the region's top-left, or in a hidden row or column, has no
            // relative address, and the checks throw.
            if (CurrentCellCoordinates.row < fromRow || CurrentCellCoordinates.column < fromCol)
            {
                throw new InvalidOperationException("The cell's row or column you're trying to retrieve is before the beginning of the LayoutObject's top left corner.");
            }
            if (IsHiddenCell(CurrentCellCoordinates, hiddenRows, hiddenCols))
            {
                throw new InvalidOperationException("The current LayoutObject's cell is hidden.");
            }

            UInt32 RowsHiddenBefore = 0;
            try
            {
                // Uses the same TakeWhile counting as GetRelativeRow, so hidden rows must again be
                // ascending and start at or after fromRow.
                RowsHiddenBefore = (UInt32)hiddenRows.TakeWhile(r => fromRow <= r.RowIndex && r.RowIndex < CurrentCellCoordinates.row).Count();
            }
            catch
            {
                throw new InvalidOperationException("Error constructing Relative coordinate.");
            }

            UInt32 RelativeRowIndex = (CurrentCellCoordinates.row - fromRow - RowsHiddenBefore) + 1;

            UInt32 ColsHiddenBefore = 0;

            // Hidden columns between fromCol and the cell are summed with the span cases used for
            // ranges.
            foreach (var hiddenCol in hiddenCols)
            {
                if (hiddenCol.Min <= fromCol && fromCol <= hiddenCol.Max)
                {
                    ColsHiddenBefore = (hiddenCol.Max - fromCol) + 1U;
                }
                else if (fromCol < hiddenCol.Min && hiddenCol.Max < CurrentCellCoordinates.column)
                {
                    ColsHiddenBefore = ColsHiddenBefore + (hiddenCol.Max - hiddenCol.Min) + 1U;
                }
                else if (hiddenCol.Min < CurrentCellCoordinates.column && CurrentCellCoordinates.column <= hiddenCol.Max)
                {
                    ColsHiddenBefore = ColsHiddenBefore + CurrentCellCoordinates.column - hiddenCol.Min + 1U;
                    break;
                }

            }

            // Example: fromRow 2, fromCol 1, hidden row 3, hidden column B, cell C5: one row and
            // one column are hidden before it, giving row 5 - 2 - 1 + 1 = 3 and column 3 - 1 - 1 +
            // 1 = 2.
            UInt32 RelativeColIndex = (CurrentCellCoordinates.column - fromCol - ColsHiddenBefore) + 1;

            return CoordinatesUtils.GetCellReference(RelativeRowIndex, RelativeColIndex);
        }

        private bool IsHiddenCell(string cellReference, IEnumerable<Row> HiddenRows, IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Column> HiddenColumns)
        {
            var CellCoordinates = CoordinatesUtils.GetCellCoordinates(cellReference);

            return IsHiddenCell(CellCoordinates, HiddenRows, HiddenColumns);
        }

        private bool IsHiddenCell(CellCoordinates CellCoordinates, IEnumerable<Row> HiddenRows, IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Column> HiddenColumns)
        {
            // A cell counts as hidden when either its row or its column is hidden.
            return IsHiddenRow(CellCoordinates.row, HiddenRows) || IsHiddenColumn(CellCoordinates.column, HiddenColumns);
        }

        private bool IsHiddenColumn(UInt32 column, IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Column> HiddenColumns)
        {
            // A column is hidden when any Column entry's Min..Max span contains it; for example,
            // an entry with Min 2 and Max 4 hides columns B through D.
            return HiddenColumns.Where(c => c.Min <= column && column <= c.Max).Any();
        }

        private bool IsHiddenRow(UInt32 row, IEnumerable<Row> HiddenRows)
        {

            // SkipWhile drops rows until one has this RowIndex, so Any is true exactly when such a
            // row exists anywhere in the list.
            return HiddenRows.SkipWhile(r => r.RowIndex != row).Any();
        }

        private int IndexOf<T>(IEnumerable<T> source, T value)
        {
            int index = 0;
            // The default comparer uses the type's Equals, so reference types without an override
            // match only the same instance; -1 means not found.
            var comparer = EqualityComparer<T>.Default;
            foreach (T item in source)
            {
                if (comparer.Equals(item, value)) return index;
                index++;
            }
            return -1;
        }

        public static CellRange GetRangeContainingCell(CellCoordinates cell, List<CellRange> listRanges)
        {
            CellRange rangeToReturn = null;

            if (listRanges == null) return rangeToReturn;

            // Returns the first range whose inclusive bounds contain the cell, so with overlapping
            // ranges list order decides; null means no match or a null list.
            foreach (CellRange range in listRanges)
            {
                if ((range.from.column <= cell.column && cell.column <= range.to.column) &&
                    ((range.from.row <= cell.row) & (cell.row <= range.to.row)))
                {
                    return range;
                }
            }

            return rangeToReturn;
        }

        private List<CellRange> GetRangesIntersectingRow(UInt32 rowIndex, List<CellRange> listRanges)
        {
            List<CellRange> listRangesToReturn = new List<CellRange>();

            if (listRanges == null) return listRangesToReturn;

            foreach (CellRange range in listRanges)
            {
                // Keeps, in list order, each range whose row span includes rowIndex; a null list
                // yields an empty list, not null.
                if (range.from.row <= rowIndex && rowIndex <= range.to.row)
                {
                    listRangesToReturn.Add(range);
                }
            }

            return listRangesToReturn;
        }

        private enum HeaderType
        {
            [Description("HeAdEr.R")]
            RowHeader,
            [Description("HeAdEr.C")]
            ColumnHeader
        }

        /// <summary>
        /// Groups the region bounds and the hidden rows and columns that the relative-address
        /// methods otherwise take as separate arguments.
        /// </summary>
        private class SheetRelativeLayoutHelper
        {
            public uint fromRow;
            public uint toRow;
            public uint fromCol;
            public uint toCol;
            public IEnumerable<Row> HiddenRows;
            public IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Column> HiddenColumns;
        }

        public struct tABCFloat
        {
            public float abcfA;
            public float abcfB;
            public float abcfC;
        }
    }
}
