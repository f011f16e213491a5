// Stand-in for Excel's Application object (Microsoft.Office.Interop.Excel): no Excel here. The host
// example or a test plays Excel: it creates an Application, opens workbooks in it and selects
// ranges; the add-in reads and changes that in-memory state. Event handlers are called the way
// Excel calls COM event sinks: an exception thrown by a handler does not reach the caller.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
	public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);
	public delegate void DocEvents_SelectionChangeEventHandler(Range Target);
	public delegate void WorkbookEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);

	public interface WorkbookEvents_Event
	{
		event WorkbookEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
	}

	public class Application
	{
		private static int NextHwnd = 0x10010;
		private readonly int OwnHwnd = NextHwnd++;

		public Application()
		{
			Workbooks = new Workbooks(this);
		}

		public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;

		public Workbooks Workbooks { get; }
		public Workbook ActiveWorkbook { get; internal set; }
		public Window ActiveWindow => ActiveWorkbook?.Windows.Count > 0 ? ActiveWorkbook.Windows[1] : null;
		public dynamic ActiveSheet => ActiveWorkbook?.ActiveSheet;
		public Sheets Sheets => ActiveWorkbook?.Sheets;
		public dynamic Selection => ActiveWindow?.Selection;
		/// <summary>Set by a host that shows a file in Protected View; null otherwise.</summary>
		public ProtectedViewWindow ActiveProtectedViewWindow { get; set; }
		/// <summary>Each workbook window is a top-level window (as in Excel 2013 and later).</summary>
		public int Hwnd => ActiveWindow?.Hwnd ?? OwnHwnd;
		public bool DisplayAlerts { get; set; } = true;
		public bool ScreenUpdating { get; set; } = true;
		public bool Interactive { get; set; } = true;
		/// <summary>The printer Excel prints to; the host sets the machine's default printer.</summary>
		public string ActivePrinter { get; set; } = "";
		public string Version { get; set; } = "16.0";
		public XlWindowState WindowState { get; set; } = XlWindowState.xlMaximized;
		public LanguageSettings LanguageSettings { get; } = new LanguageSettings();
		public AddIns AddIns { get; } = new AddIns();
		public COMAddIns COMAddIns { get; } = new COMAddIns();

		/// <summary>The ranges joined into one range of several areas (all on one sheet).</summary>
		public Range Union(Range Arg1, Range Arg2, params object[] Args)
		{
			List<Range> ranges = new List<Range> { Arg1, Arg2 };
			ranges.AddRange(Args.OfType<Range>());
			return new Range(Arg1.Sheet, ranges.SelectMany(r => r.Areas));
		}

		/// <summary>No one can answer the Save As dialog here: it is cancelled, which Excel reports as False.</summary>
		public dynamic GetSaveAsFilename(object InitialFilename = null, object FileFilter = null, object FilterIndex = null, object Title = null, object ButtonText = null)
		{
			return false;
		}

		internal void Activate(Workbook workbook)
		{
			ActiveWorkbook = workbook;
		}

		internal void OnWorkbookOpen(Workbook workbook)
		{
			Events.Raise(WorkbookOpen, workbook);
		}
	}

	/// <summary>Calls event handlers as Excel calls its COM event sinks.</summary>
	internal static class Events
	{
		public static void Raise(Delegate handlers, params object[] args)
		{
			if (handlers == null) return;
			foreach (Delegate handler in handlers.GetInvocationList())
			{
				try
				{
					handler.DynamicInvoke(args);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine("Excel event handler failed: " + (ex.InnerException ?? ex).Message);
				}
			}
		}
	}

	public class Workbooks : IEnumerable
	{
		private readonly Application Application;
		internal readonly List<Workbook> Items = new List<Workbook>();

		internal Workbooks(Application application)
		{
			Application = application;
		}

		public int Count => Items.Count;

		/// <summary>By 1-based index or by workbook name.</summary>
		public Workbook this[object Index]
		{
			get
			{
				if (Index is int i) return Items[i - 1];
				return Items.FirstOrDefault(w => string.Equals(w.Name, Index.ToString(), StringComparison.OrdinalIgnoreCase))
					?? throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
			}
		}

		/// <summary>A new workbook with one empty sheet, made the active one.</summary>
		public Workbook Add(object Template = null)
		{
			Workbook workbook = new Workbook(Application, null);
			Register(workbook);
			return workbook;
		}

		/// <summary>Opens an .xlsx/.xlsm file and makes it the active workbook.</summary>
		public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
			object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
			object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
		{
			string path = System.IO.Path.GetFullPath(Filename);
			Workbook open = Items.FirstOrDefault(w => w.FullName == path);
			if (open != null)
			{
				open.Activate();
				return open;
			}
			if (!System.IO.File.Exists(path))
			{
				throw new COMException($"'{Filename}' could not be found.", unchecked((int)0x800A03EC));
			}
			Workbook workbook = new Workbook(Application, path);
			Register(workbook);
			Application.OnWorkbookOpen(workbook);
			return workbook;
		}

		private void Register(Workbook workbook)
		{
			Items.Add(workbook);
			Application.Activate(workbook);
		}

		internal void Remove(Workbook workbook)
		{
			Items.Remove(workbook);
			if (Application.ActiveWorkbook == workbook)
			{
				Application.Activate(Items.LastOrDefault(w => !w.IsAddin));
			}
		}

		public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
	}

	public class Window
	{
		private static int NextHwnd = 0x20010;

		internal Window(Workbook workbook)
		{
			Workbook = workbook;
		}

		internal readonly Workbook Workbook;
		public int Hwnd { get; } = NextHwnd++;
		public XlWindowState WindowState { get; set; } = XlWindowState.xlMaximized;
		public dynamic ActiveSheet => Workbook.ActiveSheet;
		/// <summary>The selected range (or null before anything is selected).</summary>
		public Range Selection { get; internal set; }
		/// <summary>The grouped sheets (Worksheet.Select(false) adds one).</summary>
		public Sheets SelectedSheets => new Sheets(Workbook.SelectedSheets);

		public void Activate() => Workbook.Activate();
	}

	public class Windows
	{
		private readonly List<Window> Items;
		internal Windows(List<Window> items) { Items = items; }
		public int Count => Items.Count;
		public Window this[int Index] => Items[Index - 1];
	}

	/// <summary>A file shown in Protected View.</summary>
	public class ProtectedViewWindow
	{
		public string SourcePath { get; set; }
		public string SourceName { get; set; }
	}

	public class AddIn
	{
		public string Name { get; set; }
		public bool Installed { get; set; }
	}

	public class AddIns : IEnumerable
	{
		public List<AddIn> Items { get; } = new List<AddIn>();
		public int Count => Items.Count;
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}
}
