using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using AddinRibbon.BrewerSettings;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Excel = Microsoft.Office.Interop.Excel;

namespace ValbeVio.Tests
{
    /// <summary>
    /// Plays Excel and the VSTO runtime for the add-in: an Excel stand-in with a workbook that the
    /// test wrote, the installed converter's files, the add-in created through its constructor, initialized (which needs a display:
    /// see DorsaNia.Tests' Display) and started, and its ribbon loaded.
    /// </summary>
    internal sealed class ExcelHost : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "ValbeVio.Tests", Guid.NewGuid().ToString());
        public readonly Excel.Application Application = new Excel.Application();
        public readonly ThisAddIn AddIn;
        public readonly AddinRibbon.Ribbon Ribbon;

        public ExcelHost()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("APPDATA", Path.Combine(Path.GetTempPath(), "ValbeVio.Tests", "AppData"));
            // The installed converter's files that the ribbon looks for before it loads its resources.
            string bin = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "Fabrikam\\BPOW", "Bin");
            Directory.CreateDirectory(bin);
            File.WriteAllBytes(Path.Combine(bin, "Pdf.ico"), new byte[0]);
            File.WriteAllBytes(Path.Combine(bin, "BPOWBrewer.exe"), new byte[0]);
            AddIn = (ThisAddIn)Activator.CreateInstance(typeof(ThisAddIn), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { new Microsoft.Office.Tools.Excel.ApplicationFactory(), new Services(Application) }, null);
            DorsaNia.Tests.Display.Ensure();
            ((IEntryPoint)AddIn).Initialize();
            AddIn.BrewerSettings = new SettingsReaderQuick();
            ((IEntryPoint)AddIn).FinishInitialization();
            Ribbon = new AddinRibbon.Ribbon(CultureInfo.InvariantCulture, AddIn);
            Ribbon.RibbonLoad(new RibbonUI());
            AddIn.Ribbon = Ribbon;
        }

        /// <summary>Writes the workbook with OpenXml and opens it in Excel.</summary>
        public Excel.Workbook Open(Action<WorkbookPart> build, string name = "Book.xlsx")
        {
            string path = Path.Combine(Folder, name);
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart part = document.AddWorkbookPart();
                part.Workbook = new Workbook(new Sheets());
                build(part);
                part.Workbook.Save();
            }
            return Application.Workbooks.Open(path);
        }

        /// <summary>A sheet with the given rows of cells (strings, numbers, or "=formula").</summary>
        public static WorksheetPart AddSheet(WorkbookPart part, string name, object[][] rows, params OpenXmlElement[] after)
        {
            WorksheetPart sheetPart = part.AddNewPart<WorksheetPart>();
            SheetData data = new SheetData();
            for (int r = 0; r < rows.Length; r++)
            {
                Row row = new Row { RowIndex = (uint)(r + 1) };
                for (int c = 0; c < rows[r].Length; c++)
                {
                    if (rows[r][c] == null) continue;
                    Cell cell = new Cell { CellReference = ((char)('A' + c)).ToString() + (r + 1) };
                    if (rows[r][c] is string text && text.StartsWith("="))
                    {
                        cell.CellFormula = new CellFormula(text.Substring(1));
                        cell.CellValue = new CellValue("0");
                    }
                    else if (rows[r][c] is string word)
                    {
                        cell.DataType = CellValues.InlineString;
                        cell.InlineString = new InlineString(new Text(word));
                    }
                    else
                    {
                        cell.CellValue = new CellValue(Convert.ToDouble(rows[r][c]).ToString(CultureInfo.InvariantCulture));
                    }
                    row.Append(cell);
                }
                data.Append(row);
            }
            sheetPart.Worksheet = new Worksheet(data);
            foreach (OpenXmlElement element in after) sheetPart.Worksheet.Append(element);
            Sheets sheets = part.Workbook.Sheets;
            sheets.Append(new Sheet { Id = part.GetIdOfPart(sheetPart), SheetId = (uint)sheets.ChildElements.Count + 1, Name = name });
            return sheetPart;
        }

        /// <summary>The styles Excel writes into every workbook (the Normal style's font is measured).</summary>
        public static void AddStyles(WorkbookPart part)
        {
            part.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(
                new Fonts(new Font(new FontSize { Val = 11 }, new FontName { Val = "Calibri" })),
                new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 })),
                new Borders(new Border(new LeftBorder(), new RightBorder(), new TopBorder(), new BottomBorder(), new DiagonalBorder())),
                new CellStyleFormats(new CellFormat { NumberFormatId = 0, FontId = 0, FillId = 0, BorderId = 0 }),
                new CellFormats(new CellFormat { NumberFormatId = 0, FontId = 0, FillId = 0, BorderId = 0, FormatId = 0 }),
                new CellStyles(new CellStyle { Name = "Normal", FormatId = 0, BuiltinId = 0 }));
        }

        /// <summary>Excel is not shut down: the add-in would save its settings into the user's profile.</summary>
        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        public sealed class Control : IRibbonControl
        {
            public Control(string id) { Id = id; }
            public string Id { get; }
            public object Context => null;
            public string Tag => "";
        }

        private sealed class Services : IServiceProvider
        {
            private readonly Excel.Application Application;
            public Services(Excel.Application application) { Application = application; }
            public object GetService(Type serviceType) => serviceType == typeof(Excel.Application) ? Application : null;
        }

        private sealed class RibbonUI : IRibbonUI
        {
            public void Invalidate() { }
            public void InvalidateControl(string ControlID) { }
            public void ActivateTabMso(string ControlID) { }
            public void ActivateTabQ(string ControlID, string Namespace) { }
        }
    }
}
