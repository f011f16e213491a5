using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using SharedExcel;
using SharedExcel.OOXML;
using Xunit;

namespace ValbeVio.Tests
{
    /// <summary>
    /// The merged ranges that ExcelLayoutTool keeps for each page, read from an .xlsx the test
    /// writes. (ExcelLayoutTool's own run asks the user about page breaks in a WPF dialog, which
    /// Mono cannot load.)
    /// </summary>
    public class LayoutInspectorTests
    {
        [Fact]
        public void MergedCells_AreReadAndFoundByTheirCells()
        {
            using (ExcelHost host = new ExcelHost())
            {
                host.Open(part => ExcelHost.AddSheet(part, "Data", new[] { new object[] { "Title", null, null }, new object[] { 1, 2, 3 } },
                    new MergeCells(new MergeCell { Reference = "A1:C1" }, new MergeCell { Reference = "B3:B6" })), "Merged.xlsx");

                using (SpreadsheetDocument document = SpreadsheetDocument.Open(System.IO.Path.Combine(host.Folder, "Merged.xlsx"), false))
                {
                    WorksheetPart sheet = (WorksheetPart)document.WorkbookPart.GetPartById(document.WorkbookPart.Workbook.Sheets.GetFirstChild<Sheet>().Id);
                    List<CellRange> merged = ExcelLayoutInspector.DetectMergeCells(sheet.Worksheet);

                    Assert.Equal(2, merged.Count);
                    Assert.Equal("A1:C1", merged[0].ToCellReference());
                    CellRange found = ExcelLayoutTool.GetRangeContainingCell(CoordinatesUtils.GetCellCoordinates("B5"), merged);
                    Assert.Equal("B3:B6", found.ToCellReference());
                    Assert.Null(ExcelLayoutTool.GetRangeContainingCell(CoordinatesUtils.GetCellCoordinates("C2"), merged));
                }
            }
        }
    }
}
