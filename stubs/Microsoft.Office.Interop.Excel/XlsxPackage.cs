// Stand-in for Excel's file reading and writing: fills a Workbook from an .xlsx with
// DocumentFormat.OpenXml (sheets, cell values, formulas and font colours, page setup, text boxes,
// document properties) and writes it back: the opened file with the changed cells, sheet names,
// visibility and centring applied, or a new package for a workbook that has no file yet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using A = DocumentFormat.OpenXml.Drawing;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
	internal static class XlsxPackage
	{
		public static void Read(Workbook workbook, string path)
		{
			using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, false))
			{
				WorkbookPart workbookPart = document.WorkbookPart;
				workbook.HasVBProject = workbookPart.VbaProjectPart != null;
				workbook.Title = document.PackageProperties.Title ?? "";
				workbook.Author = document.PackageProperties.Creator ?? "";
				workbook.Keywords = document.PackageProperties.Keywords ?? "";
				workbook.Subject = document.PackageProperties.Subject ?? "";

				List<string> sharedStrings = workbookPart.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(i => i.InnerText).ToList() ?? new List<string>();
				Stylesheet styles = workbookPart.WorkbookStylesPart?.Stylesheet;

				foreach (Sheet sheetElement in workbookPart.Workbook.Sheets.Elements<Sheet>())
				{
					Worksheet sheet = new Worksheet(workbook, sheetElement.Name);
					if (sheetElement.State != null && sheetElement.State.Value != SheetStateValues.Visible)
					{
						sheet.Visible = sheetElement.State.Value == SheetStateValues.Hidden ? XlSheetVisibility.xlSheetHidden : XlSheetVisibility.xlSheetVeryHidden;
					}
					workbook.SheetList.Add(sheet);
					if (!(workbookPart.GetPartById(sheetElement.Id) is WorksheetPart part)) continue;

					foreach (Cell cell in part.Worksheet.Descendants<Cell>().Where(c => c.CellReference != null))
					{
						(int row, int column) = Parse(cell.CellReference);
						CellData data = sheet.Cell(row, column, true);
						if (cell.CellFormula != null && !string.IsNullOrEmpty(cell.CellFormula.Text)) data.Formula = cell.CellFormula.Text;
						data.Value = ReadValue(cell, sharedStrings);
						data.FontColor = ReadFontColor(cell, styles);
					}

					HeaderFooter headerFooter = part.Worksheet.GetFirstChild<HeaderFooter>();
					if (headerFooter != null)
					{
						(sheet.PageSetup.LeftHeader, sheet.PageSetup.CenterHeader, sheet.PageSetup.RightHeader) = Sections(headerFooter.OddHeader?.Text);
						(sheet.PageSetup.LeftFooter, sheet.PageSetup.CenterFooter, sheet.PageSetup.RightFooter) = Sections(headerFooter.OddFooter?.Text);
					}
					PrintOptions printOptions = part.Worksheet.GetFirstChild<PrintOptions>();
					sheet.PageSetup.CenterHorizontally = printOptions?.HorizontalCentered?.Value ?? false;
					sheet.PageSetup.CenterVertically = printOptions?.VerticalCentered?.Value ?? false;

					foreach (Xdr.Shape shapeElement in part.DrawingsPart?.WorksheetDrawing.Descendants<Xdr.Shape>() ?? Enumerable.Empty<Xdr.Shape>())
					{
						if (shapeElement.TextBody == null) continue;
						Shape shape = new Shape { Name = shapeElement.NonVisualShapeProperties?.NonVisualDrawingProperties?.Name };
						foreach (A.Run run in shapeElement.TextBody.Descendants<A.Run>())
						{
							string hex = run.RunProperties?.GetFirstChild<A.SolidFill>()?.RgbColorModelHex?.Val;
							shape.TextFrame.AddRun(run.Text?.Text ?? "", hex == null ? 0 : Bgr(hex));
						}
						sheet.Shapes.Items.Add(shape);
					}
				}

				uint activeTab = workbookPart.Workbook.BookViews?.GetFirstChild<WorkbookView>()?.ActiveTab?.Value ?? 0;
				if (activeTab < workbook.SheetList.Count) workbook.ActiveSheetItem = workbook.SheetList[(int)activeTab];
			}
		}

		public static void Write(Workbook workbook, string path)
		{
			path = Path.GetFullPath(path);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			if (workbook.Source != null)
			{
				File.WriteAllBytes(path, workbook.Source);
			}
			else
			{
				using (SpreadsheetDocument created = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
				{
					created.AddWorkbookPart().Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook(new DocumentFormat.OpenXml.Spreadsheet.Sheets());
				}
			}

			using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, true))
			{
				WorkbookPart workbookPart = document.WorkbookPart;
				DocumentFormat.OpenXml.Spreadsheet.Sheets sheets = workbookPart.Workbook.Sheets ?? workbookPart.Workbook.AppendChild(new DocumentFormat.OpenXml.Spreadsheet.Sheets());
				List<Sheet> sheetElements = sheets.Elements<Sheet>().ToList();
				for (int i = 0; i < workbook.SheetList.Count; i++)
				{
					Worksheet sheet = workbook.SheetList[i];
					Sheet sheetElement;
					WorksheetPart part;
					if (i < sheetElements.Count)
					{
						sheetElement = sheetElements[i];
						part = (WorksheetPart)workbookPart.GetPartById(sheetElement.Id);
					}
					else
					{
						part = workbookPart.AddNewPart<WorksheetPart>();
						part.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(new SheetData());
						uint id = sheetElements.Select(s => s.SheetId.Value).DefaultIfEmpty(0u).Max() + (uint)(i - sheetElements.Count + 1);
						sheetElement = sheets.AppendChild(new Sheet { Id = workbookPart.GetIdOfPart(part), SheetId = id });
					}
					sheetElement.Name = sheet.Name;
					sheetElement.State = sheet.Visible == XlSheetVisibility.xlSheetVisible ? null
						: sheet.Visible == XlSheetVisibility.xlSheetHidden ? SheetStateValues.Hidden : SheetStateValues.VeryHidden;

					SheetData sheetData = part.Worksheet.GetFirstChild<SheetData>();
					foreach (var entry in sheet.CellMap.Where(e => e.Value.Changed))
					{
						WriteCell(sheetData, entry.Key.Row, entry.Key.Column, entry.Value);
					}
					WriteCentring(part.Worksheet, sheet.PageSetup);
					part.Worksheet.Save();
				}
				document.PackageProperties.Title = workbook.Title;
				document.PackageProperties.Creator = workbook.Author;
				document.PackageProperties.Keywords = workbook.Keywords;
				document.PackageProperties.Subject = workbook.Subject;
				workbookPart.Workbook.Save();
			}
		}

		private static object ReadValue(Cell cell, List<string> sharedStrings)
		{
			string raw = cell.CellValue?.Text;
			if (cell.DataType?.Value == CellValues.InlineString) return cell.InlineString?.InnerText;
			if (raw == null) return null;
			if (cell.DataType == null || cell.DataType.Value == CellValues.Number)
			{
				return double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? (object)number : raw;
			}
			if (cell.DataType.Value == CellValues.SharedString) return sharedStrings[int.Parse(raw, CultureInfo.InvariantCulture)];
			if (cell.DataType.Value == CellValues.Boolean) return raw == "1";
			return raw;
		}

		private static double ReadFontColor(Cell cell, Stylesheet styles)
		{
			if (styles?.CellFormats == null || cell.StyleIndex == null) return 0;
			CellFormat format = styles.CellFormats.Elements<CellFormat>().ElementAtOrDefault((int)cell.StyleIndex.Value);
			if (format?.FontId == null || styles.Fonts == null) return 0;
			string rgb = styles.Fonts.Elements<DocumentFormat.OpenXml.Spreadsheet.Font>().ElementAtOrDefault((int)format.FontId.Value)?.Color?.Rgb?.Value;
			return rgb == null ? 0 : Bgr(rgb);
		}

		/// <summary>"FFRRGGBB" or "RRGGBB" as Excel's BGR number.</summary>
		private static double Bgr(string hex)
		{
			int rgb = int.Parse(hex.Substring(hex.Length - 6), NumberStyles.HexNumber);
			return (rgb & 0xFF) << 16 | (rgb & 0xFF00) | (rgb >> 16 & 0xFF);
		}

		/// <summary>"&amp;Lleft&amp;Ccentre&amp;Rright" as its three sections.</summary>
		private static (string, string, string) Sections(string text)
		{
			string[] parts = { "", "", "" };
			int current = 1;
			foreach (Match piece in Regex.Matches(text ?? "", @"&[LCR]|(?:(?!&[LCR]).)+", RegexOptions.Singleline))
			{
				switch (piece.Value)
				{
					case "&L": current = 0; break;
					case "&C": current = 1; break;
					case "&R": current = 2; break;
					default: parts[current] += piece.Value; break;
				}
			}
			return (parts[0], parts[1], parts[2]);
		}

		private static void WriteCell(SheetData sheetData, int rowIndex, int columnIndex, CellData data)
		{
			Row row = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex?.Value == (uint)rowIndex);
			if (row == null)
			{
				row = new Row { RowIndex = (uint)rowIndex };
				Row after = sheetData.Elements<Row>().LastOrDefault(r => r.RowIndex?.Value < (uint)rowIndex);
				if (after == null) sheetData.PrependChild(row); else after.InsertAfterSelf(row);
			}
			string reference = Range.Reference(rowIndex, columnIndex);
			Cell cell = row.Elements<Cell>().FirstOrDefault(c => c.CellReference?.Value == reference);
			if (cell == null)
			{
				cell = new Cell { CellReference = reference };
				Cell after = row.Elements<Cell>().LastOrDefault(c => Parse(c.CellReference).Item2 < columnIndex);
				if (after == null) row.PrependChild(cell); else after.InsertAfterSelf(cell);
			}
			cell.RemoveAllChildren();
			cell.DataType = null;
			if (data.Formula != null)
			{
				cell.CellFormula = new CellFormula(data.Formula);
			}
			else if (data.Value is string text)
			{
				cell.DataType = CellValues.InlineString;
				cell.InlineString = new InlineString(new Text(text));
			}
			else if (data.Value is bool flag)
			{
				cell.DataType = CellValues.Boolean;
				cell.CellValue = new CellValue(flag ? "1" : "0");
			}
			else if (data.Value != null)
			{
				cell.CellValue = new CellValue(Convert.ToDouble(data.Value).ToString("R", CultureInfo.InvariantCulture));
			}
		}

		private static void WriteCentring(DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, PageSetup setup)
		{
			PrintOptions options = worksheet.GetFirstChild<PrintOptions>();
			if (options == null)
			{
				if (!setup.CenterHorizontally && !setup.CenterVertically) return;
				options = new PrintOptions();
				OpenXmlElement next = worksheet.ChildElements.FirstOrDefault(e => e is PageMargins || e is DocumentFormat.OpenXml.Spreadsheet.PageSetup || e is HeaderFooter
					|| e is RowBreaks || e is ColumnBreaks || e is Drawing || e is LegacyDrawing || e is TableParts || e is WorksheetExtensionList);
				if (next == null) worksheet.AppendChild(options); else next.InsertBeforeSelf(options);
			}
			options.HorizontalCentered = setup.CenterHorizontally;
			options.VerticalCentered = setup.CenterVertically;
		}

		internal static (int, int) Parse(string reference)
		{
			Match match = Regex.Match(reference, @"^([A-Za-z]+)(\d+)$");
			int column = match.Groups[1].Value.ToUpperInvariant().Aggregate(0, (n, c) => n * 26 + (c - 'A' + 1));
			return (int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture), column);
		}
	}
}
