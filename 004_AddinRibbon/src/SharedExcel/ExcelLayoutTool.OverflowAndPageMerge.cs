using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Drawing = System.Drawing;
using System.Windows.Forms;

namespace SharedExcel
{
    // this class applies any workbook layout, such as adding a footer (and header)
    // and cell grid to a sheet
    public partial class ExcelLayoutTool
    {
        // find overflow grid cells of the page grid we get
        // refer to this post:
        // https://stackoverflow.com/questions/72946623/does-spreadsheet-document-use-og-excels-auto-fit-to-wrap-the-text-inside-a-cell
        private static List<string> CheckOverflow(SpreadsheetDocument Doc, string SheetName, CellCoordinates BorderCell)
        {
            List<string> overflown = new List<string>();
            // find worksheet part
            WorkbookPart wbPart = Doc.WorkbookPart;
            // Sheet names are compared with ordinal, case-sensitive equality, so the caller must
            // pass the name exactly as stored.
            Sheet sheet = wbPart.Workbook.Sheets.Elements<Sheet>().FirstOrDefault(delegate (Sheet s) {
                return s.Name == SheetName;
            });
            if (sheet == null) { throw new ArgumentException("Can't find sheet: " + SheetName); }
            WorksheetPart wsPart = (WorksheetPart)wbPart.GetPartById(sheet.Id);
            if (wsPart == null) { throw new ArgumentException("Can't find sheet: " + SheetName); }
            Worksheet ws = wsPart.Worksheet;

            // get shared string table part
            SharedStringTablePart sstPart = wbPart.SharedStringTablePart;

            // get stylesheet part
            Stylesheet ssPart = wbPart.WorkbookStylesPart?.Stylesheet;

            // worksheet columns are not always present in the xml (since default width 8.88671875)
            // all columns not declared are of the default width
            var Cols = ws.GetFirstChild<Columns>();

            // forget getting font height and setting line spacing, just use default line/row spacing
            var wbDefaultFont = GetWbDefaultFont(wbPart);
            // The pixel width of "0" in the workbook default font is the unit that Excel column
            // widths are counted in, so it turns column widths into pixels.
            double defContentWidth = TextRenderer.MeasureText("0", wbDefaultFont).Width;

            Func<int, double> getColWidth = (int Index) => {
                if (Cols != null)
                {
                    Column Column = Cols.Elements<Column>().FirstOrDefault(c => c.Min <= Index && c.Max >= Index);
                    if (Column != null && Column.Width != null)
                        return Column.Width.Value;
                    // there would not be a more accurate way to measure the width of undeclared columns in <cols> than this default value
                }
                // default width
                return 8.88671875;
            };

            // Every row from 1 down to the border row is checked, but only at the border column
            // and up to four columns to its left.
            for (int row = 1; row <= (int)BorderCell.row; row++)
            {
                // Column numbers are 1-based here, matching the letters from
                // GetColLetterFromNumber.
                int col = (int)BorderCell.column;
                // allowed extra width of the content, grows by 2 for every further cell taken in on the left
                int rowContentLength = 2;
                int maxDiveIntoCells = 0;
                double rowCellsWidth = getColWidth(col);
                string colLetterRef = CoordinatesUtils.GetColLetterFromNumber(col);
                string CellRef = $"{colLetterRef}{row}";
                Cell Cell = ws.Descendants<Cell>().FirstOrDefault(c => (string)c.CellReference == CellRef);
                // try to check more cells on the left of the border column,
                // limited to max 4 cells on the left
                while ((Cell == null || Cell.CellValue == null) && col > 0)
                {
                    // At most four cells to the left are taken in, so rowContentLength tops out at
                    // 10 and rowCellsWidth at five column widths.
                    if (++maxDiveIntoCells > 4) break;
                    rowContentLength += 2;
                    rowCellsWidth += getColWidth(--col);
                    colLetterRef = CoordinatesUtils.GetColLetterFromNumber(col);
                    CellRef = $"{colLetterRef}{row}";
                    Cell = ws.Descendants<Cell>().FirstOrDefault(c => (string)c.CellReference == CellRef);
                }
                // An empty cell means no text can spill over at this row, and col must stay a
                // valid 1-based column.
                if (Cell != null && Cell.CellValue != null && col >= 1)
                {
                    // if this cell has wrapped text, skip
                    if (Cell.StyleIndex != null && ssPart != null)
                    {
                        // StyleIndex is a 0-based position in CellFormats (cellXfs). Wrapped text
                        // never spills sideways, so such rows are skipped.
                        CellFormat styleInfo = ssPart.CellFormats.ElementAt((int)Cell.StyleIndex.Value) as CellFormat;
                        if (styleInfo?.Alignment != null && styleInfo.Alignment.WrapText != null
                            && styleInfo.Alignment.WrapText.Value)
                            continue;
                    }
                    var cellValue = GetCellValue(Cell, sstPart);
                    if (!string.IsNullOrEmpty(cellValue))
                    {
                        var fontName = wbDefaultFont.Name;
                        float fontSize = wbDefaultFont.Size;
                        Drawing.FontStyle fontStyle = Drawing.FontStyle.Regular;
                        if (Cell.StyleIndex != null && ssPart != null)
                        {
                            CellFormat cellFormat = ssPart.CellFormats.ElementAt((int)Cell.StyleIndex.Value) as CellFormat;
                            if (cellFormat?.FontId != null)
                            {
                                DocumentFormat.OpenXml.Spreadsheet.Font font = ssPart.Fonts.ElementAt((int)cellFormat.FontId.Value) as DocumentFormat.OpenXml.Spreadsheet.Font;
                                if (font != null)
                                {
                                    if (font.FontName != null)
                                    {
                                        fontName = (string)font.FontName.Val;
                                    }
                                    if (font.FontSize != null)
                                    {
                                        fontSize = (float)font.FontSize.Val;
                                    }
                                    if (font.Bold != null)
                                    {
                                        fontStyle |= Drawing.FontStyle.Bold;
                                    }
                                    if (font.Italic != null)
                                    {
                                        fontStyle |= Drawing.FontStyle.Italic;
                                    }
                                }
                            }
                        }
                        // calculate the width of the content on the horizontal axis
                        // and compare it with the total width of the cells taken in on the left
                        // if is too wide, i.e. horizontally overflow
                        double computeContentWidth = rowCellsWidth * defContentWidth;
                        using (Drawing.Font font = new Drawing.Font(fontName, fontSize, fontStyle))
                        {
                            // Column widths are scaled to pixels with the "0" width. For example,
                            // two default columns give 17.7734375 widths of "0";
                            // if "0" measures 7 px, that is about 124 px. The text overflows only when
                            // its measured width goes past that by more than rowContentLength.
                            if ((TextRenderer.MeasureText(cellValue, font).Width - computeContentWidth) > rowContentLength)
                            {
                                // The reference recorded is the cell that holds the text, which
                                // may lie left of the border column.
                                overflown.Add(CellRef);
                            }
                        }
                    }
                }
            }
            wbDefaultFont.Dispose();
            return overflown;
        }

        // get workbook default font, or return an immutable system basic font as default
        // https://learn.microsoft.com/en-us/dotnet/api/documentformat.openxml.spreadsheet.cellstyle?view=openxml-2.8.1#DocumentFormat_OpenXml_Spreadsheet_CellStyle_BuiltinId
        // refer to /xl/styles.xml for more info of the the 'Normal' cell style record
        private static Drawing.Font GetWbDefaultFont(WorkbookPart WbPart)
        {
            Drawing.Font defaultFont = new Drawing.Font("Calibri", 11, Drawing.FontStyle.Regular);
            WorkbookStylesPart styleDefPart = WbPart.WorkbookStylesPart;
            // BuiltinId 0 is the built-in "Normal" cell style, whose format carries the workbook
            // default font.
            CellStyle normalStyleRecord = styleDefPart.Stylesheet.CellStyles.Descendants<CellStyle>().Where(cs => cs.BuiltinId != null && cs.BuiltinId == 0).FirstOrDefault();
            if (normalStyleRecord == null) { return defaultFont; }
            CellFormat cellStyleFormat = styleDefPart.Stylesheet.CellStyleFormats.Descendants<CellFormat>().ElementAt((int)normalStyleRecord.FormatId.Value);
            if (cellStyleFormat == null) { return defaultFont; }
            DocumentFormat.OpenXml.Spreadsheet.Font fontProperty = styleDefPart.Stylesheet.Fonts.Descendants<DocumentFormat.OpenXml.Spreadsheet.Font>().ElementAt((int)cellStyleFormat.FontId.Value);
            if (fontProperty == null) { return defaultFont; }
            // Bold and italic are ignored for the default font; only its name and size are used.
            defaultFont.Dispose();
            return new Drawing.Font((string)fontProperty.FontName.Val,
                (float)fontProperty.FontSize.Val, Drawing.FontStyle.Regular);
        }

        // get cell value from the cell position in a worksheet part
        private static string GetCellValue(Cell Cell, SharedStringTablePart SstPart)
        {
            if (Cell == null || Cell.CellValue == null)
                return null;
            string val = Cell.CellValue.Text;
            if (Cell.DataType != null && Cell.DataType == CellValues.SharedString && SstPart != null)
            {
                // For shared strings, CellValue holds a 0-based index into the shared string
                // table, not the text itself.
                var index = int.Parse(val);
                return SstPart.SharedStringTable.ElementAt(index).InnerText;
            }
            return val;
        }

        // combine horizontal and vertical merge groups that start at the same page into rectangle merges
        private void DetectRectanglePageMergeMode()
        {
            if (WorkbookLayoutInfo.PageMergeCache.horizontalMerge != null && WorkbookLayoutInfo.PageMergeCache.verticalMerge != null)
            {
                List<List<uint>> hFragments = new List<List<uint>>();
                List<List<uint>> vFragments = new List<List<uint>>();
                foreach (var h in WorkbookLayoutInfo.PageMergeCache.horizontalMerge)
                {
                    foreach (var v in WorkbookLayoutInfo.PageMergeCache.verticalMerge)
                    {
                        if (h.First().Equals(v.First()))
                        {
                            int vHeadCount = v.Count();
                            int hHeadCount = h.Count();
                            // The positions are looked up so that neighbouring groups in the lists
                            // can be gathered next to the matched pair.
                            int v_pos = WorkbookLayoutInfo.PageMergeCache.verticalMerge.IndexOf(v);
                            int h_pos = WorkbookLayoutInfo.PageMergeCache.horizontalMerge.IndexOf(h);
                            List<uint> subset = new List<uint>();
                            // This takes as many consecutive horizontal groups as the vertical
                            // group has pages, one for each row of the rectangle. For example, if
                            // h has 3 pages and v has 2, horizontal groups h_pos and h_pos+1 are
                            // joined into one rectangle of 6 pages.
                            for (int i = h_pos; i < h_pos + vHeadCount; i++)
                            {
                                foreach (var n in WorkbookLayoutInfo.PageMergeCache.horizontalMerge[i])
                                {
                                    subset.Add(n);
                                }
                                // record the group for further removal
                                hFragments.Add(WorkbookLayoutInfo.PageMergeCache.horizontalMerge[i]);
                            }
                            // The tuple holds the pages row by row, then (width in pages, height
                            // in pages), for example (3, 2).
                            WorkbookLayoutInfo.PageMergeCache.rectangleMerge.Add(new Tuple<List<UInt32>, Tuple<int, int>>(subset, new Tuple<int, int>(hHeadCount, vHeadCount)));
                            // In the same way, as many vertical groups are marked as the
                            // horizontal group has pages, one for each column of the rectangle.
                            for (int i = v_pos; i < v_pos + hHeadCount; i++) { vFragments.Add(WorkbookLayoutInfo.PageMergeCache.verticalMerge[i]); }
                            break;
                        }
                    }
                }
                // remove the groups taken into rectangle merges
                foreach (var n in hFragments) WorkbookLayoutInfo.PageMergeCache.horizontalMerge.Remove(n);
                // Removal is done after both loops, because changing a List while a foreach runs
                // over it throws InvalidOperationException.
                foreach (var n in vFragments) WorkbookLayoutInfo.PageMergeCache.verticalMerge.Remove(n);
            }
        }

        // if cell overflow got detected
        // record its page number in the merge cache by its grid position and needed merging mode
        private void PrepareExceedingLayoutToBeMerged(int pageIndex, UInt32 gridRowIndex, UInt32 gridColIndex,
            UInt32 previousRowBk, UInt32 rowBk, UInt32 previousColBk, UInt32 colBk)
        {
            // This is set only when the page takes part in no vertical merge. A page is recorded
            // as None only if it is also in no horizontal merge.
            bool HandledMarkedCell = false;
            if (mergeRowBreaks.Contains(rowBk))
            {
                // The page continues a vertical group when the break just before it, minus one, is
                // also a merge break. Otherwise it starts a new group.
                if (!mergeRowBreaks.Contains(previousRowBk - 1))
                {
                    // start a new vertical merge group
                    StorePageNumberForMergeProperty(pageIndex + 1, gridRowIndex, gridColIndex, PageMergeMode.Vertical, true);
                }
                else
                {
                    // continue the vertical merge group of the previous page
                    StorePageNumberForMergeProperty(pageIndex + 1, gridRowIndex, gridColIndex, PageMergeMode.Vertical);
                }
            }
            else if (mergeRowBreaks.Contains(previousRowBk - 1))
            {
                StorePageNumberForMergeProperty(pageIndex + 1, gridRowIndex, gridColIndex, PageMergeMode.Vertical);
            }
            else
            {
                HandledMarkedCell = true;
            }
            if (mergeColBreaks.Contains(colBk))
            {
                // needed vertical/horizontal merge properties
                if (!mergeColBreaks.Contains(previousColBk - 1))
                {
                    StorePageNumberForMergeProperty(pageIndex + 1, gridRowIndex, gridColIndex, PageMergeMode.Horizontal, true);
                    // Once a horizontal mode is stored the page is done, so it is never also
                    // recorded as None.
                    return;
                }
                StorePageNumberForMergeProperty(pageIndex + 1, gridRowIndex, gridColIndex, PageMergeMode.Horizontal);
                return;
            }
            if (mergeColBreaks.Contains(previousColBk - 1))
            {
                StorePageNumberForMergeProperty(pageIndex + 1, gridRowIndex, gridColIndex, PageMergeMode.Horizontal);
                return;
            }
            // pages without any merge need, record them as none
            if (HandledMarkedCell)
            {
                StorePageNumberForMergeProperty(pageIndex + 1, gridRowIndex, gridColIndex, PageMergeMode.None);
            }
        }

        // store possible missing/needed merging property at its right/bottom page
        private void StorePageNumberForMergeProperty(int pageIndex, UInt32 gridRowIndex, UInt32 gridColIndex, PageMergeMode mode, bool newOne = false)
        {
            if (WorkbookLayoutInfo.PageMergeCache == null)
            {
                WorkbookLayoutInfo.PageMergeCache = new PageMergeHelper();
            }
            // a page either starts a new list in WorkbookLayoutInfo.PageMergeCache
            // or is added to the existing list at its grid column (vertical) or grid row (horizontal)
            if (mode == PageMergeMode.Vertical)
            {
                if (!newOne)
                {
                    // verticalMerge is indexed by grid column, so there must be exactly one group
                    // for each grid column, added in column order, before a page is appended to
                    // it.
                    WorkbookLayoutInfo.PageMergeCache.verticalMerge[(int)gridColIndex].Add((UInt32)pageIndex);
                    return;
                }
                WorkbookLayoutInfo.PageMergeCache.verticalMerge.Add(new List<uint>() { (UInt32)pageIndex });
                return;
            }
            if (mode == PageMergeMode.Horizontal)
            {
                if (!newOne)
                {
                    // horizontalMerge is indexed by grid row, so the same rule holds for rows.
                    WorkbookLayoutInfo.PageMergeCache.horizontalMerge[(int)gridRowIndex].Add((UInt32)pageIndex);
                    return;
                }
                WorkbookLayoutInfo.PageMergeCache.horizontalMerge.Add(new List<uint>() { (UInt32)pageIndex });
                return;
            }
            if (mode == PageMergeMode.None)
            {
                WorkbookLayoutInfo.PageMergeCache.noneMerge.Add((UInt32)pageIndex);
                return;
            }
        }

        // in Office OpenXML, the printing area definition is stored separately in the workbook
        // as a defined name
        // the name is called print area
        private void SetPrintArea(WorkbookPart workbookPart, string sheetName, uint fromRow, uint fromCol, uint toRow, uint toCol)
        {
            var definedNames = workbookPart.Workbook.DefinedNames;
            if (definedNames == null) { definedNames = new DefinedNames(); workbookPart.Workbook.DefinedNames = definedNames; }
            // setup xml elements first
            var newDefinedPri = new DefinedName { Name = "_xlnm.Print_Area" };
            // The result reads like 'Sheet1'!$A$1:$H$40. The quotes let names with spaces work,
            // and the $ signs make the references absolute.
            newDefinedPri.Text = "'" + sheetName + "'!$" + CoordinatesUtils.GetColLetterFromNumber((int)fromCol) + "$" + fromRow.ToString()
                + ":$" + CoordinatesUtils.GetColLetterFromNumber((int)toCol) + "$" + toRow.ToString();
            // localSheetId — Local Identifier for Name Scope
            // The value of this attribute represents the 0 - based sheet index where this name can be used
            // https://c-rex.net/samples/ooxml/e1/Part4/OOXML_P4_DOCX_definedNames_topic_ID0EDUX5.html
            var itemsForSheetId = workbookPart.Workbook.Descendants<Sheet>();
            // First throws InvalidOperationException when no sheet has this name.
            var selectedItem = itemsForSheetId.SkipWhile(delegate (Sheet s) { return !s.Name.Value.Equals(sheetName); }).First();
            // LocalSheetId is the 0-based position of the sheet in the Sheets order, which scopes
            // the print area name to that one sheet.
            newDefinedPri.LocalSheetId = UInt32Value.FromUInt32((uint)IndexOf(itemsForSheetId, selectedItem));
            // last, bind the print area element with current workbook part
            definedNames.Append(newDefinedPri);
        }

        // setting hidden rows on startup/saving with same setting will not ruin the agreed row height
        // so I can simply apply a loop in targeted row index ranges then insert new Row elements
        private void HideRowsInBetween(Worksheet ws, UInt32 from, UInt32 to)
        {
            // no rows in between, nothing to hide
            if (from == to || from == to - 1) { return; }
            // sometimes the Rows element of some index is not in the xml doc
            var hiddenRowsBefore = ws.Descendants<Row>().Where((r) => from < r.RowIndex && r.RowIndex < to);
            // find rows to be inserted between those existing rows,
            // insert them before the next existing row within the row range
            var rowsToProcess = from + 1;
            // Rows strictly between from and to are hidden, and both ends stay visible. For
            // example, from=3 and to=7 hides rows 4, 5 and 6.
            foreach (var pos in hiddenRowsBefore)
            {
                // insert the missing rows here
                if (rowsToProcess < pos.RowIndex)
                {
                    for (var i = rowsToProcess; i < pos.RowIndex; i++)
                    {
                        Row newRow = new Row
                        {
                            RowIndex = i,
                            Hidden = true
                        };
                        // Missing rows are inserted before the next existing row so that the Row
                        // elements in sheetData stay in ascending RowIndex order, as the file
                        // format requires.
                        pos.InsertBeforeSelf(newRow);
                    }
                    // Every index below the current existing row is now covered.
                    rowsToProcess = pos.RowIndex;
                }
                // if this existing row is not set to be hidden, set its hidden to be true
                if (pos.Hidden == null || (pos.Hidden != null && !pos.Hidden))
                {
                    // avoid the rows to handle exceed "to" cell beyond the end row
                    if (rowsToProcess == to) { return; }
                    // Rows that are already hidden are left as they are, and their other
                    // attributes such as height are kept.
                    pos.Hidden = true;
                }
                // The next index to fill is the one right after this existing row.
                rowsToProcess = pos.RowIndex + 1;
            }
            // after iterating all existing rows, from rowsToProcess, add the rest of the rows as hidden
            for (var j = rowsToProcess; j < to; j++)
            {
                Row unHiddenRow = new Row
                {
                    RowIndex = j,
                    Hidden = true
                };
                // Rows left after the last existing row in the range are placed after it, which
                // keeps the order. When the range has no rows at all, they are placed before the
                // first row after the range, or appended to the end of sheetData if there is none.
                if (hiddenRowsBefore.Any()) { hiddenRowsBefore.Last().InsertAfterSelf(unHiddenRow); }
                else
                {
                    var nextRow = ws.Descendants<Row>().FirstOrDefault((r) => r.RowIndex >= to);
                    if (nextRow != null) { nextRow.InsertBeforeSelf(unHiddenRow); }
                    else { ws.GetFirstChild<SheetData>().Append(unHiddenRow); }
                }
            }
        }
    }
}
