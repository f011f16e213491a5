/*
 * Adjusts an OpenXML worksheet so that a special marker cell exists and is visible, and builds the
 * shared strings and styles that such cells use. HideColumnsInBetween walks the Column entries
 * that overlap a range and splits, hides or adds entries so that every column strictly between two
 * indices is hidden. UnHideColumnCellIfHidden carves one column out of its entry and shows it at
 * width 10. CreateSpecialCell finds or creates the row and cell, then calls SplitCellIfMerged and
 * UnHideColumnCellIfHidden on them. The shared-string and style helpers return the indices that
 * cells store to refer to a string or a style.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SharedExcel
{
    public partial class ExcelLayoutTool
    {

        #region Hidden columns between

        // explore hidden columns in_between
        private void HideColumnsInBetween(Worksheet ws, uint from, uint to)
        {
            // Only columns strictly between from and to are hidden, so equal or adjacent indices
            // leave nothing to do; for example, from=3 and to=4 returns at once.
            if ((from == to) || ((from + 1) == to)) return;

            // Picks entries that contain from (unless they end at it), entries lying wholly inside
            // the range, and entries that contain to. The query is deferred, so the Any and Last
            // calls at the end run it again against the changed worksheet.
            var columns = ws.Descendants<Column>().Where(c => (c.Min <= from && from < c.Max)
                                                   || (from < c.Min && c.Max < to)
                                                   || (c.Min < to && to <= c.Max));
            // index is the first column in the range that no entry has covered yet; it starts just
            // after from.
            uint index = from + 1;
            foreach (var x in columns)
            {
                // Columns from index up to x.Min-1 have no Column entry, so a hidden entry must be
                // made for them.
                if (index < x.Min.Value)
                {
                    // The entry starts past to, so the gap runs to the end of the range and the
                    // method can stop after filling it.
                    if (to < x.Min.Value && (index <= to))
                    {
                        if (index != to)
                        {
                            // For example, index=5, to=8 and x.Min=10 give a new hidden entry 5..7
                            // with width 0.
                            Column newColumn1 = new Column() { Min = index, Max = to - 1, Width = 0, CustomWidth = true, Hidden = true };
                            x.InsertBeforeSelf(newColumn1);
                        }

                        return;
                    }
                  
                    // The gap ends inside the range, so it is filled up to the column before this
                    // entry.
                    Column newColumn = new Column() { Min = index, Max = x.Min.Value - 1, Width = 0, CustomWidth = true, Hidden = true };
                    x.InsertBeforeSelf(newColumn);
                    index = x.Min.Value;
                }

                // index moves past this entry before the code decides how to hide it.
                index = x.Max.Value + 1;
                // Entries that are already hidden are left unchanged.
                if (x.Hidden == null ||  (x.Hidden != null && !x.Hidden))
                {
                    if ((x.Min.Value <= to && to <= x.Max.Value))
                    {

                        // The entry spans the whole range, so it is split in three. For example,
                        // an entry 2..9 with from=3 and to=7 becomes 2..3, a hidden 4..6, and
                        // 7..9. Shallow clones keep the entry's attributes.
                        if (x.Min.Value <= from && from <= x.Max.Value)
                        {
                            //we have to split this cell
                            var newClone1 = x.CloneNode(false) as Column;
                            var newClone2 = x.CloneNode(false) as Column;

                            //set the  hidden cell
                            x.Max = from;

                            newClone1.Min = from + 1;
                            newClone1.Max = to - 1;
                            newClone1.Hidden = true;

                            newClone2.Min = to;

                            // newClone2 is inserted first, so the final order is x, newClone1,
                            // newClone2.
                            x.InsertAfterSelf(newClone2);
                            x.InsertAfterSelf(newClone1);
                            return;
                        }
                        else
                        {
                            // The entry starts inside the range and contains to. For example, with
                            // to=7 an entry 5..9 becomes a hidden 5..6 followed by a visible clone
                            // 7..9.
                            var newClone1 = x.CloneNode(false) as Column;
                            x.Max = to - 1;
                            x.Hidden = true;

                            newClone1.Min = to;

                            x.InsertAfterSelf(newClone1);
                            return;
                        }
                    }
                    else
                    {
                        // The entry contains from but ends before to, so x keeps the columns up to
                        // from and its remainder becomes a hidden clone. The loop then goes on to
                        // later entries.
                        if (x.Min.Value <= from && from <= x.Max.Value)
                        {
                            var newClone1 = x.CloneNode(false) as Column;
                            x.Max = from;
                            newClone1.Min = from + 1;
                            newClone1.Hidden = true;
                            x.InsertAfterSelf(newClone1);
                        }
                        else
                        {
                            // The entry lies wholly inside the range, so the whole entry is
                            // hidden.
                            x.Hidden = true;
                            index = x.Max.Value + 1;
                        }

                    }
                }
            }

            // Columns from index to to-1 lie past every matched entry and still have no
            // definition.
            if (index < to)
            {
                Column newColumn = new Column() { Min = index, Max = to - 1, Width = 0, CustomWidth = true, Hidden = true };

                // The new entry goes after the last matched entry to keep entries in column order.
                // Otherwise it goes into the sheet's Columns element.
                if (columns.Any()) columns.Last().InsertAfterSelf(newColumn);
                else
                {
                    // When the sheet has no Columns element, GetFirstChild returns null and Append
                    // throws. The catch then creates the element after SheetFormatProperties,
                    // where the schema places it.
                    try
                    {
                        ws.GetFirstChild<Columns>().Append(newColumn);
                    }
                    catch
                    {
                        SheetFormatProperties sheetFormatProperties = ws.GetFirstChild<SheetFormatProperties>();
                        Columns cs = new Columns();
                        cs.Append(newColumn);
                        sheetFormatProperties.InsertAfterSelf(cs);
                    }
                }
            }
        }

        /// <summary>
        /// Uses only the first entry that covers colIndex. When no entry covers it, nothing
        /// changes.
        /// </summary>
        private void UnHideColumnCellIfHidden(Worksheet ws, uint colIndex)
        {
            var columns = ws.Descendants<Column>().Where(c => c.Min <= colIndex && colIndex <= c.Max );

            if (columns.Any())
            {
                Column columnEntry = columns.First();

                // colIndex lies past the entry's start. The entry is cut to Min..colIndex-1, a
                // fresh visible entry is made for colIndex alone, and any tail goes to a clone.
                // For example, 2..6 with colIndex=4 becomes 2..3, 4..4 and 5..6.
                if (columnEntry.Min.Value < colIndex && colIndex <= columnEntry.Max.Value)
                {
                    Column newColumn = new Column() { Min = colIndex, Max = colIndex, Width = 10, CustomWidth = true, Hidden = false };
                    if (colIndex < columnEntry.Max.Value)
                    {
                        var rest = columnEntry.CloneNode(false) as Column;
                        rest.Min = colIndex + 1;
                        columnEntry.InsertAfterSelf(rest);
                    }
                    columnEntry.Max = colIndex -1;
                    columnEntry.InsertAfterSelf(newColumn);
                }
                else
                {
                    // colIndex is the entry's first column. The entry shrinks to that column, a
                    // clone keeps the rest with its old settings, and the entry itself is then
                    // shown.
                    if (colIndex < columnEntry.Max.Value)
                    {
                        var rest = columnEntry.CloneNode(false) as Column;
                        rest.Min = colIndex + 1;
                        columnEntry.Max = colIndex;
                        columnEntry.InsertAfterSelf(rest);
                    }
                    //unhide
                    columnEntry.Hidden = false;
                    columnEntry.Width = 10;
                }
            }

        }
        #endregion

        #region Manage Sharedstrings

        // inserts text in shared string table
        private UInt32Value InsertTextInSharedStringTable(WorkbookPart workbookPart, string text)
        {

            SharedStringTablePart shareStringPart;

            // Reuses the workbook's first shared string part, or adds one when there is none.
            if (workbookPart.GetPartsOfType<SharedStringTablePart>().Count() > 0)
            {
                shareStringPart = workbookPart.GetPartsOfType<SharedStringTablePart>().First();
            }
            else
            {
                shareStringPart = workbookPart.AddNewPart<SharedStringTablePart>();
            }

            // Insert the text into the SharedStringTablePart.
            SharedStringTable shTable = shareStringPart.SharedStringTable;


            // A newly added part has no table root yet, so one is created and attached.
            if (shTable == null)
            {
                shTable = new SharedStringTable();
                shareStringPart.SharedStringTable = shTable;
            }

            return InsertSharedStringItem(text, shTable);
        }

        // creates new string item if needed and return index
        private UInt32Value InsertSharedStringItem(string text, SharedStringTable shTable)
        {

            // i counts items in document order, and that order is the index cells use to refer to
            // a string.
            UInt32Value i = 0;
            foreach (SharedStringItem item in shTable.Elements<SharedStringItem>())
            {
                // A duplicate text returns the existing index. Items are compared by their
                // combined inner text.
                if (item.InnerText == text)
                {
                    return i;
                }
                i++;
            }

            // When no item matches, the new item goes at the end. i then equals the number of
            // earlier items, which is the new item's index.
            shTable.AppendChild(new SharedStringItem(new DocumentFormat.OpenXml.Spreadsheet.Text(text)));
            shTable.Save();
            
            return i;
        }
        #endregion


        #region Special Cell

        private Cell CreateSpecialCell(
            WorksheetPart CurrentWorksheetPart,
            uint SpecialCellRowIndex,
            uint SpecialCellColumnIndex,
            List<CellRange> mergedCells)
        {

            Row row = null;
            try
            {
                // First throws when no row has this index, and the catch uses that to create the
                // row.
                row = CurrentWorksheetPart.Worksheet.Descendants<Row>().SkipWhile(r => r.RowIndex != SpecialCellRowIndex).First();

            }
            catch {
                row = new Row() { RowIndex = SpecialCellRowIndex };
                // The new row goes before the first row with a higher index, which keeps rows in
                // order. When there is no such row, it is appended to SheetData.
                var rows = CurrentWorksheetPart.Worksheet.Descendants<Row>().SkipWhile(r => r.RowIndex < SpecialCellRowIndex);
                if (rows.Any()) rows.First().InsertBeforeSelf(row);
                else
                    CurrentWorksheetPart.Worksheet.GetFirstChild<SheetData>().Append(row);
            }
            row.Hidden = false;

            Cell cell = null;
            string SpecialCellCellReference = CoordinatesUtils.GetCellReference(SpecialCellRowIndex, SpecialCellColumnIndex);

            try
            {
                // Finds the cell by its reference in the same way. InsertCell places a new cell
                // when none exists.
                cell = row.Descendants<Cell>().SkipWhile(c => c.CellReference != SpecialCellCellReference).First();
            }
            catch
            {
                cell = new Cell() { CellReference = SpecialCellCellReference };
                InsertCell(row, cell);
            }

            // The merge split and the column unhide run even when the cell already existed.
            SplitCellIfMerged(CurrentWorksheetPart.Worksheet, SpecialCellRowIndex, SpecialCellColumnIndex, mergedCells);

            UnHideColumnCellIfHidden(CurrentWorksheetPart.Worksheet, SpecialCellColumnIndex);

            return cell;
        }

        /// <summary>
        /// Builds a solid fill in the special colour plus a small bold font, and stores the
        /// resulting style index on the cell.
        /// </summary>
        private void FillCellColor(WorkbookPart wbPart, Cell cell)
        {
            Fill f = new Fill();
            PatternFill pf = new PatternFill();
            pf.PatternType = PatternValues.Solid;
            ForegroundColor fc = new ForegroundColor();
            // Prefixes "FF" as the alpha byte of an ARGB value.
            fc.Rgb = "FF" + SpecialCellColor;

            BackgroundColor bc = new BackgroundColor();
            bc.Indexed = 64;

            pf.Append(fc);
            pf.Append(bc);
            f.Append(pf);



            Font font = new Font();
            font.Append(new FontSize() { Val = 5 });
            font.Append(new Color() { Rgb = SpecialCellColor }); ;

            font.Append(new FontName() { Val = AlvavexCommon.Constants.IPALEXGOTHIC });
            font.Append(new FontFamilyNumbering() { Val = 2 });


            font.Append(new DocumentFormat.OpenXml.Spreadsheet.FontScheme() { Val = FontSchemeValues.Minor });
            font.Append(new Bold() { });

            Alignment alignment = new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Top };
            cell.StyleIndex = InsertStyleInStyleSheet(wbPart, font, f, alignment);
        }

        private string GetSpecialCellReference(Sheet Sheet)
        {
            // Returns null when there is no layout info or no entry for this sheet's name.
            if (WorkbookLayoutInfo.SheetsLayoutInfo != null && WorkbookLayoutInfo.SheetsLayoutInfo.TryGetValue(Sheet.Name, out SheetLayoutInfo sheetLayoutInfo))
            {
                return sheetLayoutInfo.special.address;
            }

            return null;

        }

        private CellCoordinates GetSpecialCellCoordinates(Sheet Sheet)
        {
            string reference = GetSpecialCellReference(Sheet);
            if (string.IsNullOrEmpty(reference))
            {
                // A missing or empty reference stops the operation instead of returning
                // coordinates.
                throw new Exception("SpecialCell is not defined for selected sheet");
            }

            return CoordinatesUtils.GetCellCoordinates(reference);
        }
        #endregion

        /// <summary>
        /// Builds the same font as the special cell but with no fill. Column headers align to the
        /// bottom and all other header types to the top.
        /// </summary>
        private UInt32Value InsertHeaderStyleInStyleSheet(WorkbookPart workbookPart, HeaderType HeaderType)
        {
            Font font = new Font();

            font.Append(new FontSize() { Val = 5 });
            font.Append(new Color() { Rgb = SpecialCellColor }); ;

            font.Append(new FontName() { Val = AlvavexCommon.Constants.IPALEXGOTHIC });
            font.Append(new FontFamilyNumbering() { Val = 2 });


            font.Append(new DocumentFormat.OpenXml.Spreadsheet.FontScheme() { Val = FontSchemeValues.Minor });
            font.Append(new Bold() { });

            Alignment alignment = new Alignment() { Horizontal = HorizontalAlignmentValues.Left };
            alignment.Vertical = HeaderType==HeaderType.ColumnHeader ? VerticalAlignmentValues.Bottom : VerticalAlignmentValues.Top;
            return InsertStyleInStyleSheet(workbookPart, font, null, alignment);

        }
    }
}
