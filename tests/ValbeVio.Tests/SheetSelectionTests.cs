using System;
using System.Collections.Generic;
using System.Linq;
using AddinRibbon.Interfaces;
using Sheet = DocumentFormat.OpenXml.Spreadsheet.Sheet;
using SheetStateValues = DocumentFormat.OpenXml.Spreadsheet.SheetStateValues;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ValbeVio.Tests
{
    public class SheetSelectionTests
    {
        private static Excel.Workbook ThreeSheets(ExcelHost host)
        {
            return host.Open(part =>
            {
                ExcelHost.AddSheet(part, "Invoice", new[] { new object[] { "Item" } });
                ExcelHost.AddSheet(part, "Hidden", new[] { new object[] { "Secret" } });
                part.Workbook.Sheets.Elements<Sheet>().Last().State = SheetStateValues.Hidden;
                ExcelHost.AddSheet(part, "Notes", new[] { new object[] { "Note" } });
            });
        }

        [Fact]
        public void SheetBookMenu_ChoosesTheSheetsToExport()
        {
            using (ExcelHost host = new ExcelHost())
            {
                Excel.Workbook workbook = ThreeSheets(host);
                IExcelAddIn excel = host.AddIn;

                Assert.Equal(new[] { Tuple.Create("Invoice", true) }, excel.GetSheetsList(excel.GetSelectedSheetBookMenu()));

                host.Ribbon.OnSheetBookMenuClick(new ExcelHost.Control("Ribbon_SelectWholeWorkbook"));
                Assert.Equal(SheetBookMenu.WholeWorkbook, excel.GetSelectedSheetBookMenu());
                Assert.Equal(new[] { Tuple.Create("Invoice", true), Tuple.Create("Notes", false) }, excel.GetSheetsList(excel.GetSelectedSheetBookMenu()));

                ((Excel.Worksheet)workbook.Worksheets["Notes"]).Select(false);
                host.Ribbon.OnSheetBookMenuClick(new ExcelHost.Control("Ribbon_SelectMultipleSheetsButton"));
                Assert.Equal(new[] { Tuple.Create("Invoice", true), Tuple.Create("Notes", false) }, excel.GetSheetsList(excel.GetSelectedSheetBookMenu()));

                ((Excel.Worksheet)workbook.Worksheets["Notes"]).Activate();
                Assert.Equal(new[] { Tuple.Create("Notes", true) }, excel.GetSheetsList(excel.GetSelectedSheetBookMenu()));
            }
        }

        [Fact]
        public void LayoutOptions_AreKeptPerWindowAndDetectionNeedsTheLayout()
        {
            using (ExcelHost host = new ExcelHost())
            {
                host.AddIn.BrewerSettings.GetType().GetProperty("AddinAdjustPageToSheetLayout").SetValue(host.AddIn.BrewerSettings, false);
                host.AddIn.BrewerSettings.GetType().GetProperty("AddinDetectFormulas").SetValue(host.AddIn.BrewerSettings, false);
                Excel.Workbook first = ThreeSheets(host);
                IExcelAddIn excel = host.AddIn;
                Assert.False(excel.GetDetectFormulas());
                Excel.Workbook second = host.Open(part => ExcelHost.AddSheet(part, "Other", new[] { new object[] { 1 } }), "Second.xlsx");
                Assert.False(excel.GetAdjustPageToSheetLayout());

                first.Activate();
                host.Ribbon.DetectFormulasPress(new ExcelHost.Control("Ribbon_DetectFormulasButtonClick"), true);
                Assert.True(excel.GetDetectFormulas());
                Assert.True(excel.GetAdjustPageToSheetLayout());

                second.Activate();
                Assert.False(excel.GetDetectFormulas());
                Assert.False(excel.GetAdjustPageToSheetLayout());

                first.Activate();
                host.Ribbon.AdjustPageToSheetLayoutPress(new ExcelHost.Control("Ribbon_AdjustToSheetLayoutButtonClick"), false);
                Assert.False(excel.GetDetectFormulas());
            }
        }
    }
}
