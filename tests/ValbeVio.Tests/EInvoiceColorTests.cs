using System.Collections.Generic;

using AddinRibbon.EInvoice;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;
using Excel = Microsoft.Office.Interop.Excel;

// The engine stand-in is reached through one process-wide kernel32 shim: the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ValbeVio.Tests
{
    /// <summary>
    /// The e-invoice pane marks a field done once its colour shows in the sheet (ColorMatcher): in
    /// a header or footer "&amp;K" code or in a cell's font colour.
    /// </summary>
    public class EInvoiceColorTests
    {
        private static EInvoiceItem Item(string name, System.Drawing.Color color)
        {
            return new EInvoiceItem(name, "", color, default(EInvoiceItemType), "", "");
        }

        [Fact]
        public void ColorMatcher_CompletesTheFieldsWhoseColoursTheSheetShows()
        {
            using (ExcelHost host = new ExcelHost())
            {
                Excel.Workbook workbook = host.Open(part =>
                {
                    ExcelHost.AddStyles(part);
                    Stylesheet styles = part.WorkbookStylesPart.Stylesheet;
                    styles.Fonts.Append(new DocumentFormat.OpenXml.Spreadsheet.Font(new FontSize { Val = 11 }, new DocumentFormat.OpenXml.Spreadsheet.Color { Rgb = "FF0000FF" }, new FontName { Val = "Calibri" }));
                    styles.CellFormats.Append(new CellFormat { FontId = 1, FillId = 0, BorderId = 0, ApplyFont = true });
                    styles.Fonts.Count = 2;
                    styles.CellFormats.Count = 2;
                    part.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable();
                    WorksheetPart sheet = ExcelHost.AddSheet(part, "Invoice", new[] { new object[] { 42 } },
                        new HeaderFooter(new OddHeader("&L&K00FF00Paid&K000000")));
                    sheet.Worksheet.GetFirstChild<SheetData>().GetFirstChild<Row>().GetFirstChild<Cell>().StyleIndex = 1;
                });
                EInvoiceItem green = Item("Payment", System.Drawing.Color.FromArgb(0, 255, 0));
                EInvoiceItem blue = Item("Total", System.Drawing.Color.FromArgb(0, 0, 255));
                EInvoiceItem red = Item("Buyer", System.Drawing.Color.FromArgb(255, 0, 0));

                host.AddIn.ColorMatcher(workbook, workbook.ActiveSheet, new Dictionary<int, EInvoiceItem>
                {
                    [green.BGR24] = green, [blue.BGR24] = blue, [red.BGR24] = red,
                });

                Assert.True(green.Completed);
                Assert.True(blue.Completed);
                Assert.False(red.Completed);
            }
        }

        [Fact]
        public void ColorMatcher_ReadsAHeaderColourCodeAsRedGreenBlue()
        {
            using (ExcelHost host = new ExcelHost())
            {
                Excel.Workbook workbook = host.Open(part => ExcelHost.AddSheet(part, "Invoice", new[] { new object[] { 42 } },
                    new HeaderFooter(new OddHeader("&L&KFF0000Total&K000000"))));
                EInvoiceItem red = Item("Total", System.Drawing.Color.FromArgb(255, 0, 0));
                EInvoiceItem blue = Item("Buyer", System.Drawing.Color.FromArgb(0, 0, 255));

                host.AddIn.ColorMatcher(workbook, workbook.ActiveSheet, new Dictionary<int, EInvoiceItem> { [red.BGR24] = red, [blue.BGR24] = blue });

                Assert.True(red.Completed);
                Assert.False(blue.Completed);
            }
        }

        [Fact]
        public void ColorMatcher_CompletesTheFieldOfTheLastColourInAMixedTextBox()
        {
            using (ExcelHost host = new ExcelHost())
            {
                Excel.Workbook workbook = host.Open(part =>
                {
                    WorksheetPart sheet = ExcelHost.AddSheet(part, "Invoice", new[] { new object[] { "Total" } });
                    DrawingsPart drawing = sheet.AddNewPart<DrawingsPart>();
                    drawing.WorksheetDrawing = new Xdr.WorksheetDrawing(new Xdr.TwoCellAnchor(new Xdr.Shape(
                        new Xdr.NonVisualShapeProperties(new Xdr.NonVisualDrawingProperties { Id = 2, Name = "Box" }, new Xdr.NonVisualShapeDrawingProperties()),
                        new Xdr.ShapeProperties(),
                        new Xdr.TextBody(new A.BodyProperties(), new A.Paragraph(
                            new A.Run(new A.RunProperties(new A.SolidFill(new A.RgbColorModelHex { Val = "000000" })), new A.Text("Due: ")),
                            new A.Run(new A.RunProperties(new A.SolidFill(new A.RgbColorModelHex { Val = "0000FF" })), new A.Text("42")))))));
                });
                EInvoiceItem blue = Item("Total", System.Drawing.Color.FromArgb(0, 0, 255));

                host.AddIn.ColorMatcher(workbook, workbook.ActiveSheet, new Dictionary<int, EInvoiceItem> { [blue.BGR24] = blue });

                Assert.True(blue.Completed);
            }
        }
    }
}
