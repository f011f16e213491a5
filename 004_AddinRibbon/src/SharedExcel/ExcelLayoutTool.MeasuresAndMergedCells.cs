/*
 * Measures spans of worksheet rows and columns from the OpenXML Row and Column elements, and keeps
 * a list of merged ranges in step with the sheet's MergeCell elements when content is split. The
 * Reckon methods sum heights or widths over an inclusive 1-based index range, counting indexes
 * that have no Row or Column element at a caller-supplied default and skipping hidden ones. They
 * can also record each counted index's size and offset in a dictionary. The two
 * ...BeforeExceedingPageSizeLimits methods walk the same way in points and stop at the last index
 * whose running total stays within the maxPageSize member. The Split methods find each MergeCell
 * by matching its Reference text to a CellRange from the list and then shrink or remove both, so
 * the list and the sheet must agree for later lookups to succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using WorkbookPart = DocumentFormat.OpenXml.Packaging.WorkbookPart;
using Worksheet = DocumentFormat.OpenXml.Spreadsheet.Worksheet;
using CellValues = DocumentFormat.OpenXml.Spreadsheet.CellValues;
using Row = DocumentFormat.OpenXml.Spreadsheet.Row;
using Column = DocumentFormat.OpenXml.Spreadsheet.Column;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using MergeCell = DocumentFormat.OpenXml.Spreadsheet.MergeCell;
using CellFormula = DocumentFormat.OpenXml.Spreadsheet.CellFormula;
using CellFormulaValues = DocumentFormat.OpenXml.Spreadsheet.CellFormulaValues;
using FromMarker = DocumentFormat.OpenXml.Drawing.Spreadsheet.FromMarker;
using ToMarker = DocumentFormat.OpenXml.Drawing.Spreadsheet.ToMarker;
using Shape = DocumentFormat.OpenXml.Drawing.Spreadsheet.Shape;
using NonVisualShapeProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualShapeProperties;
using NonVisualShapeDrawingProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualDrawingProperties;
using ShapeProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.ShapeProperties;
using TwoCellAnchor = DocumentFormat.OpenXml.Drawing.Spreadsheet.TwoCellAnchor;
using Ext = DocumentFormat.OpenXml.Spreadsheet.Extension;
using DocumentFormat.OpenXml;
using System.Xml.Linq;

namespace SharedExcel
{
    public partial class ExcelLayoutTool
    {

        /// <summary>
        /// Returns the Height of the first Row whose RowIndex equals rowIndex, or defaultHeight
        /// when that row has no Height or no such row exists.
        /// </summary>
        private double ReckonCellHeight(Worksheet ws, uint rowIndex, double defaultHeight)
        {
            double height = defaultHeight;

            try
            {
                // First throws when no row matches, and the empty catch turns that into the
                // default height.
                Row tRow = ws.Descendants<Row>().Where(r => r.RowIndex == rowIndex).First();
                if (tRow != null && tRow.Height != null)
                {
                    height = tRow.Height;
                }
            }
            catch { }

            return height;
        }
        /// <summary>
        /// Sums column widths over columns from..to inclusive, in Column.Width units with no
        /// conversion. Columns without a Column element count as defaultWidth, and hidden ones add
        /// nothing and get no entry. When colMeasures is given, each counted index gets its width
        /// and its left offset from the start of the range. Dictionary.Add throws on a key already
        /// present, so the dictionary must not hold any of these indexes beforehand. Example: from
        /// 2, to 5, default 8.43, one Column Min 3 Max 4 Width 10 gives column 2 left 0, columns 3
        /// and 4 left 8.43 and 18.43, column 5 left 28.43, and a total of 36.86.
        /// </summary>
        private double ReckonLayoutWidth(Worksheet ws, int from, int to, double defaultWidth, Dictionary<uint, CellWidthLeft> colMeasures = null)
        {
            double width = 0;

            // Picks Column elements whose Min..Max span holds from, lies strictly inside the
            // range, or holds to. The walk below takes them in document order and assumes rising
            // Min values, since curPos only moves right.
            IEnumerable<Column> cols = ws.Descendants<Column>().Where(c =>
                (c.Min <= from && from <= c.Max) || (from < c.Min && c.Max < to) || (c.Min <= to && to <= c.Max));

            // curPos is the next column index not yet accounted for.
            uint curPos = (uint)from;

            foreach (Column col in cols)
            {
                // Calculate default value for hidden (between columns components)
                if (curPos < col.Min.Value)
                {
                    if (curPos <= to && to < col.Min.Value)
                    {
                        //from and to are within a hidden cell group
                        if (colMeasures != null)
                            for (uint i = curPos; i <= to; i++)
                            {
                                CellWidthLeft cellWidthLeft = new CellWidthLeft
                                {
                                    width = defaultWidth,
                                    left = width + defaultWidth * (i - curPos)
                                };
                                colMeasures.Add(i, cellWidthLeft);
                            }
                        width += defaultWidth * (to - curPos + 1);
                        return width;
                    }
                    else
                    {
                        if (colMeasures != null)
                            for (uint i = curPos; i < col.Min.Value; i++)
                            {
                                // Gap columns before this element each get defaultWidth, and their
                                // left offsets step on from the running width.
                                CellWidthLeft cellWidthLeft = new CellWidthLeft
                                {
                                    width = defaultWidth,
                                    left = width + defaultWidth * (i - curPos)
                                };
                                colMeasures.Add(i, cellWidthLeft);
                            }
                        width += defaultWidth * (col.Min.Value - curPos);
                        curPos = col.Min.Value;
                    }

                }

                // Hidden is optional, and an absent or false value means the span is visible.
                if ((col.Hidden == null) || ((col.Hidden != null) && col.Hidden == false))
                {

                    // When to falls in this span, the remaining columns end here and the method
                    // returns.
                    if (col.Min.Value <= to && to <= col.Max.Value)
                    {
                        //to is within current group
                        if (col.Min.Value <= from && from <= col.Max.Value)
                        {
                            //from is within current group
                            if (colMeasures != null)
                                for (uint i = (uint)from; i <= to; i++)
                                {
                                    // Offsets count from from rather than col.Min, since the
                                    // columns of this span left of from lie outside the measured
                                    // range.
                                    CellWidthLeft cellWidthLeft = new CellWidthLeft
                                    {
                                        width = col.Width,
                                        left = width + col.Width * (i - from)
                                    };
                                    colMeasures.Add(i, cellWidthLeft);
                                }

                            width += (double)col.Width * (to - from + 1);
                        }
                        else
                        {
                            //from is not within current group
                            if (colMeasures != null)
                                for (uint i = col.Min.Value; i <= to; i++)
                                {
                                    CellWidthLeft cellWidthLeft = new CellWidthLeft
                                    {
                                        width = col.Width,
                                        left = width + col.Width * (i - col.Min.Value)
                                    };
                                    colMeasures.Add(i, cellWidthLeft);
                                }
                            width += (double)col.Width * (to - col.Min.Value + 1);
                        }

                        return width;
                    }
                    else
                    {
                        //to is not within current group
                        if (col.Min.Value <= from && from <= col.Max.Value)
                        {
                            //from is within current group
                            if (colMeasures != null)
                                for (uint i = (uint)from; i <= col.Max.Value; i++)
                                {
                                    // from lies in this span but to lies beyond it, so only
                                    // from..Max is counted.
                                    CellWidthLeft cellWidthLeft = new CellWidthLeft
                                    {
                                        width = col.Width,
                                        left = width + col.Width * (i - from)
                                    };
                                    colMeasures.Add(i, cellWidthLeft);
                                }

                            width += (double)col.Width * (col.Max.Value - from + 1);
                        }
                        else
                        {
                            //from is not within current group
                            if (colMeasures != null)
                                for (uint i = col.Min.Value; i <= col.Max.Value; i++)
                                {
                                    CellWidthLeft cellWidthLeft = new CellWidthLeft
                                    {
                                        width = col.Width,
                                        left = width + col.Width * (i - col.Min.Value)
                                    };
                                    colMeasures.Add(i, cellWidthLeft);
                                }

                            width += (double)col.Width * (col.Max.Value - col.Min.Value + 1);
                        }

                    }
                }

                // Moves past this span whether it is hidden or not, because a hidden span still
                // takes up its indexes.
                curPos = col.Max.Value + 1;

                // Reached with to in the span only when that span is hidden, because a visible one
                // has already returned; the break stops later spans from being counted.
                if (col.Min.Value <= to && to <= col.Max.Value)
                {
                    break;
                }
            }

            // Calculate default value for hidden (at right of last component)
            if (curPos <= to)
            {
                // Columns after the last matching element, or the whole range if none matched,
                // count as defaultWidth; curPos is already past to when the loop covered it.
                if (colMeasures != null)
                    for (uint i = curPos; i <= to; i++)
                    {
                        CellWidthLeft cellWidthLeft = new CellWidthLeft
                        {
                            width = defaultWidth,
                            left = width + defaultWidth * (i - curPos)
                        };
                        colMeasures.Add(i, cellWidthLeft);
                    }

                width += defaultWidth * (to - curPos + 1);
            }

            return width;
        }

        /// <summary>
        /// Sums row heights over rows from..to inclusive, in Row.Height units. Rows with no Row
        /// element, or with no Height, count as defaultHeight, and hidden rows add nothing and get
        /// no entry. When rowMeasures is given, each counted row gets its height and its top offset
        /// from row from, and duplicate keys make Add throw. Example: from 1, to 3, default 15,
        /// with only row 2 at Height 20, gives row 1 top 0, row 2 top 15, row 3 top 35, and a total
        /// of 50.
        /// </summary>
        private double ReckonLayoutHeight(Worksheet ws, int from, int to, double defaultHeight, Dictionary<uint, CellHeightTop> rowMeasures = null)
        {
            double height = 0;

            // The walk relies on Row elements being in ascending RowIndex order, so that after any
            // gap is filled curPos is the current element's row.
            IEnumerable<Row> rows = ws.Descendants<Row>().Where(r => from <= r.RowIndex && r.RowIndex <= to);

            uint curPos = (uint)from;

            foreach (Row row in rows)
            {
                if (curPos < row.RowIndex)
                {
                    if (curPos <= to && to < row.RowIndex)
                    {
                        //from and to are within a hidden cell group
                        if (rowMeasures != null)
                            for (uint i = curPos; i <= to; i++)
                            {
                                CellHeightTop cellHeightTop = new CellHeightTop
                                {
                                    height = defaultHeight,
                                    top = height + defaultHeight * (i - curPos)
                                };
                                rowMeasures.Add(i, cellHeightTop);
                            }
                        height += defaultHeight * (to - curPos + 1);
                        return height;
                    }
                    else
                    {
                        if (rowMeasures != null)
                            for (uint i = curPos; i < row.RowIndex; i++)
                            {
                                // Rows from curPos up to this element's index have no Row element
                                // and take the default height, with each top stepping on from the
                                // running total.
                                CellHeightTop cellHeightTop = new CellHeightTop
                                {
                                    height = defaultHeight,
                                    top = height + defaultHeight * (i - curPos)
                                };
                                rowMeasures.Add(i, cellHeightTop);
                            }
                        height += defaultHeight * (row.RowIndex - curPos);
                        curPos = row.RowIndex;
                    }
                }

                if ((row.Hidden == null) || ((row.Hidden != null) && row.Hidden == false))
                {
                    if (row.Height != null)
                    {

                        if (rowMeasures != null)
                        {
                            // top is the running total before this row, so rows stack down from
                            // the top of the range.
                            CellHeightTop cellHeightTop = new CellHeightTop
                            {
                                height = row.Height,
                                top = height
                            };
                            rowMeasures.Add(row.RowIndex, cellHeightTop);
                        }
                        height += row.Height;
                    }
                    else
                    {
                        if (rowMeasures != null)
                        {
                            CellHeightTop cellHeightTop = new CellHeightTop
                            {
                                height = defaultHeight,
                                top = height
                            };
                            rowMeasures.Add(row.RowIndex, cellHeightTop);
                        }
                        height += defaultHeight;
                    }

                }

                // Once row to is handled the total is complete, and returning here also skips the
                // trailing fill.
                if (curPos == to)
                {
                    return height;
                }

                // Steps to the row after the current element; the next element's RowIndex is
                // compared with this to spot gaps.
                curPos += 1;

            }

            if (curPos <= to)
            {
                // Rows after the last Row element in the range, or all rows when none exist, count
                // as defaultHeight.
                if (rowMeasures != null)
                    for (uint i = curPos; i <= to; i++)
                    {
                        CellHeightTop cellHeightTop = new CellHeightTop
                        {
                            height = defaultHeight,
                            top = height + defaultHeight * (i - curPos)
                        };
                        rowMeasures.Add(i, cellHeightTop);
                    }
                height += defaultHeight * (to - curPos + 1);
            }

            return height;
        }


        /// <summary>
        /// Returns the last row, scanning down from from, whose cumulative height in points stays
        /// within maxPageSize, or to when the whole range fits. Heights follow the rules of
        /// ReckonLayoutHeight: missing rows or heights use defaultHeight, and hidden rows add
        /// nothing. For a limit of 40 with rows of 15, rows from and from+1 total 30 and from+2
        /// brings the total to 45, so from+1 is returned.
        /// </summary>
        private uint RowForMaximumLayoutHeightBeforeExceedingPageSizeLimits(Worksheet ws, int from, int to, double defaultHeight)
        {
            double height = 0;

            IEnumerable<Row> rows = ws.Descendants<Row>().Where(r => from <= r.RowIndex && r.RowIndex <= to);

            // prevPos is the index returned when the current Row element pushes the total over the
            // limit. It starts at from and advances only past visible rows that fit, so that check
            // never returns a hidden row.
            uint prevPos = (uint)from;
            uint curPos = (uint)from;

            foreach (Row row in rows)
            {
                if (curPos < row.RowIndex)
                {
                    if (curPos <= to && to < row.RowIndex)
                    {
                        //from and to are within a hidden cell group
                        for (uint i = curPos; i <= to; i++)
                        {
                            height += defaultHeight;
                            if (height > maxPageSize)
                            {
                                return i - 1;
                            }
                        }
                        return (uint)to;
                    }
                    else
                    {
                        // Gap rows are added one at a time so the split can fall inside the gap,
                        // and i - 1 is the row just before the one that crossed the limit.
                        for (uint i = curPos; i < row.RowIndex; i++)
                        {
                            height += defaultHeight;
                            if (height > maxPageSize)
                            {
                                return i - 1;
                            }
                        }
                        prevPos = row.RowIndex.Value - 1;      //Row index starts at 1, the identify the hidden row value previous to row.RowIndex reduce in 1.
                        curPos = row.RowIndex;
                    }
                }

                if ((row.Hidden == null) || ((row.Hidden != null) && row.Hidden == false))
                {
                    if (row.Height != null)
                    {
                        height += row.Height;
                    }
                    else
                    {
                        height += defaultHeight;
                    }
                    if (height > maxPageSize)
                    {
                        // The current row is the one that overflows, so the page ends at the last
                        // visible row that still fitted.
                        return prevPos;
                    }

                    prevPos = row.RowIndex;

                }

                // Row to has been counted without crossing the limit, so the whole range fits.
                if (curPos == to)
                {
                    return (uint)to;
                }

                curPos += 1;

            }

            if (curPos <= to)
            {
                // Rows past the last Row element are checked one by one at the default height,
                // with the same i - 1 rule.
                for (uint i = curPos; i <= to; i++)
                {
                    height += defaultHeight;
                    if (height > maxPageSize)
                    {
                        return i - 1;
                    }
                }
            }

            return (uint)to;
        }

        /// <summary>
        /// Column counterpart of RowForMaximumLayoutHeightBeforeExceedingPageSizeLimits. It walks
        /// columns as ReckonLayoutWidth does, but converts each width to points by
        /// excelWidthUnitInPoints before comparing with maxPageSize. It returns the last column
        /// whose running total fits, or to if all fit. Example: default width 8 and unit 6 give 48
        /// points per unset column; with a limit of 100, columns from and from+1 total 96 and
        /// from+2 reaches 144, so from+1 is returned.
        /// </summary>
        private uint ColForMaximumLayoutWidthBeforeExceedingPageSizeLimits(Worksheet ws, int from, int to, double defaultWidth, double excelWidthUnitInPoints)
        {
            double width = 0;
            // Every gap column has this same width, so it is computed once.
            double defaultWidthInPoints = defaultWidth * excelWidthUnitInPoints;

            IEnumerable<Column> cols = ws.Descendants<Column>().Where(c =>
                (c.Min <= from && from <= c.Max) || (from < c.Min && c.Max < to) || (c.Min <= to && to <= c.Max));

            uint curPos = (uint)from;

            foreach (Column col in cols)
            {
                // Calculate default value for hidden (between columns components)
                if (curPos < col.Min.Value)
                {
                    if (curPos <= to && to < col.Min.Value)
                    {
                        //from and to are within a hidden cell group
                        for (uint i = curPos; i <= to; i++)
                        {
                            width += defaultWidthInPoints;
                            if (width > maxPageSize)
                            {
                                return i - 1;
                            }
                        }

                        return (uint)to;
                    }
                    else
                    {
                        // Gap columns before this element are added one at a time, so the limit
                        // can be crossed inside the gap.
                        for (uint i = curPos; i < col.Min.Value; i++)
                        {
                            width += defaultWidthInPoints;
                            if (width > maxPageSize)
                            {
                                return i - 1;
                            }
                        }
                        curPos = col.Min.Value;
                    }
                }

                if ((col.Hidden == null) || ((col.Hidden != null) && col.Hidden == false))
                {

                    if (col.Min.Value <= to && to <= col.Max.Value)
                    {
                        //to is within current group
                        if (col.Min.Value <= from && from <= col.Max.Value)
                        {
                            //from is within current group
                            for (uint i = (uint)from; i <= to; i++)
                            {
                                // Visible columns are added one by one so the split can land
                                // inside a span, and i - 1 is the column before the one that
                                // crosses the limit.
                                width += (double)col.Width * excelWidthUnitInPoints;
                                if (width > maxPageSize)
                                {
                                    return i - 1;
                                }
                            }
                        }
                        else
                        {
                            //from is not within current group
                            for (uint i = col.Min.Value; i <= to; i++)
                            {
                                width += (double)col.Width * excelWidthUnitInPoints;
                                if (width > maxPageSize)
                                {
                                    return i - 1;
                                }
                            }
                        }

                        // Every column through to fitted, so the whole range fits.
                        return (uint)to;
                    }
                    else
                    {
                        //to is not within current group
                        if (col.Min.Value <= from && from <= col.Max.Value)
                        {
                            //from is within current group
                            for (uint i = (uint)from; i <= col.Max.Value; i++)
                            {
                                width += (double)col.Width * excelWidthUnitInPoints;
                                if (width > maxPageSize)
                                {
                                    return i - 1;
                                }
                            }
                        }
                        else
                        {
                            //from is not within current group
                            for (uint i = col.Min.Value; i <= col.Max.Value; i++)
                            {
                                width += (double)col.Width * excelWidthUnitInPoints;
                                if (width > maxPageSize)
                                {
                                    return i - 1;
                                }
                            }
                        }

                    }
                }

                curPos = col.Max.Value + 1;

                // Only a hidden span that holds to gets here; it adds nothing, so everything
                // through to fits.
                if (col.Min.Value <= to && to <= col.Max.Value)
                {
                    return (uint)to;
                }
            }

            // Calculate default value for hidden (at right of last component)
            if (curPos <= to)
            {
                // Columns past the last Column element are checked at the default width in points,
                // with the same i - 1 rule.
                for (uint i = curPos; i <= to; i++)
                {
                    width += defaultWidthInPoints;
                    if (width > maxPageSize)
                    {
                        return i - 1;
                    }
                }
            }

            return (uint)to;
        }

                /// <summary>
                /// Stores the merged ranges, rebased by GetRelativeMergedRanges, as the
                /// RelativeMergedCellsCache of the sheet named shName. Nothing changes when
                /// MergedCells is null or the sheet has no entry in
                /// WorkbookLayoutInfo.SheetsLayoutInfo.
                /// </summary>
                private void CacheRelativeMergedRanges(List<CellRange> MergedCells, uint fromRow, uint fromCol, IEnumerable<Row> hiddenRows, IEnumerable<Column> hiddenCols, string shName)
        {
            if (MergedCells != null && WorkbookLayoutInfo.SheetsLayoutInfo.TryGetValue(shName, out SheetLayoutInfo layoutInfo))
            {
                layoutInfo.RelativeMergedCellsCache = GetRelativeMergedRanges(MergedCells, fromRow, fromCol, hiddenRows, hiddenCols);
            }
        }

        /// <summary>
        /// Passes each merged range to GetRelativeRange with fromRow, fromCol and the hidden rows
        /// and columns, and keeps only the results for which IsRange holds.
        /// </summary>
        private List<CellRange> GetRelativeMergedRanges(List<CellRange> MergedCells, uint fromRow, uint fromCol, IEnumerable<Row> hiddenRows, IEnumerable<Column> hiddenCols)
        {
            // Get relative cell position
            if (fromRow == 1 && fromCol == 1 && !(hiddenRows.Any()) && !(hiddenCols.Any()))
            {
                return MergedCells;
            }

            List<CellRange> newMergedCells = new List<CellRange>();
            foreach (CellRange MergedCell in MergedCells)
            {
                // A range whose translation throws is dropped, and the rest are still processed.
                try
                {
                    CellRange newMergedRange = GetRelativeRange(MergedCell.from, MergedCell.to, fromRow, fromCol, hiddenRows, hiddenCols);
                    if (newMergedRange.IsRange())
                        newMergedCells.Add(newMergedRange);
                }
                catch { }
            }

            return newMergedCells;
        }

        /// <summary>
        /// Shrinks each merged range that contains the cell at SpecialCellRowIndex,
        /// SpecialCellColumnIndex so it ends just before that cell, changing both the CellRange in
        /// the list and the matching MergeCell's Reference. Example: B2:D4 with the cell at C3
        /// becomes B2:B2, B2:E2 with the cell at D2 becomes B2:C2, and B2:B5 with the cell at B4
        /// becomes B2:B3.
        /// </summary>
        private void SplitCellIfMerged(Worksheet ws, uint SpecialCellRowIndex, uint SpecialCellColumnIndex, List<CellRange> mergedCells)
        {
            if (mergedCells == null)
            {
                return;
            }

            foreach (CellRange mergedCell in mergedCells)
            {
                if (mergedCell.from.column <= SpecialCellColumnIndex && SpecialCellColumnIndex <= mergedCell.to.column
                    && mergedCell.from.row <= SpecialCellRowIndex & SpecialCellRowIndex <= mergedCell.to.row)
                {
                    // Rebuilds the A1-style text of the range, so columns 2 to 4 and rows 2 to 4
                    // give B2:D4, for matching against MergeCell.Reference.
                    string currentReference = CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.from.column) + mergedCell.from.row + ":" +
                        CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.to.column) + mergedCell.to.row;

                    // SkipWhile then First yields the first MergeCell with exactly this reference.
                    // First throws InvalidOperationException when none matches, so the list must
                    // mirror the sheet.
                    MergeCell mergeCell = ws.Descendants<MergeCell>()
                        .SkipWhile(mc => mc.Reference != currentReference).First();

                    String relativeMergedReference = String.Empty;
                    // A range that spans both rows and columns is cut on both axes and ends
                    // diagonally above and left of the cell.
                    if (mergedCell.from.column < mergedCell.to.column && mergedCell.from.row < mergedCell.to.row)
                    {
                        relativeMergedReference = CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.from.column) + mergedCell.from.row + ":" +
                        CoordinatesUtils.GetColLetterFromNumber((int)SpecialCellColumnIndex - 1) + (SpecialCellRowIndex - 1);

                        // The CellRange is updated as well, so a later lookup by this range's text
                        // finds the rewritten MergeCell.
                        mergedCell.to.column = SpecialCellColumnIndex - 1;
                        mergedCell.to.row = SpecialCellRowIndex - 1;
                    }
                    else if (mergedCell.from.column < mergedCell.to.column)
                    {
                        relativeMergedReference = CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.from.column) + mergedCell.from.row + ":" +
                        CoordinatesUtils.GetColLetterFromNumber((int)SpecialCellColumnIndex - 1) + SpecialCellRowIndex;

                        mergedCell.to.column = SpecialCellColumnIndex - 1;
                        mergedCell.to.row = SpecialCellRowIndex;
                    }
                    else if (mergedCell.from.row < mergedCell.to.row)
                    {
                        relativeMergedReference = CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.from.column) + mergedCell.from.row + ":" +
                        CoordinatesUtils.GetColLetterFromNumber((int)SpecialCellColumnIndex) + (SpecialCellRowIndex - 1);

                        mergedCell.to.column = SpecialCellColumnIndex;
                        mergedCell.to.row = SpecialCellRowIndex - 1;
                    }

                    // A single-cell range matches none of the branches and is written back with an
                    // empty reference.
                    mergeCell.Reference = relativeMergedReference;

                }

            }
        }

        /// <summary>
        /// Cuts every merged range that covers rowIndex so it ends on the row above. Ranges
        /// spanning several rows keep their columns and end at rowIndex - 1, while a range lying in
        /// one row is removed from both the sheet and the list. Example: B2:D5 at row 4 becomes
        /// B2:D3.
        /// </summary>
        private void SplitRowIfMerged(Worksheet ws, uint rowIndex, List<CellRange> mergedCells)
        {
            if (mergedCells == null)
            {
                return;
            }

            // Removals wait until the loop ends, since changing a List during foreach makes its
            // enumerator throw.
            List<CellRange> rangesToDelete = new List<CellRange>();

            foreach (CellRange mergedCell in mergedCells)
            {
                if (mergedCell.from.row <= rowIndex & rowIndex <= mergedCell.to.row)
                {
                    string currentReference = CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.from.column) + mergedCell.from.row + ":" +
                        CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.to.column) + mergedCell.to.row;

                    // The lookup uses the exact reference text and throws when nothing matches, as
                    // in SplitCellIfMerged.
                    MergeCell mergeCell = ws.Descendants<MergeCell>()
                        .SkipWhile(mc => mc.Reference != currentReference).First();

                    String relativeMergedReference = String.Empty;
                    if (mergedCell.from.column < mergedCell.to.column && mergedCell.from.row < mergedCell.to.row)
                    {
                        relativeMergedReference = CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.from.column) + mergedCell.from.row + ":" +
                        CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.to.column) + (rowIndex - 1);
                    }
                    else if (mergedCell.from.column < mergedCell.to.column)
                    {
                        // A one-row range has no rows left above the split row, so its MergeCell
                        // element is removed from the worksheet.
                        mergeCell.Remove();
                        rangesToDelete.Add(mergedCell);
                    }
                    else if (mergedCell.from.row < mergedCell.to.row)
                    {
                        relativeMergedReference = CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.from.column) + mergedCell.from.row + ":" +
                        CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.to.column) + (rowIndex - 1);
                    }

                    // The new end row is set on every matched range, including ones queued for
                    // removal.
                    mergedCell.to.row = rowIndex - 1;
                    mergeCell.Reference = relativeMergedReference;

                }
            }

            foreach (CellRange range in rangesToDelete)
            {
                mergedCells.Remove(range);
            }
        }

        /// <summary>
        /// Column counterpart of SplitRowIfMerged. Ranges covering colIndex end at colIndex - 1 and
        /// keep their rows, while a range lying in one column is removed from both the sheet and
        /// the list. Example: B2:E3 at column 4 becomes B2:C3.
        /// </summary>
        private void SplitColumnIfMerged(Worksheet ws, uint colIndex, List<CellRange> mergedCells)
        {
            if (mergedCells == null)
            {
                return;
            }

            List<CellRange> rangesToDelete = new List<CellRange>();

            foreach (CellRange mergedCell in mergedCells)
            {
                if (mergedCell.from.column <= colIndex & colIndex <= mergedCell.to.column)
                {
                    // Here the text comes from CoordinatesUtils.GetCellRangeReference, and it must
                    // have the same form as MergeCell.Reference for the lookup to match.
                    string currentReference = CoordinatesUtils.GetCellRangeReference(mergedCell.from.row, mergedCell.from.column, mergedCell.to.row, mergedCell.to.column);

                    MergeCell mergeCell = ws.Descendants<MergeCell>()
                        .SkipWhile(mc => mc.Reference != currentReference).First();

                    String relativeMergedReference = String.Empty;
                    if (mergedCell.from.column < mergedCell.to.column && mergedCell.from.row < mergedCell.to.row)
                    {
                        relativeMergedReference = CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.from.column) + mergedCell.from.row + ":" +
                        CoordinatesUtils.GetColLetterFromNumber((int)colIndex - 1) + mergedCell.to.row;
                    }
                    else if (mergedCell.from.column < mergedCell.to.column)
                    {
                        relativeMergedReference = CoordinatesUtils.GetColLetterFromNumber((int)mergedCell.from.column) + mergedCell.from.row + ":" +
                            CoordinatesUtils.GetColLetterFromNumber((int)colIndex - 1) + mergedCell.to.row;
                    }
                    else if (mergedCell.from.row < mergedCell.to.row)
                    {
                        // A one-column range has no columns left before the split column, so its
                        // MergeCell element is removed.
                        mergeCell.Remove();
                        rangesToDelete.Add(mergedCell);
                    }

                    mergedCell.to.column = colIndex - 1;
                    mergeCell.Reference = relativeMergedReference;

                }
            }

            // Removals are deferred for the same reason as in SplitRowIfMerged.
            foreach (CellRange range in rangesToDelete)
            {
                mergedCells.Remove(range);
            }
        }

    }
}
