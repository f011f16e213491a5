/*
 * Maps drawn EMF records onto a spreadsheet cell grid and returns per-sheet boxes for formulas,
 * their referenced cells and comments. ProcessEMFLayout is the entry point. It first groups
 * records by page, derives row and column header geometry for each page, and stamps every
 * non-header record with the row and column span it covers. It then walks the sheets, pairing the
 * n-th sheet with page n, and resolves each formula or comment address. Each address is shifted
 * past the sheet's skipped headers and then either matched against stamped records (formulas) or
 * read straight from header rectangles (comments). Header records are resized in place, so later
 * lookups see the adjusted rectangles.
 */
using AddinRibbon.Utils;
using DocumentFormat.OpenXml.Spreadsheet;
using SharedExcel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EMFShared {
    public class EMFLayoutTool {
        /// <summary>
        /// Header geometry for one page. RowHeaders is sorted by decreasing Top and, when column
        /// headers exist, starts with the column header of greatest Left. ColHeaders is sorted by
        /// decreasing Left. Both lists share the same record objects with the page's record list.
        /// </summary>
        private class EMFHeaders {
            public List<EMFRecordMetadata> RowHeaders;
            public List<EMFRecordMetadata> ColHeaders;

            public EMFHeaders(List<EMFRecordMetadata> RowH, List<EMFRecordMetadata> ColH) {
                this.RowHeaders = RowH;
                this.ColHeaders = ColH;
            }
        }

        /// <summary>
        /// Gives every comment with non-empty text a BoundingBox built from header rectangles
        /// alone, not from drawn records, so a comment on a cell that drew nothing still gets a
        /// box. A null comment map does nothing, and a failed lookup leaves that comment's box
        /// null.
        /// </summary>
        private static void ProcessEMFComments(Dictionary<string, CommentHelper> SheetComments, EMFHeaders Headers, List<SharedExcel.CellRange> RelativeMergedCellsCache, SkippedHeaderHelper SkippedHeaders) {
            if (SheetComments != null) {
                // These counts include the column header that DetectHeaders puts in front of the
                // row list, and the index arithmetic in GetCellBoundingBox relies on that same
                // count.
                int RowHeaders = Headers.RowHeaders.Count();
                int ColHeaders = Headers.ColHeaders.Count();

                foreach (KeyValuePair<string, CommentHelper> Comment in SheetComments) {
                    if (!String.IsNullOrEmpty(Comment.Value.comment)) {
                        Comment.Value.BoundingBox = GetCellBoundingBox(Comment.Value.relativeAddress, RelativeMergedCellsCache, Headers, SkippedHeaders, RowHeaders, ColHeaders);
                    }
                }
            }
        }

        /// <summary>
        /// Runs DetectHeaders once per EMF page and fills CellCoords on that page's non-header
        /// records. It returns the headers keyed by page so comment lookup and the overflow box can
        /// reuse them.
        /// </summary>
        private static Dictionary<int, EMFHeaders> FillEMFCellCoordinates(List<EMFRecordMetadata> EMFRecords) {
            Dictionary<int, EMFHeaders> DetectedHeaders = new Dictionary<int, EMFHeaders>();
            // EMFs are divided in 'Pages' as saved by the emf library.
            IEnumerable<IGrouping<int, EMFRecordMetadata>> EMFRecordsGroupedByPage = EMFRecords.GroupBy(r => r.Page);
            foreach (IGrouping<int, EMFRecordMetadata> Records in EMFRecordsGroupedByPage) {
                EMFHeaders headers = DetectHeaders(Records.ToList());
                // GroupBy yields each page key once, so Add cannot meet a duplicate key here.
                DetectedHeaders.Add(Records.Key, headers);

                int rowHeaders = headers.RowHeaders.Count();
                int colHeaders = headers.ColHeaders.Count();

                foreach (EMFRecordMetadata Record in Records) {
                    // Header records only define the grid and never receive cell coordinates
                    // themselves.
                    if (!Record.IsRowHeader && !Record.IsColHeader) {
                        FillRecordCoordinates(Record, headers, rowHeaders, colHeaders);
                    }
                }
            }
            return DetectedHeaders;
        }

        // Where inside the EMF table, the Record should be placed.
        private static void FillRecordCoordinates(EMFRecordMetadata Record, EMFHeaders Headers, int rowHeaders, int colHeaders) {
            // Finds the row by scanning headers from greatest Top down to the first one whose Top,
            // less one pixel, is at or below the record's Top. Example: header Tops [40,30,20,10]
            // (count 4) and a record Top of 22 fail at 40 and 30 and match at index 2, giving row
            // 4-2=2. A zero height then becomes 30-22=8.
            int row = 0;
            // ROW
            EMFRecordMetadata prevRowHeader = null;
            foreach (EMFRecordMetadata rowHeader in Headers.RowHeaders) {
                // 1 is a pixel padding for the clashes which would occur
                // due to EMF padding around the element (which does not
                // indicate empty cells).
                // Also, there is a style behaviour, where HTML Bullets have a
                // slight padding in the top, which causes alignment issues.
                // Hopefully fixed with this :|
                if (Record.Rectangle.Top >= rowHeader.Rectangle.Top - 1) {
                    // Row numbers run from 1 at the last index up to the count at index 0, the
                    // inverse of the ElementAt(rowHeaders - row) lookups below.
                    row = rowHeaders - Headers.RowHeaders.IndexOf(rowHeader);
                    if (prevRowHeader == null) { break; } // Height calculation unneeded.

                    // Only records with no height are stretched, and only up to the previous
                    // header's Top. A match on the first header keeps its rectangle because there
                    // is no previous header.
                    if (Record.Rectangle.Height <= 0) {
                        // Update Height to be correct
                        Record.Rectangle = new Rect(Record.Rectangle.X, Record.Rectangle.Y, Record.Rectangle.Width, prevRowHeader.Rectangle.Top - Record.Rectangle.Top);
                    }

                    break;
                }
                prevRowHeader = rowHeader;
            }

            // COLUMN
            int col = 0;
            int endCol = 0;
            bool endColumnFound = false;
            EMFRecordMetadata prevColHeader = null;
            // Scans from the rightmost column header leftward. The first header the record's Right
            // reaches sets endCol, and the first header strictly left of the record's Left sets
            // col. Example: Lefts [300,200,100] and a record spanning 150 to 250 give endCol 3-1=2
            // at 200 and col 3-2=1 at 100, with a zero width set to 200-150=50.
            foreach (EMFRecordMetadata colHeader in Headers.ColHeaders) {
                if (Record.Rectangle.Left > (colHeader.Rectangle.Left)) {
                    col = colHeaders - Headers.ColHeaders.IndexOf(colHeader);
                    if (prevColHeader == null) { break; }  // Width calculation unneeded.

                    if (Record.Rectangle.Width <= 0) {
                        // Update Width to be correct.
                        Record.Rectangle = new Rect(Record.Rectangle.X, Record.Rectangle.Y, prevColHeader.Rectangle.Left - Record.Rectangle.Left, Record.Rectangle.Height);
                    }

                    break;
                }
                else if (!endColumnFound) {
                    // This test uses the width as it stands before any width fix below, so a
                    // record with no width only reaches the column it starts in.
                    if (Record.Rectangle.Right >= colHeader.Rectangle.Left) {
                        endCol = colHeaders - Headers.ColHeaders.IndexOf(colHeader);
                        endColumnFound = true;
                    }
                }

                prevColHeader = colHeader;
            }

            // A record that never reached a header to its right spans a single column.
            if (!endColumnFound) {
                endCol = col;
            }

            // A record above or left of every header keeps row or col at 0, gets no CellCoords and
            // is later left out of DetectedEMFAsCells.
            if (row > 0 && col > 0) {
                Coords from = new Coords
                {
                    row = (uint)row,
                    column = (uint)col,
                };

                Coords to = new Coords
                {
                    row = (uint)row,
                    column = (uint)endCol,
                };

                Record.CellCoords = new RangeCoords { From = from, To = to };
            }
        }
        // This function receives an excel cell reference 
        // (Example: A1, C3, A15, (...) or a range of cells (A2:C5, ...)
        // And returns a calculated Rect (X, Y, Width, Height) which matches
        // its EMF counterpart.
        private static Region GetCellBoundingBox(string CellRef, List<CellRange> mergedCells, EMFHeaders Headers, SkippedHeaderHelper SkippedHeaderHelper, int rowHeaders, int colHeaders) {
            // Handles single-cell references only. A cell inside a merged range takes that whole
            // range's box, and any other cell takes its own row and column header box. Any
            // failure, including a reference containing ':', is logged and gives null.
            Region boundingBox = null;
            try {
                if (!CellRef.Contains(":")) {
                    // This is an individual cell
                    CellCoordinates referencedCellParsedCoordinates = CoordinatesUtils.GetCellCoordinates(CellRef);
                    // We must be careful to keep a uniform coordinate system.
                    CellRange rangeWhichContainsCell = ExcelLayoutTool.GetRangeContainingCell(referencedCellParsedCoordinates, mergedCells);
                    if (rangeWhichContainsCell != null) {
                        uint fromRow = rangeWhichContainsCell.from.row;
                        uint fromCol = rangeWhichContainsCell.from.column;
                        uint toRow = rangeWhichContainsCell.to.row;
                        uint toCol = rangeWhichContainsCell.to.column;
                        TranslateRangeCoordinatesToHeaderGrid(ref fromRow, ref fromCol, ref toRow, ref toCol, SkippedHeaderHelper);
                        // Indexing is count minus grid number, so row 1 is the last list entry. A
                        // grid number of 0 or above the count makes ElementAt throw, and the catch
                        // below turns that into a logged null.
                        EMFRecordMetadata fromRow_EMFbb = Headers.RowHeaders.ElementAt(rowHeaders - (int)fromRow);
                        EMFRecordMetadata toRow_EMFbb = Headers.RowHeaders.ElementAt(rowHeaders - (int)toRow);
                        EMFRecordMetadata fromCol_EMFbb = Headers.ColHeaders.ElementAt(colHeaders - (int)fromCol);
                        EMFRecordMetadata toCol_EMFbb = Headers.ColHeaders.ElementAt(colHeaders - (int)toCol);
                        if (fromRow_EMFbb != null && toRow_EMFbb != null && fromCol_EMFbb != null && toCol_EMFbb != null) {
                            // The merged box runs from the first column's Left to the last
                            // column's Right, and from the first row's Top to the last row's
                            // Bottom.
                            boundingBox = new Region(fromCol_EMFbb.Rectangle.Left, fromRow_EMFbb.Rectangle.Top, toCol_EMFbb.Rectangle.Right - fromCol_EMFbb.Rectangle.Left, toRow_EMFbb.Rectangle.Bottom - fromRow_EMFbb.Rectangle.Top);
                        }
                    }
                    else {
                        // Cell is not inside a merged range.
                        uint cellRow = referencedCellParsedCoordinates.row;
                        uint cellColumn = referencedCellParsedCoordinates.column;
                        TranslateCellCoordinatesToHeaderGrid(ref cellRow, ref cellColumn, SkippedHeaderHelper);
                        EMFRecordMetadata cellRow_EMFbb = Headers.RowHeaders.ElementAt(rowHeaders - (int)cellRow);
                        EMFRecordMetadata cellColumn_EMFbb = Headers.ColHeaders.ElementAt(colHeaders - (int)cellColumn);

                        if (cellRow_EMFbb != null && cellColumn_EMFbb != null) {
                            boundingBox = new Region(cellColumn_EMFbb.Rectangle.Left, cellRow_EMFbb.Rectangle.Top, cellColumn_EMFbb.Rectangle.Width, cellRow_EMFbb.Rectangle.Height);
                        }
                    }
                }
                else {
                    // Thrown on purpose so a range is logged through the same catch as other
                    // failures and returns null.
                    throw new NotSupportedException("Referenced with more than one address not supported yet :(");
                }
            }
            catch (Exception ex) {
                QuickLogger.LogError(new String[] { "Bounding Box NOT gathered for Excel Reference (" + CellRef + "): " + ex.Message });
            }
            return boundingBox;
        }

        // For a given List of EMFs (indexed by an Underlying Detection Algorithm [UA]), retrieves its
        // Position coordinates that would be needed to create a (positioned) HTML <div> 
        private static void ProcessEMFFormulas(IEnumerable<EMFRecordMetadata> DetectedEMFAsCells, List<FormulaHelper> SheetFormulas, List<CellRange> RelativeMergedCellsCache, SkippedHeaderHelper SkippedHeaders, int page) {
            // Sets BoundingBox for every formula with a value, matched against stamped EMF records
            // on this page. When a box is found, it also resolves the cells the formula points at
            // into Regions.
            if (SheetFormulas != null) {
                foreach (FormulaHelper formulaHelper in SheetFormulas) {
                    if (!String.IsNullOrEmpty(formulaHelper.value)) {
                        // A [...] function may reference other cells.
                        if (formulaHelper.type != null && formulaHelper.type == "array") { //a[] Functions
                            // Array formulas are located by relativeReference, their spanned
                            // range, rather than by the single relativeAddress.
                            formulaHelper.BoundingBox = GetCellMatchingCoordinates(formulaHelper.relativeReference, formulaHelper.horizontalAlignment, DetectedEMFAsCells, page, RelativeMergedCellsCache, SkippedHeaders);
                        }
                        else {
                            formulaHelper.BoundingBox = GetCellMatchingCoordinates(formulaHelper.relativeAddress, formulaHelper.horizontalAlignment, DetectedEMFAsCells, page, RelativeMergedCellsCache, SkippedHeaders);
                        }
                        // ReferencedCells will contain Cells this cell points at. Let's try to match those aswell
                        // and treat them as new Cell References.
                        if (formulaHelper.BoundingBox != null && formulaHelper.ReferencedCells != null) {
                            // Referenced cells are only looked up once the formula itself was
                            // found, so a formula with no box keeps its previous Regions value.
                            formulaHelper.Regions = GetReferencedRegions(formulaHelper.ReferencedCells, DetectedEMFAsCells, page, RelativeMergedCellsCache, SkippedHeaders);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves each referenced cell with its own alignment. Unmatched cells are dropped
        /// (GetCellMatchingCoordinates logs them), so the result can be shorter than the input but
        /// keeps its order.
        /// </summary>
        private static List<Region> GetReferencedRegions(List<Tuple<string, HorizontalAlignmentValues>> ReferencedCells, IEnumerable<EMFRecordMetadata> DetectedEMFAsCells, int page, List<CellRange> mergedCells, SkippedHeaderHelper SkippedHeaderHelper) {
            List<Region> MatchedReferencedRegions = new List<Region>();
            foreach (Tuple<string, HorizontalAlignmentValues> ReferencedCell in ReferencedCells) {
                Region bounding_box = null;
                bounding_box = GetCellMatchingCoordinates(ReferencedCell.Item1, ReferencedCell.Item2, DetectedEMFAsCells, page, mergedCells, SkippedHeaderHelper);
                if (bounding_box != null) {
                    MatchedReferencedRegions.Add(bounding_box);
                }
            }
            return MatchedReferencedRegions;
        }

        /// <summary>
        /// Sorts the page's header records and resizes each so that it reaches the edge of the
        /// previous one. The first entry of each list keeps its original rectangle. The changes are
        /// made to the shared record objects.
        /// </summary>
        private static EMFHeaders DetectHeaders(List<EMFRecordMetadata> EMFRecords) {
            IEnumerable<EMFRecordMetadata> DetectedRowHeaders = EMFRecords.Where(r => r.IsRowHeader);
            IEnumerable<EMFRecordMetadata> DetectedColHeaders = EMFRecords.Where(r => r.IsColHeader);

            List<EMFRecordMetadata> DetectedRowHeadersList = DetectedRowHeaders.OrderByDescending(h => h.Rectangle.Top).ToList();
            List<EMFRecordMetadata> DetectedColHeadersList = DetectedColHeaders.OrderByDescending(h => h.Rectangle.Left).ToList();

            if (DetectedColHeadersList.Any()) {
                // The rightmost column header becomes index 0 of the row list, taking the top grid
                // row number and serving as the previous header for the first real row header.
                DetectedRowHeadersList.Insert(0, DetectedColHeadersList.First());
            }

            EMFRecordMetadata prevRecord = null;
            // Each row header's height becomes the gap between its Top and the previous header's
            // Top, with Y nudged by 0.4.
            foreach (EMFRecordMetadata Record in DetectedRowHeadersList) {
                if (prevRecord != null) {
                    Record.Rectangle = new Rect(Record.Rectangle.X, Record.Rectangle.Y - 0.4, Record.Rectangle.Width, prevRecord.Rectangle.Top - Record.Rectangle.Top);
                    //quick fix to the inner coordinates of the EMF being misaligned to the outer
                }
                prevRecord = Record;
            }

            prevRecord = null;
            // Each column header's width becomes the gap to the previous header's Left, with X
            // nudged by 0.64.
            foreach (EMFRecordMetadata Record in DetectedColHeadersList) {
                if (prevRecord != null) {
                    Record.Rectangle = new Rect(Record.Rectangle.X - 0.64, Record.Rectangle.Y, prevRecord.Rectangle.Left - Record.Rectangle.Left, Record.Rectangle.Height);
                    //quick fix to the inner coordinates of the EMF being misaligned to the outer
                }
                prevRecord = Record;
            }
            return new EMFHeaders(DetectedRowHeadersList, DetectedColHeadersList);
        }

        /// <summary>
        /// Turns sheet row and column numbers into header-grid numbers by removing skipped headers.
        /// It throws if the range lies wholly in skipped rows or columns. Example: skipped rows
        /// [2,5] and range rows 3..6 give before=1 and inside=1, so rows become 2..4, the grid
        /// positions of visible rows 3 and 6.
        /// </summary>
        private static void TranslateRangeCoordinatesToHeaderGrid(ref uint fromRow, ref uint fromCol, ref uint toRow, ref uint toCol, SkippedHeaderHelper SkippedHeaderHelper) {
            if (!IsCellRangeWithinHeadersGrid(fromRow, fromCol, toRow, toCol, SkippedHeaderHelper)) {
                throw new Exception("Range Coordinates could not be translated to Header grid.");
            }

            uint fromRowFixed = fromRow;
            uint fromColFixed = fromCol;
            uint toRowFixed = toRow;
            uint toColFixed = toCol;

            try {
                // TakeWhile counts only the leading entries below fromRow, which equals all such
                // entries only when the skipped list is ascending.
                int headersBefore_FromRow = SkippedHeaderHelper.SkippedRowHeaders.TakeWhile(r => r < fromRowFixed).Count();
                // Skipped rows and skipped columns inside the range are both counted
                // inclusively.
                int headersInside_Range = SkippedHeaderHelper.SkippedRowHeaders.Where(r => r >= fromRowFixed && r <= toRowFixed).Count();
                fromRow = fromRow - (uint)headersBefore_FromRow;
                // The end shrinks by skipped rows before the range plus those inside it, counting
                // both endpoints.
                toRow = toRow - (uint)(headersInside_Range + headersBefore_FromRow);

                int headersBefore_FromCol = SkippedHeaderHelper.SkippedColumnHeaders.TakeWhile(c => c < fromColFixed).Count();
                int headersInside_Columns = SkippedHeaderHelper.SkippedColumnHeaders.Where(c => c >= fromColFixed && c <= toColFixed).Count();
                fromCol = fromCol - (uint)headersBefore_FromCol;
                toCol = toCol - (uint)(headersInside_Columns + headersBefore_FromCol);
            }
            catch { }

        }

        /// <summary>
        /// Shifts one cell back by the number of skipped rows and columns before it. It throws if
        /// the cell itself is skipped. Example: skipped columns [1,4] and column 6 give 6-2=4.
        /// </summary>
        private static void TranslateCellCoordinatesToHeaderGrid(ref uint cellRow, ref uint cellColumn, SkippedHeaderHelper SkippedHeaderHelper) {
            if (!IsCellWithinHeadersGrid(cellRow, cellColumn, SkippedHeaderHelper)) {
                throw new Exception("Cell Coordinates could not be translated to Header grid.");
            }

            uint cellRowFixed = cellRow;
            uint cellColumnFixed = cellColumn;

            try {
                int headersBefore_CellRow = SkippedHeaderHelper.SkippedRowHeaders.TakeWhile(r => r < cellRowFixed).Count();
                cellRow = cellRow - (uint)headersBefore_CellRow;

                int headersBefore_CellColumn = SkippedHeaderHelper.SkippedColumnHeaders.TakeWhile(c => c < cellColumnFixed).Count();
                cellColumn = cellColumn - (uint)headersBefore_CellColumn;
            }
            catch { }
        }

        private static bool IsCellRangeWithinHeadersGrid(uint fromRow, uint fromCol, uint toRow, uint toCol, SkippedHeaderHelper SkippedHeaderHelper) {
            // Optimistic approach:
            // at the very beginning, the tables will be aligned from cell(0, 0).
            // The sub-tables, however, can be offset from this starting row and column.
            // The problem is that excel will NOT return rowheader counts, because these are "dangling" rows (Nothing breaks if you comment these out).
            // Anyways, our library detects these as "Skipped Rows" and "Skipped Columns".
            // Therefore, ranges must match at least (otherwise, things can get inaccurate with PanelAnnotate functionality)
            // Find range that is fully or partially outside of header by asssuming
            // that a range with: (# of Skipped Rows Inside == range height) OR
            // (# of Skipped Columns Inside == range width) is completely outside of header

            // Range of Table Skipped Rows that fall in Range
            IEnumerable<uint> RangeSkippedRows = SkippedHeaderHelper.SkippedRowHeaders.Where(rh => fromRow <= rh && rh <= toRow);
            // Example: rows 4..5 with skipped rows [4,5] give a count of 2, which equals the
            // height 5-4+1, so the range counts as outside.
            if (RangeSkippedRows.Any() && RangeSkippedRows.Count() == toRow - fromRow + 1) {
                // Range outside of headers
                return false;
            }

            // Range of Table Skipped Columns that fall in Range
            IEnumerable<uint> RangeSkippedColumns = SkippedHeaderHelper.SkippedColumnHeaders.Where(ch => fromCol <= ch && ch <= toCol);
            if (RangeSkippedColumns.Any() && RangeSkippedColumns.Count() == toCol - fromCol + 1) {
                // Range outside of headers
                return false;
            }

            return true;
        }

        /// <summary>
        /// A cell is outside the grid as soon as its row or its column appears in the skipped
        /// lists.
        /// </summary>
        private static bool IsCellWithinHeadersGrid(uint cellRow, uint cellColumn, SkippedHeaderHelper SkippedHeaderHelper) {
            // Find out if cell is not within our header grid.
            if (SkippedHeaderHelper.SkippedRowHeaders.Contains(cellRow) || SkippedHeaderHelper.SkippedColumnHeaders.Contains(cellColumn)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Locates a formula or referenced cell among stamped records on the page. A single cell
        /// goes through MatchEMF, using the merged range it falls in, if any. An "A1:B2" range goes
        /// through MatchEMFRange. Matches are joined by EMFHelper.JoinEMFRecords into one Region,
        /// and no match or any exception is logged and returns null.
        /// </summary>
        private static Region GetCellMatchingCoordinates(string CellRef, HorizontalAlignmentValues HorizontalAlignment, IEnumerable<EMFRecordMetadata> DetectedEMFAsCells, int page, List<CellRange> mergedCells, SkippedHeaderHelper SkippedHeaderHelper) {
            Region boundingBox = null;
            try {
                IEnumerable<EMFRecordMetadata> MatchedEMF = null;
                if (!CellRef.Contains(":")) {
                    CellCoordinates referenceParsedCoordinates = CoordinatesUtils.GetCellCoordinates(CellRef);

                    // Find the merged cell range that references this cell
                    CellRange mergedCellRange = ExcelLayoutTool.GetRangeContainingCell(referenceParsedCoordinates, mergedCells);
                    MatchedEMF = MatchEMF(referenceParsedCoordinates, DetectedEMFAsCells, HorizontalAlignment, page, mergedCellRange, SkippedHeaderHelper);
                }
                else {
                    string[] RefRange = CellRef.Split(':');
                    // Only the parts before and after the first ':' are used as the range corners.
                    CellRange FormulaCellRange = new CellRange(CoordinatesUtils.GetCellCoordinates(RefRange[0]), CoordinatesUtils.GetCellCoordinates(RefRange[1]));
                    MatchedEMF = MatchEMFRange(DetectedEMFAsCells, FormulaCellRange, page, HorizontalAlignment, HorizontalAlignment, SkippedHeaderHelper);
                }

                // MatchedEMF is a deferred Where, so the record filtering actually runs here,
                // against coordinates already translated to the header grid.
                if (MatchedEMF != null && MatchedEMF.Any()) {
                    Rect FormulaRect = EMFHelper.JoinEMFRecords(MatchedEMF);
                    boundingBox = new Region(FormulaRect.Left, FormulaRect.Top, FormulaRect.Width, FormulaRect.Height);
                }
                else {
                    QuickLogger.LogError(new String[] { "Bounding Box NOT gathered for Excel Reference (" + CellRef + "), no Match found." });
                }
            }
            catch (Exception ex) {
                QuickLogger.LogError(new String[] { "Bounding Box NOT gathered for Excel Reference (" + CellRef + "): " + ex.Message });
            }
            return boundingBox;
        }

        /// <summary>
        /// Picks the stamped records that belong to one cell. Records are grouped by merged range
        /// when there is one, and otherwise by alignment. A record's From..To columns cover every
        /// column its drawing reached, so text that overflows into neighbouring cells is matched by
        /// the side it is anchored to.
        /// </summary>
        private static IEnumerable<EMFRecordMetadata> MatchEMF(CellCoordinates CellCoords, IEnumerable<EMFRecordMetadata> DetectedEMFAsCells, HorizontalAlignmentValues HorizontalAlignment, int page, CellRange MergedRange, SkippedHeaderHelper SkippedHeaderHelper) {
            IEnumerable<EMFRecordMetadata> MatchedEMF = null;
            if (MergedRange != null) {
                // CellRefs can have merged cells associated.
                uint fromRow = MergedRange.from.row;
                uint fromCol = MergedRange.from.column;
                uint toRow = MergedRange.to.row;
                uint toCol = MergedRange.to.column;
                TranslateRangeCoordinatesToHeaderGrid(ref fromRow, ref fromCol, ref toRow, ref toCol, SkippedHeaderHelper);
                // Inside a merged range, a record must start and end within the range's rows and
                // columns.
                MatchedEMF = DetectedEMFAsCells.Where(Record =>
                    Record.Page == page && Record.CellCoords != null
                    && fromRow <= Record.CellCoords.From.row && Record.CellCoords.To.row <= toRow
                    && fromCol <= Record.CellCoords.From.column && Record.CellCoords.To.column <= toCol);
            }
            else {
                // ... or not...
                uint cellRow = CellCoords.row;
                uint cellColumn = CellCoords.column;
                TranslateCellCoordinatesToHeaderGrid(ref cellRow, ref cellColumn, SkippedHeaderHelper);
                // Right-aligned text ends in its own cell, centered text spans across it on the
                // same starting row, and any other alignment starts in it.
                if (HorizontalAlignment == HorizontalAlignmentValues.Right) {
                    // Right Aligned. Return EMFs where the last column matches
                    MatchedEMF = DetectedEMFAsCells.Where(Record =>
                        Record.Page == page
                        && Record.CellCoords != null
                        && Record.CellCoords.To.row == cellRow && Record.CellCoords.To.column == cellColumn);
                }
                else if (HorizontalAlignment == HorizontalAlignmentValues.Center || HorizontalAlignment == HorizontalAlignmentValues.CenterContinuous) {
                    // Center Aligned. Return EMFs where the column is in between.
                    MatchedEMF = DetectedEMFAsCells.Where(Record =>
                        Record.Page == page
                        && Record.CellCoords != null
                        && (Record.CellCoords.From.column <= cellColumn && cellColumn <= Record.CellCoords.To.column)
                        && Record.CellCoords.From.row == cellRow);
                }
                else {
                    // Left Aligned (First column = Attr.CellColumn)
                    MatchedEMF = DetectedEMFAsCells.Where(Record =>
                        Record.Page == page
                        && Record.CellCoords != null
                        && (Record.CellCoords.From.row == cellRow && Record.CellCoords.From.column == cellColumn));
                }
            }
            return MatchedEMF;
        }

        /// <summary>
        /// Returns records on the page whose rows lie inside the range and whose first column lies
        /// inside it. A range wholly in skipped headers returns null, which the caller logs as no
        /// match.
        /// </summary>
        private static IEnumerable<EMFRecordMetadata> MatchEMFRange(IEnumerable<EMFRecordMetadata> DetectedEMFAsCells, CellRange CellRange, int page, HorizontalAlignmentValues FromHorizontalAlignment, HorizontalAlignmentValues ToHorizontalAlignment, SkippedHeaderHelper SkippedHeaderHelper) {

            uint fromRow = CellRange.from.row;
            uint fromCol = CellRange.from.column;
            uint toRow = CellRange.to.row;
            uint toCol = CellRange.to.column;

            if (!IsCellRangeWithinHeadersGrid(fromRow, fromCol, toRow, toCol, SkippedHeaderHelper)) {
                return null;
            }

            TranslateRangeCoordinatesToHeaderGrid(ref fromRow, ref fromCol, ref toRow, ref toCol, SkippedHeaderHelper);

            // Only From.column is bounded, so a record that starts inside the range but spills
            // past its last column still matches.
            IEnumerable<EMFRecordMetadata> MatchedEMF = DetectedEMFAsCells.Where(Record =>
                Record.Page == page && Record.CellCoords != null
                && fromRow <= Record.CellCoords.From.row && Record.CellCoords.To.row <= toRow
                && fromCol <= Record.CellCoords.From.column && Record.CellCoords.From.column <= toCol);

            return MatchedEMF;
        }

        /// <summary>
        /// Entry point. A null record list does nothing. Otherwise it stamps cell coordinates, then
        /// for each sheet fills formula boxes and comment boxes when ConversionInfo enables them,
        /// and sets the sheet's OverflowBox and Page.
        /// </summary>
        public static void ProcessEMFLayout(List<EMFRecordMetadata> EMFRecords, SharedExcel.ConversionInfo ConversionInfo, ExcelLayoutInfo ExcelLayoutInfo) {
            int page = 0;
            if (EMFRecords == null) {
                return;
            }

            Dictionary<int, EMFHeaders> DetectedHeaders = FillEMFCellCoordinates(EMFRecords);
            // A deferred query over EMFRecords, re-evaluated by every match; it holds only records
            // that FillEMFCellCoordinates stamped.
            IEnumerable<EMFRecordMetadata> DetectedEMFAsCells = EMFRecords.Where(r => r.CellCoords != null);
            foreach (KeyValuePair<string, SheetLayoutInfo> sheet in ExcelLayoutInfo.SheetsLayoutInfo) {
                // Missing merged-cell or skipped-header data is logged but processing goes on. A
                // null SkippedHeaders then makes each lookup throw, and that is logged per
                // reference.
                if ((sheet.Value.RelativeMergedCellsCache == null) || (sheet.Value.RelativeMergedCellsCache != null && (sheet.Value.RelativeMergedCellsCache.Count == 0))) {
                    QuickLogger.LogError(new String[] { "RelativeMergedCellsCache hasn't been filled yet by ProcessRelativeMergedCellRanges." });
                }

                if (sheet.Value.SkippedHeaders == null) {
                    QuickLogger.LogError(new String[] { "SkippedHeaderHelper hasn't been filled yet by FillExcelRelativeHeaderCoordinates." });
                }

                // Pages are numbered from 1, so the n-th sheet in enumeration order is paired with
                // EMF page n.
                page += 1;
                if (ConversionInfo.formulas) {
                    ProcessEMFFormulas(DetectedEMFAsCells, sheet.Value.SheetFormulas, sheet.Value.RelativeMergedCellsCache, sheet.Value.SkippedHeaders, page);
                }

                if (ConversionInfo.comments){
                    EMFHeaders headers;
                    if(DetectedHeaders.TryGetValue(page, out headers)) {
                        ProcessEMFComments(sheet.Value.SheetComments, headers, sheet.Value.RelativeMergedCellsCache, sheet.Value.SkippedHeaders);
                    }
                    
                }
                
                EMFHeaders aux_headers;
                // Only pages with column headers get a box, so RowHeaders[0] is the prepended
                // rightmost column header. The box spans that header's Left to Right horizontally,
                // and vertically from 0 to the lowest Bottom among the row list.
                if (DetectedHeaders.TryGetValue(page, out aux_headers) && aux_headers.ColHeaders.Any()) {
                    EMFRecordMetadata firstElement = aux_headers.RowHeaders.FirstOrDefault();
                    double x = firstElement.Rectangle.Left;
                    double y = 0;
                    double right = firstElement.Rectangle.Right;
                    double bottom = aux_headers.RowHeaders.Max(
                        header =>
                        { return header.Rectangle.Bottom; });
                    // Page is set only together with OverflowBox, so sheets without column headers
                    // keep their previous Page.
                    sheet.Value.OverflowBox = new Rect(new Point(x, y), new Size(right - x, bottom - y));
                    sheet.Value.Page = (page);
                }
            }
        }
    }
}
