using AddinRibbon.Interfaces;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ValbeVio.Tests
{
    public class ExportAreaTests
    {
        [Fact]
        public void ExportArea_IsDefinedAddedShownAndCleared()
        {
            using (ExcelHost host = new ExcelHost())
            {
                object[][] rows = { new object[] { 1, 2, 3, 4, 5 }, new object[] { 1, 2, 3, 4, 5 }, new object[] { 1, 2, 3, 4, 5 }, new object[] { 1, 2, 3, 4, 5 }, new object[] { 1, 2, 3, 4, 5 } };
                Excel.Workbook workbook = host.Open(part =>
                {
                    ExcelHost.AddSheet(part, "Data", rows);
                    ExcelHost.AddSheet(part, "Other", rows);
                });
                Excel.Worksheet data = workbook.Worksheets["Data"];
                IExcelAddIn excel = host.AddIn;
                Assert.True(excel.IsExportAreaEmpty());
                ExcelHost.Control exportAreaMode = new ExcelHost.Control("Ribbon_SelectExportAreaButton");
                // The menu's "export area" item can only be picked once there is an area.
                Assert.False(host.Ribbon.GetButtonEnabled(exportAreaMode));

                host.Ribbon.OnExportAreaAction(new ExcelHost.Control("Ribbon_SelectExportAreaControl"));
                data.get_Range("B2:C3").Select();
                Assert.False(excel.IsExportAreaEmpty());
                Assert.Equal(SheetBookMenu.SelectedExportArea, excel.GetSelectedSheetBookMenu());
                Assert.True(host.Ribbon.GetButtonEnabled(exportAreaMode));
                Assert.True(excel.ExportAreaBelongsToCurrentSheet());

                // Only the selection made after the button counts.
                data.get_Range("A1:E5").Select();
                host.Ribbon.OnExportAreaAction(new ExcelHost.Control("Ribbon_AddExportAreaButtonClick"));
                data.get_Range("E4:E5").Select();

                ((Excel.Worksheet)workbook.Worksheets["Other"]).Activate();
                Assert.False(excel.ExportAreaBelongsToCurrentSheet());

                host.Ribbon.OnExportAreaAction(new ExcelHost.Control("Ribbon_ShowExportAreaButtonClick"));
                Assert.Same(data, host.Application.ActiveSheet);
                Assert.Equal("B2:C3,E4:E5", ((Excel.Range)host.Application.Selection).Address);
                Assert.Equal(6, ((Excel.Range)host.Application.Selection).Count);

                host.Ribbon.OnExportAreaAction(new ExcelHost.Control("Ribbon_ClearExportAreaButtonClick"));
                Assert.True(excel.IsExportAreaEmpty());
                Assert.Equal(SheetBookMenu.CurrentSheet, excel.GetSelectedSheetBookMenu());
                Assert.Equal(1, ((Excel.Range)host.Application.Selection).Count);
            }
        }
    }
}
