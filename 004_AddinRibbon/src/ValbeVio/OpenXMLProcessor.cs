/*
 * Reports the font colours used in one worksheet of an open Excel workbook by saving a copy to a
 * temporary file and reading that copy with the Open XML SDK. ProcessCellsColor finds the sheet by
 * name and walks every cell that has a value. For shared-string cells with rich-text runs, it
 * calls MapColor once per run that carries an RGB colour. Otherwise it falls back to
 * TryGetSimpleCellColor, which follows the cell's style to its font colour. ParseRGB turns the hex
 * colour text into an integer before conversion, and the finally block deletes the copy whether
 * processing returns, stops early or throws.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Office.Interop.Excel;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ValbeVio
{
    class OpenXMLProcessor
    {
        /// <summary>
        /// MapColor may be called several times for one cell and repeatedly with the same colour,
        /// so callers must tolerate duplicates; an unknown sheet name throws.
        /// </summary>
        public static void ProcessCellsColor(Microsoft.Office.Interop.Excel.Workbook Workbook, string WorksheetName, Action<int> MapColor)
        {
            // A GUID file name keeps copies from clashing, and reading a saved copy lets the SDK
            // open the content while Excel keeps the original workbook open.
            string tempfile = System.IO.Path.Combine(AddinRibbon.Ribbon.GetAddinTempFolder(), Guid.NewGuid().ToString());
            Workbook.SaveCopyAs(tempfile);

            // This check sits before the try, so a copy that was never written is not passed to
            // File.Delete.
            if (!File.Exists(tempfile))
            {
                throw new Exception("Could not save a temporary copy of the current Excel file. Unfortunately, this add-in only works with .xlsx files.");
            }

            try
            {
                // The package is opened read-only, and because the using block ends inside the
                // try, its handle is released before finally deletes the file.
                using (var Document = SpreadsheetDocument.Open(tempfile, false))
                {
                    var workbookPart = Document.WorkbookPart;

                    // The sheet is matched by its display name with an exact, case-sensitive
                    // comparison.
                    var sheet = workbookPart.Workbook.Descendants<DocumentFormat.OpenXml.Spreadsheet.Sheet>().FirstOrDefault(s => s.Name == WorksheetName);
                    if (sheet is null)
                    {
                        throw new Exception("Sheet not found");
                    }

                    // sheet.Id is the relationship id that links the workbook part to this
                    // worksheet's part.
                    var worksheetPart = workbookPart.GetPartById(sheet.Id) as WorksheetPart;
                    var sharedStringPart = workbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();

                    if (sharedStringPart is null)
                    {
                        AddinRibbon.Utils.QuickLogger.LogWarning("This workbook has no Shared Strings; the add-in can only work with Excel files where the strings are stored separately (Shared Strings)");
                        // Returning here still runs the finally block, so the temporary copy is
                        // removed and no colour is reported.
                        return;
                    }

                    DocumentFormat.OpenXml.Spreadsheet.SheetData OpenXmlSheetData = worksheetPart.Worksheet.Elements<SheetData>().FirstOrDefault();

                    if (OpenXmlSheetData == null)
                    {
                        throw new Exception("Could not read the current Excel file");
                    }

                    // Iterate through every cell in the file
                    foreach (DocumentFormat.OpenXml.Spreadsheet.Row r in OpenXmlSheetData.Elements<DocumentFormat.OpenXml.Spreadsheet.Row>())
                    {
                        foreach (DocumentFormat.OpenXml.Spreadsheet.Cell c in r.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>())
                        {
                            // Cells without a CellValue element, such as styled but empty cells,
                            // are skipped entirely, so their style colour is never reported.
                            foreach (CellValue v in c.Elements<CellValue>())
                            {
                                int BGR24 = 0;
                                // Set once any run reports a colour, so the cell-level font colour
                                // is not reported as well.
                                bool CellHasRichTextAndReturned = false;
                                // Check if there is a rich string (multiple colors in the same cell)
                                if ((c.DataType is not null) && (c.DataType.Value == DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString))
                                {
                                    // For shared-string cells the stored value is an index into
                                    // the shared string table.
                                    if (int.TryParse(v.InnerText, out int CellValueIndex))
                                    {
                                        // The positional filter yields at most one item and scans
                                        // the table for every cell; an index past the end yields
                                        // nothing, and the cell falls back to its style colour.
                                        var SharedStringItems = sharedStringPart.SharedStringTable.Elements<SharedStringItem>().Where((o, i) => i == CellValueIndex);
                                        foreach (var sharedStringItem in SharedStringItems)
                                        {
                                            // The shared string consists of splitting a single string into its components with different colors
                                            // Example: One Cell with the text "ABCDEFG" where "A is red, BC is blue and DEFG is green, can be broken into three strings
                                            // Each one having an associated color
                                            var Strings = sharedStringItem.Elements<DocumentFormat.OpenXml.Spreadsheet.Run>();
                                            // Plain shared strings hold their text without Run
                                            // elements, so they skip this loop and also use the
                                            // style colour.
                                            if (Strings.Count() > 0)
                                            {
                                                foreach (var run in Strings)
                                                {
                                                    // Iterate through the color elements and get their RGB values
                                                    if (run.RunProperties is DocumentFormat.OpenXml.Spreadsheet.RunProperties Props)
                                                    {
                                                        // Only the first Color child is read; colours
                                                        // without an Rgb attribute, such as theme or indexed
                                                        // colours, are ignored.
                                                        var ColorElement = Props.ChildElements.OfType<DocumentFormat.OpenXml.Spreadsheet.Color>().FirstOrDefault();
                                                        if (ColorElement is not null)
                                                        {
                                                            var ColorHex = ColorElement.Rgb;
                                                            if (ColorHex is not null && ColorHex.HasValue)
                                                            {
                                                                CellHasRichTextAndReturned = true;
                                                                // Each coloured run is reported separately, so the
                                                                // "ABCDEFG" example produces three calls.
                                                                MapColor.Invoke(SharedExcel.ExcelUtils.ToBGR24(ParseRGB(ColorHex.Value)));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // This also covers rich strings none of whose runs carries an RGB
                                // colour.
                                if (!CellHasRichTextAndReturned)
                                {
                                    if (TryGetSimpleCellColor(workbookPart, c, out BGR24))
                                    {
                                        MapColor.Invoke(BGR24);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            finally
            {
                File.Delete(tempfile);
            }
        }

        /// <summary>
        /// Trims leading characters by length and parses the rest as hex; int.Parse throws
        /// FormatException for non-hex text.
        /// </summary>
        static int ParseRGB(string RGBString)
        {
            string ToParse = RGBString;

            if (ToParse.Length == 10)
            {
                ToParse = ToParse.Substring(3);
            }
            else if (ToParse.Length == 9)
            {
                ToParse = ToParse.Substring(3);
            }
            else if(ToParse.Length == 8)
            {
                // Eight characters are ARGB, so the alpha byte goes: "FFFF0000" becomes "FF0000",
                // which parses to 16711680; lengths other than 8, 9 or 10 are parsed unchanged.
                ToParse = ToParse.Substring(2);
            }

            return int.Parse(ToParse, NumberStyles.HexNumber, NumberFormatInfo.CurrentInfo);
        }

        /// <summary>
        /// Follows the chain Cell.StyleIndex, CellFormats entry, FontId, Fonts entry, Color.Rgb,
        /// and returns false with BGR24 left at 0 when any link is missing.
        /// </summary>
        private static bool TryGetSimpleCellColor(WorkbookPart Workbook, DocumentFormat.OpenXml.Spreadsheet.Cell Cell, out int BGR24)
        {
            BGR24 = 0;
            Stylesheet stylesheet = Workbook.WorkbookStylesPart.Stylesheet;

            // A cell without a StyleIndex returns false here instead of being read through the
            // default format at position 0.
            if (stylesheet is null || Cell.StyleIndex == null || !Cell.StyleIndex.HasValue || stylesheet.CellFormats == null || stylesheet.CellFormats.Count < Cell.StyleIndex.Value)
            {
                return false;
            }
            // StyleIndex is a zero-based position in the stylesheet's list of cell formats.
            var cellStyle = stylesheet.CellFormats.ElementAt((int)Cell.StyleIndex.Value) as DocumentFormat.OpenXml.Spreadsheet.CellFormat;
            if (stylesheet.Fonts.Count < cellStyle.FontId)
            {
                return false;
            }

            var cellFont = stylesheet.Fonts.ElementAt((int)cellStyle.FontId.Value) as DocumentFormat.OpenXml.Spreadsheet.Font;

            if (cellFont is null || cellFont.Color == null || cellFont.Color.Rgb == null || !cellFont.Color.Rgb.HasValue)
            {
                return false;
            }

            // This uses the same ParseRGB and ToBGR24 conversion as the rich-text path, so both
            // paths hand MapColor values of one form.
            BGR24 = SharedExcel.ExcelUtils.ToBGR24(ParseRGB(cellFont.Color.Rgb.Value));
            return true;
        }
    }
}
