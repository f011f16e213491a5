// Stand-in for Excel's Worksheet, PageSetup and Shapes objects (Microsoft.Office.Interop.Excel):
// the cells, page setup and text boxes read from the workbook's file, held in memory. Selecting a
// range raises SelectionChange as Excel does. Worksheet is a DynamicObject only so that the
// late-bound call ActiveSheet.Cells(row, column) reaches the Cells property as in Excel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
	internal class CellData
	{
		public object Value;
		public string Formula;
		public double FontColor;
		public bool Changed;
	}

	public class Worksheet : DynamicObject
	{
		internal readonly Workbook Workbook;
		internal readonly SortedDictionary<(int Row, int Column), CellData> CellMap = new SortedDictionary<(int, int), CellData>();
		internal Range LastSelection;

		internal Worksheet(Workbook workbook, string name)
		{
			Workbook = workbook;
			Name = name;
		}

		public event DocEvents_SelectionChangeEventHandler SelectionChange;

		public string Name { get; set; }
		public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;
		public PageSetup PageSetup { get; } = new PageSetup();
		public Shapes Shapes { get; } = new Shapes();
		public dynamic Parent => Workbook;
		/// <summary>All cells; index with [row, column] (1-based).</summary>
		public Range Cells => new Range(this, new[] { (1, 1, 1048576, 16384) });

		/// <summary>A range by its address ("B2", "B2:C3"), or the span between two cells.</summary>
		public Range get_Range(object Cell1, object Cell2 = null)
		{
			if (Cell2 != null)
			{
				Range from = get_Range(Cell1), to = get_Range(Cell2);
				return new Range(this, new[] { (from.Row, from.Column, to.Row, to.Column) });
			}
			string[] ends = Cell1.ToString().Replace("$", "").Split(':');
			var (row1, column1) = XlsxPackage.Parse(ends[0]);
			var (row2, column2) = ends.Length > 1 ? XlsxPackage.Parse(ends[1]) : (row1, column1);
			return new Range(this, new[] { (row1, column1, row2, column2) });
		}

		/// <summary>From A1 to the last cell that holds something.</summary>
		internal Range UsedRange
		{
			get
			{
				if (CellMap.Count == 0) return new Range(this, new[] { (1, 1, 1, 1) });
				return new Range(this, new[] { (1, 1, CellMap.Keys.Max(k => k.Row), CellMap.Keys.Max(k => k.Column)) });
			}
		}

		internal CellData Cell(int row, int column, bool create)
		{
			if (!CellMap.TryGetValue((row, column), out CellData data) && create)
			{
				data = new CellData();
				CellMap[(row, column)] = data;
			}
			return data;
		}

		public void Activate()
		{
			Workbook.Activate();
			Workbook.ActiveSheetItem = this;
			Workbook.SelectedSheets = new List<Worksheet> { this };
			Range selection = LastSelection ?? new Range(this, new[] { (1, 1, 1, 1) });
			Workbook.Windows[1].Selection = selection;
		}

		/// <summary>Replace false adds the sheet to the grouped sheets instead of replacing them.</summary>
		public void Select(object Replace = null)
		{
			if (Replace is bool replace && !replace)
			{
				if (!Workbook.SelectedSheets.Contains(this)) Workbook.SelectedSheets.Add(this);
				return;
			}
			Activate();
		}

		public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null,
			object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null)
		{
			Pdf.Write(Filename.ToString(), new[] { UsedRange });
		}

		internal void OnSelectionChange(Range target)
		{
			LastSelection = target;
			Events.Raise(SelectionChange, target);
			Workbook.OnSelectionChange(this, target);
		}

		public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
		{
			if (binder.Name == nameof(Cells) && args.Length == 2)
			{
				result = Cells[args[0], args[1]];
				return true;
			}
			return base.TryInvokeMember(binder, args, out result);
		}
	}

	public class PageSetup
	{
		public bool CenterHorizontally { get; set; }
		public bool CenterVertically { get; set; }
		public string LeftHeader { get; set; } = "";
		public string CenterHeader { get; set; } = "";
		public string RightHeader { get; set; } = "";
		public string LeftFooter { get; set; } = "";
		public string CenterFooter { get; set; } = "";
		public string RightFooter { get; set; } = "";
	}

	public class Shapes : IEnumerable
	{
		internal readonly List<Shape> Items = new List<Shape>();
		public int Count => Items.Count;
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	/// <summary>A drawing of the sheet; text boxes carry their text and its font colours.</summary>
	public class Shape
	{
		public string Name { get; set; }
		public MsoShapeType Type { get; set; } = MsoShapeType.msoTextBox;
		public TextFrame TextFrame { get; } = new TextFrame();
	}

	public class TextFrame
	{
		/// <summary>The text as runs of one colour each (colour as Excel's BGR value).</summary>
		internal readonly List<(string Text, double Color)> Runs = new List<(string, double)>();

		public void AddRun(string text, double color) => Runs.Add((text, color));

		/// <summary>Start is 1-based; no arguments means all the text.</summary>
		public Characters Characters(object Start = null, object Length = null)
		{
			string all = string.Concat(Runs.Select(r => r.Text));
			int start = Start is int s ? s : 1;
			int length = Length is int l ? l : all.Length - start + 1;
			List<double> colors = new List<double>();
			int position = 1;
			foreach (var run in Runs)
			{
				int runEnd = position + run.Text.Length;
				if (runEnd > start && position < start + length) colors.Add(run.Color);
				position = runEnd;
			}
			string text = all.Substring(Math.Max(0, start - 1), Math.Max(0, Math.Min(length, all.Length - start + 1)));
			// Text of more than one colour reads as DBNull, or for the whole text as a value outside
			// the RGB range (Excel's mixed value).
			object color = colors.Distinct().Count() == 1 ? (object)colors[0] : Start == null ? (object)(double)unchecked((int)0xFF000000) : DBNull.Value;
			return new Characters(text, color);
		}
	}

	public class Characters
	{
		internal Characters(string text, object color)
		{
			Text = text;
			Font = new Font(color);
		}

		public string Text { get; }
		public Font Font { get; }
	}
}
