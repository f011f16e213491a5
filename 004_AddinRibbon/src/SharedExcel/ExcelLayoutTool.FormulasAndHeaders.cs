/*
 * Collects formula details from the layout range of an Open XML worksheet and then writes header
 * marker cells into that same range. FetchFormulas narrows the rows to the layout and FindFormula
 * scans their cells. For each visible formula cell, StoreCellFormulaValuesForProperty builds a
 * FormulaHelper from the localized formula text read through the live Excel range, and the
 * finished list is stored per sheet in WorkbookLayoutInfo. AddHeaders walks the same rows and adds
 * row headers in column toCol and column headers in row toRow. Headers under the minimum size are
 * recorded in the sheet's SkippedHeaderHelper instead of being written.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Documents;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using MSForms = System.Windows.Forms;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml;
using Path = System.IO.Path;
using AddinRibbon_3;
using AddinRibbon.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SharedExcel
{
    public partial class ExcelLayoutTool
    {
        #region Private methods
        //Responsible for creating the formulas found in the layout. To find formulas we need to look on all rows between fromRow and toRow 
        //(the layout range) and look on the cells of these rows between columns fromCol and toCol (layout range). 
        private void FetchFormulas(Worksheet ws, Stylesheet stylesheet, IEnumerable<Row> hiddenRows, IEnumerable<Column> hiddenCols,
            uint fromRow, uint toRow, uint fromCol, uint toCol, string shName, Excel.Worksheet Worksheet)
        {
            // Bounds are inclusive on both ends. The query is deferred, so it re-filters the
            // worksheet rows each time it is enumerated, here and again when GetCell searches it
            // for referenced cells.
            var rowsInLayout = ws.Descendants<Row>().Where(r => fromRow <= r.RowIndex && r.RowIndex <= toRow);
            var FormulasList = new List<FormulaHelper>();
            FindFormula(stylesheet, rowsInLayout, hiddenRows, hiddenCols, FormulasList, fromRow, fromCol, toCol, Worksheet);
            // Expects shName to already be registered in SheetsLayoutInfo. Any earlier formula
            // list for the sheet is replaced rather than extended.
            WorkbookLayoutInfo.SheetsLayoutInfo[shName].SheetFormulas = FormulasList;
        }
        //Stores the formulas of each found cell.
        private void FindFormula(Stylesheet stylesheet, IEnumerable<Row> rows, IEnumerable<Row> hiddenRows, IEnumerable<Column> hiddenCols,
            List<FormulaHelper> FormulasList, uint fromRow, uint fromCol, uint toCol, Excel.Worksheet Worksheet)
        {
            foreach (Row row in rows)
            {
                // Column bounds are inclusive, so a layout from column 2 to column 5 keeps cells B
                // through E of each row.
                foreach (var SpreadsheetApplicationsCell in row.Descendants<Cell>().Where(c => fromCol <= CoordinatesUtils.GetCellCoordinates(c.CellReference).column && 
                CoordinatesUtils.GetCellCoordinates(c.CellReference).column <= toCol))
                {
                    // Cells with no formula element, and cells that sit in a hidden row or column,
                    // contribute nothing.
                    if (SpreadsheetApplicationsCell.CellFormula != null && !IsHiddenCell(SpreadsheetApplicationsCell.CellReference, hiddenRows, hiddenCols))
                    {
                        CellCoordinates cellCoords = CoordinatesUtils.GetCellCoordinates(SpreadsheetApplicationsCell.CellReference);
                        // Interop Cells takes 1-based row and column numbers, which match the
                        // coordinates parsed from the XML reference. FormulaLocal returns the
                        // formula as Excel shows it in the user's language, not the invariant text
                        // stored in the XML.
                        Excel.Range SpreadsheetApplicationsRangeCell = (Excel.Range)Worksheet.Cells[cellCoords.row,cellCoords.column];

                        StoreCellFormulaValuesForProperty(stylesheet, SpreadsheetApplicationsCell,SpreadsheetApplicationsRangeCell.FormulaLocal, FormulasList, rows, hiddenRows, 
                        hiddenCols, fromRow, fromCol);

                    }
                }            
            }
        }
        //Gets useful information from a cell associated with a formula, which will help us to copy this same cells to the pricing sheets.
        //e.g.: the formula, the relative formula, the relative reference, the cells it references, the alignment of the cell.
        private void StoreCellFormulaValuesForProperty(Stylesheet stylesheet,Cell cellFormula, string localizedFormula, List<FormulaHelper> FormulasList, 
            IEnumerable<Row> rows, IEnumerable<Row> hiddenRows, IEnumerable<Column> hiddenCols, uint fromRow, uint fromCol)
        {
            uint columnOfFormulaCell = CoordinatesUtils.GetCellCoordinates(cellFormula.CellReference).column;
            var formulaHelper = new FormulaHelper();
            // Every double quote becomes a single quote, so =IF(A1="x";1;0) is stored and
            // regex-scanned as =IF(A1='x';1;0).
            string removedExcelFormatFormula = localizedFormula.Replace('"', '\'');
            formulaHelper.address = cellFormula.CellReference;
            // A failure here is only logged and leaves relativeAddress unset. The helper is still
            // filled in and added to the list.
            try
			{
                formulaHelper.relativeAddress = GetRelativeCellReference(cellFormula.CellReference, fromRow, fromCol, hiddenRows, hiddenCols);
            }
            catch (InvalidOperationException e)
			{
                //it can happen that the formula of the cell references another cell in a different sheet/spreadsheet that is not in the range of the layout, therefore cannot
                //calculate the relative reference
                QuickLogger.LogError(string.Format(Strings.excel_formula_error, cellFormula.CellReference, e.Message));
			}
            // When the formula element has no type attribute, both type and relativeReference stay
            // unset.
            if (cellFormula.CellFormula.FormulaType != null)
            {
                switch(cellFormula.CellFormula.FormulaType.InnerText)
                {
                    case Strings.f_type_normal: //2020/07/14 correction: We need the full reference set to later copy only the formulas of the shared formula - this stores full reference and stores it in master cell only.
                        // The reference attribute is kept exactly as written in the XML, in
                        // absolute sheet coordinates, unlike the array case below.
                        formulaHelper.relativeReference = cellFormula.CellFormula.Reference;
                        break;
                    case Strings.f_type_array:
                        // Array formulas get their spill range converted to coordinates relative
                        // to the layout origin. Any other type value only records the type.
                        formulaHelper.relativeReference = GetRelativeCellRangeReference(cellFormula.CellFormula.Reference, fromRow, fromCol, hiddenRows, hiddenCols);
                        break;
                }
                formulaHelper.type = cellFormula.CellFormula.FormulaType.InnerText;
            }
            // An empty localized formula leaves both formula and ReferencedCells unset.
            if (!string.IsNullOrEmpty(removedExcelFormatFormula))
            {
                formulaHelper.formula = removedExcelFormatFormula;
                formulaHelper.ReferencedCells = GetReferencedCellsFromFormula(removedExcelFormatFormula, fromRow,
                    fromCol, rows, hiddenRows, hiddenCols, stylesheet);
            }
            // Takes the result cached in the file, not a value recalculated by Excel.
            formulaHelper.value = cellFormula.CellValue.Text;
            formulaHelper.BoundingBox = new Region();
            formulaHelper.horizontalAlignment = GetCellContentAligment(stylesheet, cellFormula);
            
            FormulasList.Add(formulaHelper);
        }
        //Creates the master formulas from a shared formula. Only in case the formula is shared. Shared formulas apply when you drag a formula one cell to another and
        //relative references are adjusted.
        private string TranslateMasterCell(SharedFormulaHelper SharedFormulaHelper, string cellReference)
        {
            String formulaTranslated = SharedFormulaHelper.masterFormula;
            CellCoordinates absAddressCoords = CoordinatesUtils.GetCellCoordinates(SharedFormulaHelper.masterCellAbsoluteAddress);
            CellCoordinates Coords = CoordinatesUtils.GetCellCoordinates(cellReference);
            // Offset of the target cell from the master cell. With the master at B2 and the target
            // at D5, coordColDiff is 2 and coordRowDiff is 3.
            int coordColDiff = (int)(Coords.column - absAddressCoords.column);
            int coordRowDiff = (int)(Coords.row - absAddressCoords.row);

            // Matches are grouped by their full text so each distinct reference is handled once.
            // The new text is recorded per reference and applied to every occurrence in a single pass at the end.
            var matches = Regex.Matches(SharedFormulaHelper.masterFormula, Strings.PatternExcelReferenceCell).OfType<Match>().GroupBy(m => m.Groups[0].Value);
            var translatedReferences = new Dictionary<string, string>();
            foreach (var match in matches)
            {
                try
                {
                    var matchAux = match.ToList().First();

                    string rowMatch = matchAux.Groups[Strings.row_group].Value;
                    string colMatch = matchAux.Groups[Strings.col_group].Value;

                    bool isAbsoluteRow = rowMatch.Contains(Strings.absolute_symbol);
                    bool isAbsoluteCol = colMatch.Contains(Strings.absolute_symbol);

                    // Fully absolute references get no dictionary entry, so the final replace
                    // leaves them exactly as written.
                    if (isAbsoluteRow && isAbsoluteCol)
                    {
                        continue;
                    }

                    // Substring(1) drops the first character, which assumes the absolute marker
                    // leads the part. Parse failures fall into the FormatException handler, and
                    // that reference is left untranslated.
                    int rowValue = isAbsoluteRow ? Int32.Parse(rowMatch.Substring(1)) : Int32.Parse(rowMatch);
                    int colValue = isAbsoluteCol ? (int)CoordinatesUtils.GetColNumberFromLetter(colMatch.Substring(1)) : (int)CoordinatesUtils.GetColNumberFromLetter(colMatch);

                    // Continuing the B2 to D5 example, A1 becomes row 4, column 3 (C4). A
                    // reference with an absolute row of 3 and column A keeps row 3 and moves to
                    // column 3.
                    int newRow = isAbsoluteRow ? rowValue : rowValue + coordRowDiff;
                    int newCol = isAbsoluteCol ? colValue : colValue + coordColDiff;

                    translatedReferences[matchAux.Value] = CoordinatesUtils.GetCellReference((uint)newRow, (uint)newCol);
                }
                catch (FormatException)
                {
                    continue;
                }
            }

            // Translations are applied in one regex pass, so a new text is never translated again.
            // If A1 maps to B2 and B2 maps to C3, an A1 in the formula ends as B2, not C3.
            formulaTranslated = Regex.Replace(SharedFormulaHelper.masterFormula, Strings.PatternExcelReferenceCell,
                m => translatedReferences.ContainsKey(m.Value) ? translatedReferences[m.Value] : m.Value);
            return formulaTranslated;
        }
        //Returns the cells referenced by a formula in a list, maintaining the sequence of which the cell references appear in the formula
        private List<Tuple<string, HorizontalAlignmentValues>> GetReferencedCellsFromFormula(string formula, uint fromRow, uint fromCol, IEnumerable<Row> rows,
            IEnumerable<Row> hiddenRows, IEnumerable<Column> hiddenCols, Stylesheet StyleSheet)
        {
            List<Tuple<string, HorizontalAlignmentValues>> relativeCells = new List<Tuple<string, HorizontalAlignmentValues>>();

            // Repeated reference texts are handled once. "$A$1" and "A1" are still different texts
            // at this point.
            var referencedCells = Regex.Matches(formula, Strings.PatternExcelReferenceCell).OfType<Match>().Select(m => m.Groups[0].Value).Distinct();
            foreach (var referencedCell in referencedCells)
            {
                try
                {
                    // Removing the absolute markers makes "$A$1" and "A1" share one cache key. The
                    // second of them is then served from the cache.
                    string formattedReferencedCell = referencedCell.Replace(Strings.absolute_symbol, Strings.empty_string);
                    Tuple<string, HorizontalAlignmentValues> referencedCellParsed;
                    // The cache lives on WorkbookLayoutInfo and its keys carry no sheet name. An
                    // entry made for one formula is reused for the same reference text in every
                    // later formula while the cache is kept.
                    if (WorkbookLayoutInfo.ReferencedCells.TryGetValue(formattedReferencedCell, out referencedCellParsed))
                    {
                        relativeCells.Add(referencedCellParsed);
                        continue;
                    }
                    string relativeReferencedCell = Strings.empty_string;
                    HorizontalAlignmentValues HorizontalAlignmentValue = HorizontalAlignmentValues.Left;
                    // Range references are converted as a whole and keep Left alignment. Only
                    // single-cell references look up the alignment of the cell they point to.
                    if (referencedCell.Contains(Strings.full_cell_range_symbol))
                    {
                        relativeReferencedCell = GetRelativeCellRangeReference(referencedCell, fromRow, fromCol, hiddenRows, hiddenCols);
                    }
                    else
                    {
                        relativeReferencedCell = GetRelativeCellReference(referencedCell, fromRow, fromCol, hiddenRows, hiddenCols);
                        HorizontalAlignmentValue = GetCellContentAligment(StyleSheet, GetCell(referencedCell, rows));
                    }
                    relativeCells.Add(new Tuple<string, HorizontalAlignmentValues>(relativeReferencedCell, HorizontalAlignmentValue));
                    // Add cannot collide within one call: a second text with the same key would
                    // already have returned at the cache lookup above.
                    WorkbookLayoutInfo.ReferencedCells.Add(formattedReferencedCell, relativeCells.Last());
                }
                catch
                {
                    // Any failure drops that reference without logging. The returned list can then
                    // be shorter than the number of distinct references, and later entries move
                    // up.
                    continue;
                }
            }
            return relativeCells;
        }

        //Add headers to a sheet, both row and column headers. This is done as post-processing step after running the declopus algorithm. Both headers are inserted preserving their
        //relative position. 
        private void AddHeaders(WorkbookPart workbookPart, Worksheet ws, uint fromRow, uint toRow, uint fromCol, uint toCol, IEnumerable<Row> hiddenRows,
            List<CellRange> mergedCells, string shName)
        {
            SkippedHeaderHelper SkippedHeaderHelper = InitSkippedHeaders(shName);
            // The shared-string entries and header styles are created once. Their indexes are
            // reused by every header cell written below.
            UInt32Value rowHeadersIndex = InsertTextInSharedStringTable(workbookPart, EnumUtils.GetEnumDescription(HeaderType.RowHeader));
            UInt32Value colHeadersIndex = InsertTextInSharedStringTable(workbookPart, EnumUtils.GetEnumDescription(HeaderType.ColumnHeader));
            UInt32Value rowHeaderStyle = InsertHeaderStyleInStyleSheet(workbookPart, HeaderType.RowHeader);
            UInt32Value columnHeaderStyle = InsertHeaderStyleInStyleSheet(workbookPart, HeaderType.ColumnHeader);
            var rowsInLayout = ws.Descendants<Row>().Where(r => fromRow <= r.RowIndex && r.RowIndex <= toRow);

            SplitColumnIfMerged(ws, toCol, mergedCells);

            // currentRowIndex is the next row number expected in the layout. Rows missing from the
            // XML are created in the gap so row elements stay in ascending order. For example,
            // with fromRow 3 and the first stored row at 5, rows 3 and 4 are created.
            uint currentRowIndex = fromRow;
            foreach (Row row in rowsInLayout)
            {
                if (currentRowIndex < row.RowIndex)
                {
                    for (uint missingRowIndex = currentRowIndex; missingRowIndex < row.RowIndex; missingRowIndex++)
                    {
                        // New rows have no Height attribute, so ProcessRowAsHeader measures them
                        // with its fallback height.
                        Row rowToInsert = new Row() { RowIndex = missingRowIndex };
                        ProcessRowAsHeader(ws, rowToInsert, toCol, rowHeadersIndex, rowHeaderStyle, fromRow, hiddenRows, SkippedHeaderHelper);
                        // Inserting before the current row keeps the new rows ahead of it in
                        // document order.
                        row.InsertBeforeSelf(rowToInsert);
                    }
                    currentRowIndex = row.RowIndex;
                }
                // Row toRow receives column headers instead of a row header, and the scan stops
                // there. If the XML has no row at toRow, the loop ends without writing any column
                // headers.
                if (currentRowIndex == toRow)
                {
                    ProcessRowForColumnHeaders(ws, row, fromCol, toCol, colHeadersIndex, columnHeaderStyle, SkippedHeaderHelper);
                    SplitRowIfMerged(ws, toRow, mergedCells);
                    break;
                }


                // Hidden rows get no header and are not recorded as skipped either.
                if (row.Hidden == null || (row.Hidden != null && row.Hidden == false))
                {
                    ProcessRowAsHeader(ws, row, toCol, rowHeadersIndex, rowHeaderStyle, fromRow, hiddenRows, SkippedHeaderHelper);
                }
                currentRowIndex = row.RowIndex + 1;
            }
        }
        //In case a row later become a visible (when changing the standards to the pricing sheets) we will only add a cell in a row if its height is greater than minimumRowHeight. Otherwise 
        //remember that this row belonged to the layout, but has a height lower than the minimum
        private void ProcessRowAsHeader(Worksheet ws, Row row, uint colIndex, UInt32Value sharedStringTableRowIndex, UInt32Value styleIndex,
            uint fromRow, IEnumerable<Row> hiddenRows, SkippedHeaderHelper SkippedHeaderHelper)
        {
            // A row without a Height attribute is measured with the fixed fallback 602.214.
            double height = (row.Height != null ? row.Height.Value : 602.214);

            if (height < minimumRowHeight)
            {
                // Skipped rows are recorded by their number relative to the layout, as computed by
                // GetRelativeRow from fromRow and hiddenRows, not by their sheet row index.
                uint relativeRowNumber = GetRelativeRow((uint)row.RowIndex, fromRow, hiddenRows);
                SkippedHeaderHelper.SkippedRowHeaders.Add(relativeRowNumber);
                return;
            }

            AddRowHeader(row, colIndex, sharedStringTableRowIndex, styleIndex);
        }
        //Row header creation 
        private void AddRowHeader(Row row, uint colIndex, UInt32Value sharedStringTableRowIndex, UInt32Value styleIndex)
        {
            Cell refCell = null;
            try
            {
                string cellReference = CoordinatesUtils.GetCellReference((uint)row.RowIndex, colIndex);
                // colIndex is toCol when called from AddHeaders, so the row header goes into the
                // last layout column.
                refCell = row.Descendants<Cell>().Where(c => c.CellReference == cellReference).FirstOrDefault();

                if (refCell == null)
                {
                    Cell cell = new Cell()
                    {
                        CellReference = CoordinatesUtils.GetCellReference((uint)row.RowIndex, colIndex),
                        CellValue = new CellValue(sharedStringTableRowIndex.ToString()),
                        DataType = new EnumValue<CellValues>(CellValues.SharedString),
                        StyleIndex = styleIndex
                    };
                    refCell = cell;
                    // No cell exists at that column yet, so InsertCell places the new cell within
                    // the row.
                    InsertCell(row, refCell);
                }
                else
                {
                    Cell newCell = new Cell() { CellReference = CoordinatesUtils.GetCellReference((uint)row.RowIndex, colIndex),
                        CellValue = new CellValue(sharedStringTableRowIndex.ToString()),
                        DataType = new EnumValue<CellValues>(CellValues.SharedString),
                        StyleIndex = styleIndex };
                    var cellAfterNew = newCell;
                    // Inserting the new cell after the old one before removing it keeps the header
                    // at the same position among the row's cells. Any value or formula the old
                    // cell held is discarded.
                    refCell.InsertAfterSelf(cellAfterNew);
                    refCell.Remove();
                }
            }
            catch
            {
                // Errors are only logged, so header creation carries on with the next row.
                QuickLogger.LogError(string.Format(Strings.error_inserting_row_header, row.RowIndex, colIndex));
            }
        }
        private void ProcessRowForColumnHeaders(Worksheet ws, Row row, uint fromCol, uint toCol, UInt32Value sharedStringTableIndex, 
            UInt32Value styleIndex, SkippedHeaderHelper SkippedHeaderHelper)
        {
            try
            {
                // The last cell in the layout columns is kept so it can be put back after the row
                // is cleared. If the row has no such cell, Last throws, the catch logs it, and the
                // row gets no column headers.
                Cell refCell = row.Descendants<Cell>().Where(c => 
                    fromCol <= CoordinatesUtils.GetCellCoordinates(c.CellReference).column && 
                    CoordinatesUtils.GetCellCoordinates(c.CellReference).column <= toCol).Last();

                // Every cell in the row goes, including any outside the layout columns. The row
                // then holds only the headers and refCell.
                row.RemoveAllChildren();

                // currentColumn counts the hidden columns passed so far and feeds the relative
                // numbering of skipped headers. currentColumnIndex is the first layout column not
                // yet handled.
                uint currentColumn = 0;
                uint currentColumnIndex = fromCol;

                // Column elements are taken in document order, which this walk treats as ascending
                // by Min.
                foreach (Column col in ws.Descendants<Column>())
                {
                    if (col.Max < fromCol)
                    {
                        continue;
                    }
                    if (col.Min > toCol)
                    {
                        break;
                    }
                    // Columns before col.Min have no Column element, so they are processed with
                    // the fallback width 602.214.
                    if (currentColumnIndex < col.Min)
                    {
                        if (currentColumnIndex <= toCol && toCol < col.Min)
                        {
                            // Column headers stop at toCol - 1, because column toCol in this row
                            // is left to refCell.
                            ProcessColumnHeaders(ws, row, currentColumnIndex, toCol - 1, 602.214, currentColumn, fromCol, sharedStringTableIndex, 
                            styleIndex, SkippedHeaderHelper);
                            break;
                        }
                        ProcessColumnHeaders(ws, row, currentColumnIndex, col.Min - 1, 602.214, currentColumn, fromCol, sharedStringTableIndex, 
                        styleIndex, SkippedHeaderHelper);
                        currentColumnIndex = col.Min;
                    }
                    //Here we know that currentColumnIndex == col.Min
                    if (col.Hidden == null || (col.Hidden != null && col.Hidden == false))
                    {
                        // These three cases cover a visible span that starts before fromCol, one
                        // that lies inside the layout, and one that reaches toCol. Each is clipped
                        // to the layout columns.
                        if (col.Min <= fromCol && fromCol <= col.Max)
                        {
                            ProcessColumnHeaders(ws, row, fromCol, Math.Min(col.Max.Value, toCol - 1), col.Width, currentColumn, fromCol, sharedStringTableIndex, 
                            styleIndex, SkippedHeaderHelper);
                        }
                        else if (fromCol < col.Min && col.Max < toCol)
                        {
                            ProcessColumnHeaders(ws, row, col.Min, col.Max, col.Width, currentColumn, fromCol, sharedStringTableIndex, 
                            styleIndex, SkippedHeaderHelper);
                        }
                        else if (col.Min <= toCol && toCol <= col.Max)
                        {
                            ProcessColumnHeaders(ws, row, col.Min, toCol - 1, col.Width, currentColumn, fromCol, sharedStringTableIndex, 
                            styleIndex, SkippedHeaderHelper);
                        }
                    }
                    else
                    {
                        // A hidden span adds all of its columns to the hidden count and gets no
                        // headers.
                        currentColumn += col.Max - col.Min + 1;
                    }
                    currentColumnIndex = col.Max + 1;
                }

                // Columns after the last Column element, up to toCol - 1, also use the fallback
                // width.
                if (currentColumnIndex < toCol)
                {
                    ProcessColumnHeaders(ws, row, currentColumnIndex, toCol - 1, 602.214, currentColumn, fromCol, sharedStringTableIndex, 
                    styleIndex, SkippedHeaderHelper);
                }

                // refCell is rewritten as the column header text and keeps its own style index.
                // Appending it after the headers keeps it last in the row.
                refCell.CellValue = new CellValue(sharedStringTableIndex.ToString());
                refCell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
                row.AppendChild(refCell);
            }
            catch (Exception e)
            {
                // The log message always receives 0 as the column argument, with the exception
                // message passed alongside.
                QuickLogger.LogError(string.Format(Strings.error_inserting_column_headers, 0), e.Message);
            }
        }
        //Column header creation
        private void ProcessColumnHeaders(Worksheet ws, Row row, uint fromCol, uint toCol, double cellWidth, uint hiddenColumnsBefore, uint firstColumnOfLayout,
         UInt32Value sharedStringTableIndex, UInt32Value styleIndex, SkippedHeaderHelper SkippedHeaderHelper)
        {
            // One width applies to the whole span, so either every column in the range gets a
            // header or every column is skipped.
            for (uint currentColumnIndex = fromCol; currentColumnIndex <= toCol; currentColumnIndex++)
            {
                if (cellWidth < minimumColumnWidth)
                {
                    // For example, with the layout starting at column 3, current column 6 and one
                    // hidden column before it, the result is (6 - 3) - 1 + 1 = 3.
                    uint relativeColNumber = (currentColumnIndex - firstColumnOfLayout) - hiddenColumnsBefore + 1; //+1 since we are indexing form 1            
                    SkippedHeaderHelper.SkippedColumnHeaders.Add(relativeColNumber);
                    continue;
                }
                AddColumnHeader(row, currentColumnIndex, sharedStringTableIndex, styleIndex);
            }
        }
        private void AddColumnHeader(Row row, uint colIndex, UInt32Value sharedStringTableIndex, UInt32Value styleIndex)
        {
            Cell cell = new Cell()
            {
                CellReference = CoordinatesUtils.GetCellReference((uint)row.RowIndex, colIndex),
                CellValue = new CellValue(sharedStringTableIndex.ToString()),
                DataType = new EnumValue<CellValues>(CellValues.SharedString),
                StyleIndex = styleIndex
            };
            // Cells are appended, not sorted in. Callers therefore have to add headers in
            // ascending column order into a row already cleared, which ProcessRowForColumnHeaders
            // does.
            row.AppendChild(cell);
        }

        //Initialize information about the sheets headers that were not inserted. 
        private SkippedHeaderHelper InitSkippedHeaders(string shName)
        {
            SkippedHeaderHelper SkippedHeaderHelper = null;
            SheetLayoutInfo sheetLayoutInfo;
            // Returns null when the sheet has no layout entry. Otherwise both lists are replaced
            // with empty ones, so a repeated run does not keep earlier skips.
            if (WorkbookLayoutInfo.SheetsLayoutInfo.TryGetValue(shName, out sheetLayoutInfo))
            {
                sheetLayoutInfo.SkippedHeaders.SkippedColumnHeaders = new List<uint>();
                sheetLayoutInfo.SkippedHeaders.SkippedRowHeaders = new List<uint>();
                SkippedHeaderHelper = sheetLayoutInfo.SkippedHeaders;
            }
            return SkippedHeaderHelper;
        }

        //Auxiliary function to obtain the measures of rows/columns width/height from the sheet.
        private void InitMeasures(WorksheetPart wsPart, out double SpecialCellLeft, out double SpecialCellTop, out double SpecialCellHeight, out double SpecialCellWidth,
            out double defaultRowHeight, out double defaultColumnWidth)
        {
            // The four Special* outputs are always returned as 0.
            SpecialCellLeft = 0;
            SpecialCellTop = 0;
            SpecialCellHeight = 0;
            SpecialCellWidth = 0;

            defaultRowHeight = 0;
            defaultColumnWidth = 0;
            var sheetFormatProperties = wsPart.Worksheet.GetFirstChild<SheetFormatProperties>();
            // With no sheet format element, both defaults stay 0. With one but no default column
            // width, the width becomes 8.43.
            if (sheetFormatProperties != null)
            {
                defaultRowHeight = (double)sheetFormatProperties.DefaultRowHeight;
                if (sheetFormatProperties.DefaultColumnWidth != null)
                {
                    defaultColumnWidth = (double)sheetFormatProperties.DefaultColumnWidth;
                    return;
                }
                defaultColumnWidth = 8.43;
            }
        }
        private double ReckonCellWidth(Worksheet ws, uint columnIndex, double defaultWidth)
        {
            // When several Column elements cover the index, the first in document order decides
            // the width. An index covered by none returns defaultWidth.
            var columns = ws.Descendants<Column>().Where(c => (uint)c.Min <= columnIndex && columnIndex <= (uint)c.Max);
            if (columns.Any())
            {
                var column = columns.First();
                return (double)column.Width;
            }
            return defaultWidth;
        }
        #endregion
    }
}
