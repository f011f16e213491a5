/*
 * Helpers that prepare a workbook for page layout: they hide every sheet but the target, give each
 * table a unique name, point unresolved external links at an empty workbook, and measure the
 * default column-width unit through GDI. They also find where a sheet's content ends, using cells,
 * merged ranges, thin trailing rows and drawings. They keep ascending lists of row and column page
 * breaks, adding breaks where a range is wider or taller than a page. The results go to shared
 * state: the mergeColBreaks and mergeRowBreaks fields and, for comments and the special cell,
 * WorkbookLayoutInfo.SheetsLayoutInfo. The calls between members are few: link repair creates the
 * dummy workbook, width measuring asks for horizontal DPI, the size check inserts breaks, and
 * drawing and comment handling delegate to their single helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml;
using O = DocumentFormat.OpenXml;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using V = DocumentFormat.OpenXml.Vml;
using V32Office = DocumentFormat.OpenXml.Vml.Office;
using Path = System.IO.Path;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using System.IO.Packaging;
using System.Data;

namespace SharedExcel
{
    public partial class ExcelLayoutTool
    {
        // Get the Sheet that are the main target for the cloning, set visibilty to others
        private void HideRestOfSheets(WorkbookPart workbookPart, string sheetName, out
        Sheet OriginalSheet, out UInt32Value maxSheetId)
        {
            // Both out values must be set before the method returns. A max of 0 lets any sheet's
            // id replace it. If no sheet has the requested name, OriginalSheet stays null and
            // nothing is thrown, so the caller has to check it.
            maxSheetId = 0;
            OriginalSheet = null;
            var sheets = workbookPart.Workbook.Descendants<Sheet>();
            foreach (var sheet in sheets)
            {
                string sheetNameElem = sheet.Name;

                if (sheet.SheetId > maxSheetId)
                {
                    maxSheetId = sheet.SheetId;
                }

                // The name comparison is ordinal and case-sensitive. Every non-matching sheet is
                // set to Hidden, whatever its state was before.
                if (sheetNameElem.Equals(sheetName)==false)
                {
                    sheet.State = SheetStateValues.Hidden;
                    continue;
                }
                else
                {
                    OriginalSheet = sheets.Where(s => s.Name == sheetName).FirstOrDefault();
                    if (OriginalSheet == null)
                    {
                        throw new Exception("Archivo defectuoso");
                    }
                }
            }
        }

        // Make sure tables have different ids in the end
        private void FixupTableParts(WorksheetPart worksheetPart, Int32 tableId)
        {
            // tableId is passed by value and is incremented before use, so the caller's variable
            // never changes. For example, a start of 5 with two tables gives ids 6 and 7, and
            // names BOTableId6 and BOTableId7.
            foreach (TableDefinitionPart tableDefinitionPart in worksheetPart.TableDefinitionParts)
            {
                tableId++;
                tableDefinitionPart.Table.Id = (System.UInt32)tableId;
                tableDefinitionPart.Table.DisplayName = "BOTableId" + tableId.ToString();
                tableDefinitionPart.Table.Name = "BOTableId" + tableId.ToString();
                tableDefinitionPart.Table.Save();
            }
        }

        private WorksheetPart GetWorkSheetPart(WorkbookPart workbookPart, string sheetName)
        {
            // The name match is case-sensitive. First() throws InvalidOperationException when no
            // sheet has that name.
            string relationshipId = workbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name.Value.Equals(sheetName)).First().Id;
            return (WorksheetPart)workbookPart.GetPartById(relationshipId);
        }

        private WorksheetPart GetFirstWorkSheetPart(WorkbookPart workbookPart, string sheetName)
        {
            // The sheetName argument is ignored. The part returned belongs to the first Sheet
            // element in workbook order.
            string relationshipId = workbookPart.Workbook.Descendants<Sheet>().First().Id;
            return (WorksheetPart)workbookPart.GetPartById(relationshipId);
        }

        private void CreateSpreadsheetWorkbook(string filepath)
        {
            // Create a spreadsheet document by supplying the filepath.
            // By default, AutoSave = true, Editable = true, and Type = xlsx.
            using (SpreadsheetDocument spreadsheetDocument =
                SpreadsheetDocument.Create(filepath, SpreadsheetDocumentType.Workbook))
            {
                // Add a WorkbookPart to the document.
                WorkbookPart workbookpart = spreadsheetDocument.AddWorkbookPart();
                workbookpart.Workbook = new Workbook();

                // Add a WorksheetPart to the WorkbookPart.
                WorksheetPart worksheetPart = workbookpart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet(new SheetData());

                // Add Sheets to the Workbook.
                Sheets sheets = spreadsheetDocument.WorkbookPart.Workbook.
                    AppendChild<Sheets>(new Sheets());

                // Append a new worksheet and associate it with the workbook.
                Sheet sheet = new Sheet()
                {
                    Id = spreadsheetDocument.WorkbookPart.
            GetIdOfPart(worksheetPart),
                    SheetId = 1,
                    Name = "Hoja1"
                };
                sheets.Append(sheet);

                // The workbook is saved before the using block disposes the document and closes
                // the package on disk.
                workbookpart.Workbook.Save();
            }
        }

        /// <summary>
        /// Finds external-workbook relationships whose target file is not on disk. It writes an
        /// empty workbook named dummy.tmp into TempPath and swaps each of those relationships for
        /// one with the same type and id that points to the relative URI dummy.tmp.
        /// </summary>
        private void RepairExternalLinksWithDummyFile(WorkbookPart wbPart, SpreadsheetDocument OXMLDocument, string docFolderPath, string TempPath)
        {
            var extWbkPrts = wbPart.ExternalWorkbookParts;
            var dummyPath = "dummy.tmp";
            var dummyUri = new Uri(dummyPath, UriKind.Relative);

            var extRelationships = new List<Tuple<ExternalRelationship, ExternalWorkbookPart>>();

            // Find in internal attribute that part of external reference is not a system Drive or source file exists
            // This will in future not be necessary after new implementation for reading workbooks
            foreach (var extWbkPart in extWbkPrts)
            {
                foreach (var extRel in extWbkPart.ExternalRelationships)
                {
                    // Relationship URIs are stored escaped, so they are unescaped before use as
                    // file paths.
                    var extRelVal = Uri.UnescapeDataString(extRel.Uri.OriginalString);
                    if (extRelVal.StartsWith(@"\"))
                    {
                        // A leading backslash is read as a path from the drive root of
                        // docFolderPath. For example, folder C:\docs\book with "\shared\a.xlsx" is
                        // checked as C:\shared\a.xlsx.
                        if (!File.Exists(Path.GetPathRoot(docFolderPath) + extRelVal.Substring(1, extRelVal.Length - 1)))
                        {
                            extRelationships.Add(new Tuple<ExternalRelationship, ExternalWorkbookPart>(extRel, extWbkPart));
                        }
                    }
                    else
                    {
                        // Other values are resolved against docFolderPath. If extRelVal is already
                        // absolute, Path.Combine returns it unchanged.
                        if (!File.Exists(Path.Combine(docFolderPath, extRelVal)))
                        {
                            System.Diagnostics.Debug.WriteLine(extRel.RelationshipType);
                            extRelationships.Add(new Tuple<ExternalRelationship, ExternalWorkbookPart>(extRel, extWbkPart));
                        }
                    }
                }
            }

            // The dummy workbook is only created when at least one link needs repair.
            if (extRelationships.Count > 0)
            {
                // Create an empty workbook to copy target circular references
                CreateSpreadsheetWorkbook(Path.Combine(TempPath, dummyPath));
            }

            // Modify only ids of targeted external relationships
            foreach (var extRelElem in extRelationships)
            {
                // The relationships are replaced after the scan, because removing them while
                // enumerating ExternalRelationships would change the collection during iteration.
                var extRelType = extRelElem.Item1.RelationshipType;
                // The new relationship reuses the id the ExternalBook element refers to, so the
                // link's reference in the external link part still resolves after the old
                // relationship is deleted.
                var extRelRel = extRelElem.Item2.ExternalLink.Descendants<ExternalBook>().First().Id;
                extRelElem.Item2.DeleteExternalRelationship(extRelElem.Item1);
                extRelElem.Item2.AddExternalRelationship(extRelType, dummyUri, extRelRel);
            }
        }

        /// <summary>
        /// Measures, in points, the width unit that Excel column widths are based on. It follows
        /// the workbook's built-in style with BuiltinId 0 to its cell style format and then to its
        /// font, builds that font through GDI on the window's device context, and measures the
        /// glyph '0'.
        /// </summary>
        private double GetWidthMeasuringUnitInPoints(WorkbookPart workbookPart, int hwnd)
        {

            WorkbookStylesPart wbsPart = workbookPart.WorkbookStylesPart;
            CellStyle defaultWorkbookStyle = wbsPart.Stylesheet.CellStyles.Descendants<CellStyle>().Where(cs => cs.BuiltinId != null && cs.BuiltinId == 0).First();
            CellFormat defaultCSCellForamt = wbsPart.Stylesheet.CellStyleFormats.Descendants<CellFormat>().ElementAt((int)defaultWorkbookStyle.FormatId.Value);

            Font defaultWBFont = wbsPart.Stylesheet.Fonts.Descendants<Font>().ElementAt((int)defaultCSCellForamt.FontId.Value);
            int hdc = GetDC((IntPtr)hwnd);
            // https://msdn.microsoft.com/en-us/library/windows/desktop/dd145037(v=vs.85).aspx
            int ppiy = GetDeviceCaps((IntPtr)hdc, 90);
            // GDI weights: 400 is normal and 700 is bold. Bold, italic, underline and strike are
            // taken from whether the element is present, not from its value.
            int fnWeight = defaultWBFont.Bold == null ? 400 : 700;
            // Font size to pixels Size from https://stackoverflow.com/questions/6337213/gdi-c-converting-text-height-to-measured-text-height
            int hFont = CreateFontA(-Convert.ToInt32(defaultWBFont.FontSize.Val * ppiy / 72), 0, 0, 0, fnWeight, defaultWBFont.Italic != null, defaultWBFont.Underline != null, defaultWBFont.Strike != null, 1, 0, 0, 0, 0, defaultWBFont.FontName.Val);
            int hOldFont = SelectObject((IntPtr)hdc, (IntPtr)hFont);
            tABCFloat abc = new tABCFloat();
            float length = 0;
            if (GetCharABCWidthsFloatA((IntPtr)hdc, 48, 48, ref abc) > 0)
            {
                // Value to get '0' Microsoft's character value in decimals
                // Convert value in pixels to Characters, round it to lesswidth unit 8 pixels (8 pixels 1 less width unit)
                // Translate pixels to Big points (bp) that are devided 20 times smaller to Typographical points 1440 
                //      || 1 Typographical point is 1/72 of inch
                length = 8 * Convert.ToInt32(Math.Ceiling(abc.abcfB / 8)) * 1440 / 20f / PixelsPerInchX();
            }
            else {
                // A fixed 9 points is used when the width query fails.
                length = 9f;
            }
            // The original font must be selected back in before the created font can be deleted.
            // SelectObject returns the created font here, which is then freed.
            hFont = SelectObject((IntPtr)hdc, (IntPtr)hOldFont);
            DeleteObject((IntPtr)hFont);
            ReleaseDC((IntPtr)hwnd, (IntPtr)hdc);
            return length;
        }

        public int PixelsPerInchX()
        {
            // This uses the screen device context (window handle 0). Index 88 is the horizontal
            // logical pixels per inch, the horizontal counterpart of the 90 used above.
            int hdc = GetDC((System.IntPtr)0);
            int result = GetDeviceCaps((System.IntPtr)hdc, 88);
            ReleaseDC((System.IntPtr)0, (System.IntPtr)hdc);
            return result;
        }
        /// <summary>
        /// Adds page breaks wherever the span between two existing breaks is wider or taller than a
        /// page. It needs a SheetFormatProperties element and throws without one. New positions
        /// collect in the mergeColBreaks and mergeRowBreaks fields, which this method only appends
        /// to. Every entry they hold, including any from before the call, is then inserted into the
        /// break lists in ascending order.
        /// </summary>
        private void CheckIfBoundariesExceedPageSize(WorksheetPart worksheetPart, List<uint> listColBreaks, List<uint> listRowBreaks, CellCoordinates startPrintAreaBoundary, CellCoordinates realBoundaries, double excelWidthUnitInPoints)
        {
            SheetFormatProperties sheetDefaults = worksheetPart.Worksheet.GetFirstChild<SheetFormatProperties>();
            if (sheetDefaults == null)
            {
                throw new Exception("No default sheet format properties");
            }
            var defaultColWidth = 0D;
            if (sheetDefaults.DefaultColumnWidth != null)
            {
                defaultColWidth = sheetDefaults.DefaultColumnWidth;
            }
            else
            {
                // 8.43 is used as the default column width when the sheet does not define one.
                defaultColWidth = 8.43;
            }

            uint currentColNumber = startPrintAreaBoundary.column;
            foreach (uint colPageBreak in listColBreaks)
            {
                uint maxCol = ColForMaximumLayoutWidthBeforeExceedingPageSizeLimits(worksheetPart.Worksheet, (int)currentColNumber, (int)colPageBreak,defaultColWidth, excelWidthUnitInPoints);
                // For example, with the range starting at column 1 and a break at 20: if the
                // helper returns 8, then 8 is recorded and the search restarts at 9. If it then
                // returns 16, 16 is recorded and the search restarts at 17. A return of 20 or more
                // ends the loop, and the next range starts at 21.
                while (maxCol < colPageBreak)
                {
                    mergeColBreaks.Add(maxCol);
                    maxCol = ColForMaximumLayoutWidthBeforeExceedingPageSizeLimits(worksheetPart.Worksheet, (int)maxCol + 1, (int)colPageBreak,defaultColWidth, excelWidthUnitInPoints);
                }
                currentColNumber = colPageBreak + 1;
            }
            
            // Insertion waits until after the loop, because listColBreaks is being enumerated
            // inside it.
            foreach (var colBreak in mergeColBreaks)
            {
                InsertPageBreak(listColBreaks, colBreak);
            }

            uint currentRowNumber = startPrintAreaBoundary.row;

            foreach (uint rowPageBreak in listRowBreaks)
            {
                // The row pass works like the column pass, but passes the sheet's DefaultRowHeight
                // instead of a width unit.
                uint maxRow = RowForMaximumLayoutHeightBeforeExceedingPageSizeLimits(worksheetPart.Worksheet, (int)currentRowNumber, (int)rowPageBreak,sheetDefaults.DefaultRowHeight);
                while (maxRow < rowPageBreak)
                {
                    mergeRowBreaks.Add(maxRow);
                    maxRow = RowForMaximumLayoutHeightBeforeExceedingPageSizeLimits(worksheetPart.Worksheet, (int)maxRow + 1, (int)rowPageBreak, sheetDefaults.DefaultRowHeight);
                }
                currentRowNumber = rowPageBreak + 1;
            }
           
            foreach (var rowBreak in mergeRowBreaks)
            {
                InsertPageBreak(listRowBreaks, rowBreak);
            }
        }

        /// <summary>
        /// Finds the bottom-right cell of the used area. Rows are scanned from the end; in each row
        /// only the rightmost cell that has a data type, formula or value counts, stretched to the
        /// end of any merged range that holds it. The last row then moves down over thin margin
        /// rows and over merged ranges that reach lower. boundaries is left unchanged when no
        /// content is found or when a coordinate ends up 0.
        /// </summary>
        private void FindLastRowAndColumn(Worksheet ws, ref CellCoordinates boundaries, List<CellRange> cellsMerged)
        {
            var maxColumn = 0u;
            var maxRow = 0u;
            var foundCells = false;
            Stack<Row> rowsVisited = new Stack<Row>();

            foreach (var r in ws.Descendants<Row>().Reverse())
            {
                if (!foundCells)
                {
                    // Rows are pushed until the first content row is reached, and that row is
                    // pushed too. It ends up on top of the stack, with the rows that follow it in
                    // the sheet beneath it.
                    rowsVisited.Push(r);
                }
                foreach (var c in r.Descendants<Cell>().Reverse())
                {
                    if ((c.DataType != null) || ((c.DataType == null) && (c.CellFormula != null))
                        || ((c.DataType == null) && (c.CellValue != null)))
                    {
                        if (!foundCells)
                        {
                            foundCells = true;
                        }
                        var place = CoordinatesUtils.GetCellCoordinates(c.CellReference);
                        CellRange mergedRangeReset = GetRangeContainingCell(place, cellsMerged);
                        if (mergedRangeReset == null)
                        {
                            if (maxColumn >= place.column)
                            {
                                // Each row stops at its rightmost content cell, because cells
                                // further left cannot raise maxColumn.
                                break;
                            }
                            maxColumn = place.column;
                            break;
                        }
                        else
                        {
                            if (maxColumn >= mergedRangeReset.to.column)
                            {
                                break;
                            }
                            maxColumn = mergedRangeReset.to.column;
                            break;
                        }
                    }
                }
            }
            if (foundCells)
            {
                Row actualLastRow = rowsVisited.Pop();
                Row possiblyMargin = null;
                if (rowsVisited.Count > 0)
                {
                    possiblyMargin = rowsVisited.Pop();
                    // Consecutive rows after the content with an explicit height below
                    // minimumRowHeight count as part of the layout. For example, content in row 10
                    // followed by thin rows 11 and 12 makes row 11 the last row here. The check
                    // below then handles row 12.
                    while (possiblyMargin.Height != null && possiblyMargin.Height < minimumRowHeight && rowsVisited.Count > 0)
                    {
                        actualLastRow = possiblyMargin;
                        possiblyMargin = rowsVisited.Pop();
                    }
                    // When the stack runs out on a thin row, an empty row is added after it in the
                    // worksheet and the thin row becomes the last row. This changes the sheet's
                    // XML.
                    if (possiblyMargin.Height != null && possiblyMargin.Height < minimumRowHeight)
                    {
                        Row rw = new Row() { RowIndex = possiblyMargin.RowIndex + 1u };
                        possiblyMargin.InsertAfterSelf<Row>(rw);
                        actualLastRow = possiblyMargin;
                    }
                }
                maxRow = actualLastRow.RowIndex;

                List<CellRange> mergedRangesForRow = GetRangesIntersectingRow(actualLastRow.RowIndex, cellsMerged);
                var notNeededMergedRanges = new List<CellRange>();
                foreach (var cr in mergedRangesForRow)
                {
                    // Merged ranges that start to the right of or below the content area are
                    // ignored. The others can only push maxRow down to their bottom row; they do
                    // not widen maxColumn.
                    if (cr.from.column > maxColumn || cr.from.row > maxRow)
                    {
                        notNeededMergedRanges.Add(cr);
                    }
                }

                foreach (var md in notNeededMergedRanges)
                {
                    mergedRangesForRow.Remove(md);
                }

                foreach (var cr in mergedRangesForRow)
                {
                    if (maxRow < cr.to.row)
                    {
                        maxRow = cr.to.row;
                    }
                }
                if (maxColumn != 0 && maxRow != 0)
                {
                    boundaries = new CellCoordinates(maxRow, maxColumn);
                }
            }
        }

        /// <summary>
        /// Widens boundaries so that they cover the bottom-right cell of each two-cell anchored
        /// drawing. Only the first DrawingsPart is read. If there is none, First() throws and the
        /// outer catch leaves everything unchanged.
        /// </summary>
        private void ExtendBoundariesIfDrawingsOutOfThem(WorksheetPart wsPart, ref CellCoordinates boundaries)
        {
            try
            {
                // It is assumed that there is only ONE drawing per worksheet
                var drawingsPart = wsPart.GetPartsOfType<DrawingsPart>().First();
                var worksheetDrawingInfo = drawingsPart.WorksheetDrawing;

                if (worksheetDrawingInfo != null)
                {
                    var twoCellAnchors = worksheetDrawingInfo.Descendants<TwoCellAnchor>();

                    // Limit points for Rows and Columns must be replaced with the true values in ToMarker, while nor with the From
                    // Maximum values (1048576(Rows) 16384(Columns)) would ruin fit calculations, colspans and browser layout
                    foreach (TwoCellAnchor twoCA in twoCellAnchors)
                    {
                        try
                        {
                            if (twoCA.ToMarker != null)
                            {
                                // An end marker at excelRowLimit or excelColumnLimit is rewritten
                                // in place to the current boundary. These rewrites use the
                                // boundaries as they are before this method extends them.
                                if (uint.Parse(twoCA.ToMarker.RowId.Text) == excelRowLimit)
                                {
                                    twoCA.ToMarker.RowId.Text = boundaries.row.ToString();
                                }
                                if (uint.Parse(twoCA.ToMarker.ColumnId.Text) == excelColumnLimit)
                                {
                                    twoCA.ToMarker.ColumnId.Text = boundaries.column.ToString();
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // The second pass skips markers still at a limit. Rewritten markers now equal
                    // the boundary and cannot enlarge it. A parse failure skips only that anchor.
                    foreach (TwoCellAnchor twoCA in twoCellAnchors)
                    {
                        try
                        {
                            if (twoCA.ToMarker != null && uint.Parse(twoCA.ToMarker.RowId.Text) != excelRowLimit && uint.Parse(twoCA.ToMarker.ColumnId.Text) != excelColumnLimit)
                            {
                                ExtendBottomRightBoundaries(ref boundaries, uint.Parse(twoCA.ToMarker.RowId.Text), uint.Parse(twoCA.ToMarker.ColumnId.Text));
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Takes the larger of each coordinate without changing the existing object. For example,
        /// (10,5) with row 12 and column 3 gives (12,5). A null boundary becomes (row, col).
        /// </summary>
        private void ExtendBottomRightBoundaries(ref CellCoordinates boundaries, uint row, uint col)
        {
            if (boundaries != null)
            {
                if (row > boundaries.row)
                {
                    boundaries = new CellCoordinates(row, boundaries.column);
                }
                if (col > boundaries.column)
                {
                    boundaries = new CellCoordinates(boundaries.row, col);
                }
            }
            else
            {
                boundaries = new CellCoordinates(row, col);
            }
        }

        //Find the closest margin break to newPageBreak margin in the spreadsheet
        //The place of the new margin is ordered ascending, so find the first location for the new margin and 
        //insert the new boundary at this time
        private void InsertPageBreak(List<UInt32> breakList, UInt32 newPageBreak)
        {
            int i = 0;
            foreach (uint b in breakList)
            {
                if (b >= newPageBreak)
                {
                    break;
                }
                i++;
            }
            // The list must be ascending. An equal value goes in front of the existing one, so
            // duplicates are kept. For example, [5,10,15] with 10 gives [5,10,10,15].
            breakList.Insert(i, newPageBreak);
        }

        /// <summary>
        /// Makes boundary the last entry of an ascending list by dropping every break at or after
        /// it. For example, [5,10,15,20] with 12 gives [5,10,12]. With no break at or after it,
        /// boundary is simply appended, and an empty list becomes [boundary].
        /// </summary>
        private void InsertBottomRightBoundaryAsBreak(List<UInt32> breakList, UInt32 boundary)
        {
            var index = breakList.Count;
            //Where should be the new bottom right boundary, position of first >= boundary
            foreach (uint b in breakList)
            {
                if (b >= boundary)
                {
                    index = breakList.IndexOf(b);
                    break;
                }
            }
            // boundary out of the range, remove breaks out of the break range to make the range smaller
            breakList.RemoveRange(index, breakList.Count - index);
            // Add the new boundary to break range (already ordered)
            breakList.Add(boundary);
        }

        /// <summary>
        /// Drops every break below boundary from an ascending list. For example, [3,7,12] with
        /// boundary 8 leaves [12]. When no break is below boundary, the index stays -1 and nothing
        /// is removed.
        /// </summary>
        private void RemoveBreaksOutOfTopLeftBoundary(List<UInt32> breakList, UInt32 boundary)
        {
            int lastBreakLowerThanBoundary = -1;
            //Where should be the new first boundary, position of last break < boundary
            foreach (uint b in breakList)
            {
                if (b >= boundary)
                {
                    break;
                }
                lastBreakLowerThanBoundary = breakList.IndexOf(b);
            }

            //Boundary out of the range, remove breaks out of the break range to make the range smaller
            breakList.RemoveRange(0, lastBreakLowerThanBoundary + 1);
        }

        /// <summary>
        /// Stores every comment whose cell lies inside the inclusive rectangle from fromRow/fromCol
        /// to toRow/toCol. Returns true if at least one was in range, even if StoreComment then
        /// skipped it. A sheet with no comments part returns false.
        /// </summary>
        private bool FetchComments(WorksheetPart WorksheetPart, IEnumerable<Row> hiddenRows,
            IEnumerable<Column> hiddenCols, uint fromRow, uint toRow, uint fromCol, uint toCol, string shName)
        {
            var someComments = false;
            if (WorksheetPart.WorksheetCommentsPart != null)
            {
                var commentPart = WorksheetPart.WorksheetCommentsPart.Comments;
                var Authors = WorksheetPart.WorksheetCommentsPart.Comments.Authors;
                foreach (Comment comment in commentPart.CommentList)
                {
                    CellCoordinates c = CoordinatesUtils.GetCellCoordinates(comment.Reference);
                    if (fromRow <= c.row && c.row <= toRow && fromCol <= c.column && c.column <= toCol) {
                        StoreComment(comment, Authors, hiddenRows, hiddenCols, fromRow, toRow, fromCol, toCol, shName);
                        someComments = true;
                    }
                }
            }
            return someComments;
        }

        /// <summary>
        /// AuthorId is used as a zero-based position among the Authors children. Only
        /// InvalidOperationException is caught below, so other failures reach the caller.
        /// </summary>
        private void StoreComment(Comment Comment, Authors Authors, IEnumerable<Row> hiddenRows,
            IEnumerable<Column> hiddenCols, uint fromRow, uint toRow, uint fromCol, uint toCol, string shName)
        {
            var authorElement = Authors.ElementAt((int)Comment.AuthorId.Value);
            //Skip comments that only reflect revision logs starting with a date
            if (Regex.IsMatch(authorElement.InnerText, @"^\d{1,2}/\d{1,2}/\d{4} - .*$") == false)
            {
                var commentTextUnsplitted = Comment.CommentText.InnerText;
                var authorTitle = @"^" + Regex.Escape(authorElement.InnerText) + @": (?<comment>.*)$";

                //Drop the continueing mentioning of the author of the comment if it is unjustified in more than one line mention and the author label for Reviews
                var authorComment = Regex.Match(commentTextUnsplitted, authorTitle, RegexOptions.IgnoreCase);
                if (authorComment.Success)
                {
                    commentTextUnsplitted = authorComment.Groups["comment"].Value;
                }

                try
                {
                    CommentHelper commInfo = new CommentHelper();
                    commInfo.address = Comment.Reference;
                    // The relative address is worked out from the top-left of the range, fromRow
                    // and fromCol, together with the hidden rows and columns.
                    commInfo.relativeAddress = GetRelativeCellReference(Comment.Reference, fromRow, fromCol, hiddenRows, hiddenCols);
                    commInfo.comment = commentTextUnsplitted;
                    commInfo.author = authorElement.InnerText;
                    CommentHelper exists;
                    // Comments are keyed by cell reference. When one already exists for a
                    // reference, the first one stored is kept.
                    if (WorkbookLayoutInfo.SheetsLayoutInfo[shName].SheetComments.TryGetValue(Comment.Reference, out exists) == false)
                    {
                        WorkbookLayoutInfo.SheetsLayoutInfo[shName].SheetComments.Add(Comment.Reference, commInfo);
                    }

                }
                catch (InvalidOperationException io)
                {
                    AddinRibbon.Utils.QuickLogger.LogError(string.Format("Error on comment: {0}, with message: {1}", Comment.Reference, io.Message));
                }

            }
        }

        /*
         *  Detect formula arrays and return the cell ranges they cover
         */
        private List<CellRange> DetectFormulaArrays(Worksheet ws)
        {
            // Returns null rather than an empty list when the sheet has no array formulas, so
            // callers must check for null.
            List<CellRange> listCRFormulaArrays = null;

            string patternCellReference = @"^[a-z]{1,3}";

            var formulaArrays = ws.Descendants<CellFormula>().Where(f => (string)f.FormulaType == "array");
            if (formulaArrays.Any())
            {
                listCRFormulaArrays = new List<CellRange>();
                foreach (var fa in formulaArrays)
                {
                    string[] cellsFormulaArray = fa.Reference.Value.Split(':');
                    // Only range references with a colon are recorded. Single-cell array
                    // references are skipped.
                    if (cellsFormulaArray.Length == 2)
                    {
                        CellCoordinates start = null;
                        CellCoordinates end = null;
                        for (int i = 0; i < cellsFormulaArray.Length; i++)
                        {

                            Match m = Regex.Match(cellsFormulaArray[i], patternCellReference, RegexOptions.IgnoreCase);
                            if (m.Success)
                            {
                                uint colNum = CoordinatesUtils.GetColNumberFromLetter(m.Value);
                                // The leading one to three letters give the column and the rest is
                                // parsed as the row. For example, "B2:D5" gives start B,2 and end
                                // D,5. A part that does not start with letters leaves its
                                // coordinate null, and the range is still added.
                                uint rowNum = UInt32.Parse(cellsFormulaArray[i].Substring(m.Value.Length));
                                if (i == 0)
                                {
                                    start = new CellCoordinates(rowNum, colNum);
                                }
                                else
                                {
                                    end = new CellCoordinates(rowNum, colNum);
                                }
                            }

                        }
                        listCRFormulaArrays.Add(new CellRange(start, end));
                    }
                }

            }
            return listCRFormulaArrays;
        }
        private void StoreSpecialCellForProperty(string sh, string address, double left, double width, double top, double height)
        {
            // Region takes (left, top, width, height), which is a different order from this
            // method's parameters. Each call replaces the sheet's one special-cell record.
            WorkbookLayoutInfo.SheetsLayoutInfo[sh].special.coord = new Region(left, top, width, height);
            WorkbookLayoutInfo.SheetsLayoutInfo[sh].special.backgroundColor = "#" + SpecialCellColor;
            WorkbookLayoutInfo.SheetsLayoutInfo[sh].special.address = address;
        }
    }
}
