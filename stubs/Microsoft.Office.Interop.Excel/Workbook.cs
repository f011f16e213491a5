// Stand-in for Excel's Workbook and Sheets objects (Microsoft.Office.Interop.Excel): a workbook
// read from the .xlsx it was opened from; Save/SaveAs/SaveCopyAs write a valid .xlsx (the opened
// file with the cell values, formulas and sheet settings changed here), ExportAsFixedFormat a
// minimal PDF (Pdf.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	public class Workbook : WorkbookEvents_Event
	{
		private static int Untitled = 1;
		private readonly Application Application;
		private readonly List<Window> WindowList = new List<Window>();
		internal readonly List<Worksheet> SheetList = new List<Worksheet>();
		internal List<Worksheet> SelectedSheets = new List<Worksheet>();
		internal byte[] Source;
		private bool isAddin;

		internal Workbook(Application application, string path)
		{
			Application = application;
			WindowList.Add(new Window(this));
			if (path == null)
			{
				Name = "Book" + Untitled++;
				FullName = Name;
				SheetList.Add(new Worksheet(this, "Sheet1"));
			}
			else
			{
				FullName = path;
				Name = System.IO.Path.GetFileName(path);
				Source = File.ReadAllBytes(path);
				XlsxPackage.Read(this, path);
				Saved = true;
			}
			ActiveSheetItem = SheetList.FirstOrDefault(s => s.Visible == XlSheetVisibility.xlSheetVisible) ?? SheetList.First();
			SelectedSheets.Add(ActiveSheetItem);
		}

		public event WorkbookEvents_SheetSelectionChangeEventHandler SheetSelectionChange;

		public string Name { get; private set; }
		public string FullName { get; private set; }
		public bool Saved { get; set; }
		public string Title { get; set; } = "";
		public string Author { get; set; } = "";
		public string Keywords { get; set; } = "";
		public string Subject { get; set; } = "";
		public bool HasVBProject { get; internal set; }
		public XlFileFormat FileFormat => FileFormats.FromExtension(System.IO.Path.GetExtension(FullName));
		public Windows Windows => new Windows(IsAddin ? new List<Window>() : WindowList);
		public Sheets Worksheets => new Sheets(SheetList);
		public Sheets Sheets => Worksheets;
		internal Worksheet ActiveSheetItem;
		public dynamic ActiveSheet => ActiveSheetItem;

		/// <summary>An add-in workbook has no window; it stops being the active workbook.</summary>
		public bool IsAddin
		{
			get => isAddin;
			set
			{
				isAddin = value;
				if (value && Application.ActiveWorkbook == this)
				{
					Application.Activate(Application.Workbooks.Items.LastOrDefault(w => !w.IsAddin));
				}
			}
		}

		public void Activate() => Application.Activate(this);

		public void Save()
		{
			if (!System.IO.Path.IsPathRooted(FullName))
			{
				throw new COMException("The workbook has no file yet: use SaveAs.");
			}
			SaveCopyAs(FullName);
			Saved = true;
		}

		public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
			object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
			object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
		{
			string path = System.IO.Path.GetFullPath(Filename.ToString());
			SaveCopyAs(path);
			FullName = path;
			Name = System.IO.Path.GetFileName(path);
			Source = File.ReadAllBytes(path);
			Saved = true;
		}

		/// <summary>Writes the workbook as it is now to a new .xlsx file; the workbook stays bound to its own file.</summary>
		public void SaveCopyAs(object Filename)
		{
			XlsxPackage.Write(this, Filename.ToString());
		}

		public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
		{
			if (SaveChanges is bool save && save)
			{
				Save();
			}
			Application.Workbooks.Remove(this);
		}

		public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null,
			object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null)
		{
			Pdf.Write(Filename.ToString(), SheetList.Where(s => s.Visible == XlSheetVisibility.xlSheetVisible).Select(s => s.UsedRange));
		}

		internal void OnSelectionChange(Worksheet sheet, Range target)
		{
			Events.Raise(SheetSelectionChange, sheet, target);
		}
	}

	/// <summary>The sheets of a workbook (or the grouped ones), by 1-based index or by name.</summary>
	public class Sheets : IEnumerable
	{
		private readonly List<Worksheet> Items;

		internal Sheets(List<Worksheet> items)
		{
			Items = items;
		}

		public int Count => Items.Count;

		public dynamic this[object Index]
		{
			get
			{
				if (Index is int i) return Items[i - 1];
				return Items.FirstOrDefault(s => string.Equals(s.Name, Index.ToString(), StringComparison.OrdinalIgnoreCase))
					?? throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
			}
		}

		public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
	}

	internal static class FileFormats
	{
		public static XlFileFormat FromExtension(string extension)
		{
			switch ((extension ?? "").ToLowerInvariant())
			{
				case ".xlsm": return XlFileFormat.xlOpenXMLWorkbookMacroEnabled;
				case ".xltx": return XlFileFormat.xlOpenXMLTemplate;
				case ".xltm": return XlFileFormat.xlOpenXMLTemplateMacroEnabled;
				case ".xlam": return XlFileFormat.xlOpenXMLAddIn;
				case ".xlsb": return XlFileFormat.xlExcel12;
				case ".xls": return XlFileFormat.xlExcel8;
				case ".csv": return XlFileFormat.xlCSV;
				default: return XlFileFormat.xlOpenXMLWorkbook;
			}
		}
	}
}
