// Stand-in for Excel's Range and Font objects (Microsoft.Office.Interop.Excel): one or more
// rectangular areas of a sheet's in-memory cells. Range is a DynamicObject only so that the
// late-bound call Selection.Cells(row, column) reaches the cell as in Excel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	public class Range : DynamicObject, IEnumerable
	{
		internal readonly Worksheet Sheet;
		internal readonly List<(int Row1, int Column1, int Row2, int Column2)> Areas;

		internal Range(Worksheet sheet, IEnumerable<(int, int, int, int)> areas)
		{
			Sheet = sheet;
			Areas = areas.ToList();
		}

		public dynamic Parent => Sheet;
		public int Row => Areas[0].Row1;
		public int Column => Areas[0].Column1;
		public int Count => CellList().Count();
		public Range Cells => this;

		/// <summary>The cell at a row and column counted from the range's top-left cell (1-based).</summary>
		public Range this[object RowIndex, object ColumnIndex = null]
		{
			get
			{
				int row = Row + Convert.ToInt32(RowIndex) - 1;
				int column = Column + Convert.ToInt32(ColumnIndex ?? 1) - 1;
				return new Range(Sheet, new[] { (row, column, row, column) });
			}
		}

		public string Address
		{
			get
			{
				return string.Join(",", Areas.Select(a => a.Row1 == a.Row2 && a.Column1 == a.Column2
					? Reference(a.Row1, a.Column1)
					: Reference(a.Row1, a.Column1) + ":" + Reference(a.Row2, a.Column2)));
			}
		}

		/// <summary>A single cell's value; for several cells an array (1-based, as Excel's).</summary>
		public dynamic Value
		{
			get
			{
				if (Areas.Count == 1 && Areas[0].Row1 == Areas[0].Row2 && Areas[0].Column1 == Areas[0].Column2)
				{
					return Sheet.Cell(Row, Column, false)?.Value;
				}
				var area = Areas[0];
				Array values = Array.CreateInstance(typeof(object), new[] { area.Row2 - area.Row1 + 1, area.Column2 - area.Column1 + 1 }, new[] { 1, 1 });
				foreach (var (row, column) in CellList().Where(c => c.Item1 <= area.Row2 && c.Item2 <= area.Column2))
				{
					values.SetValue(Sheet.Cell(row, column, false)?.Value, row - area.Row1 + 1, column - area.Column1 + 1);
				}
				return values;
			}
			set
			{
				foreach (var (row, column) in CellList())
				{
					CellData cell = Sheet.Cell(row, column, true);
					cell.Value = value is string text || value is bool || value == null ? (object)value : Convert.ToDouble(value, CultureInfo.InvariantCulture);
					cell.Formula = null;
					cell.Changed = true;
				}
				Sheet.Workbook.Saved = false;
			}
		}

		/// <summary>The formula with its leading '=', or the value's text when the cell holds none.</summary>
		public dynamic Formula
		{
			get
			{
				CellData cell = Sheet.Cell(Row, Column, false);
				return cell?.Formula != null ? "=" + cell.Formula : Format(cell?.Value);
			}
			set
			{
				string formula = value?.ToString() ?? "";
				if (!formula.StartsWith("="))
				{
					Value = formula;
					return;
				}
				foreach (var (row, column) in CellList())
				{
					CellData cell = Sheet.Cell(row, column, true);
					cell.Formula = formula.Substring(1);
					cell.Value = null;
					cell.Changed = true;
				}
				Sheet.Workbook.Saved = false;
			}
		}

		public dynamic FormulaLocal { get => Formula; set => Formula = value; }

		/// <summary>The displayed text of the first cell.</summary>
		public dynamic Text => Format(Sheet.Cell(Row, Column, false)?.Value);

		public Font Font => new Font(this);

		public void Select()
		{
			if (Sheet.Workbook.ActiveSheetItem != Sheet)
			{
				throw new COMException("Select method of Range class failed", unchecked((int)0x800A03EC));
			}
			Sheet.Workbook.Windows[1].Selection = this;
			Sheet.OnSelectionChange(this);
		}

		/// <summary>Makes the cell the active one; outside the selection it becomes the selection.</summary>
		public void Activate()
		{
			Range selection = Sheet.Workbook.Windows[1].Selection;
			if (selection == null || selection.Sheet != Sheet || !selection.CellList().Contains((Row, Column)))
			{
				Select();
			}
		}

		public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null,
			object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null)
		{
			Pdf.Write(Filename.ToString(), Areas.Select(a => new Range(Sheet, new[] { a })));
		}

		/// <summary>The cells, area after area, row by row; only stored cells of the whole sheet.</summary>
		internal IEnumerable<(int, int)> CellList()
		{
			HashSet<(int, int)> seen = new HashSet<(int, int)>();
			foreach (var area in Areas)
			{
				long size = (long)(area.Row2 - area.Row1 + 1) * (area.Column2 - area.Column1 + 1);
				IEnumerable<(int, int)> cells = size > 100000
					? Sheet.CellMap.Keys.Where(k => k.Row >= area.Row1 && k.Row <= area.Row2 && k.Column >= area.Column1 && k.Column <= area.Column2).Select(k => (k.Row, k.Column))
					: Enumerable.Range(area.Row1, area.Row2 - area.Row1 + 1).SelectMany(r => Enumerable.Range(area.Column1, area.Column2 - area.Column1 + 1).Select(c => (r, c)));
				foreach (var cell in cells)
				{
					if (seen.Add(cell)) yield return cell;
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return CellList().Select(c => new Range(Sheet, new[] { (c.Item1, c.Item2, c.Item1, c.Item2) })).GetEnumerator();
		}

		public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
		{
			if (binder.Name == nameof(Cells) && args.Length == 2)
			{
				result = this[args[0], args[1]];
				return true;
			}
			return base.TryInvokeMember(binder, args, out result);
		}

		internal static string Format(object value)
		{
			switch (value)
			{
				case null: return "";
				case bool b: return b ? "TRUE" : "FALSE";
				case double d: return d.ToString(CultureInfo.CurrentCulture);
				default: return value.ToString();
			}
		}

		internal static string Reference(int row, int column)
		{
			string letters = "";
			for (int c = column; c > 0; c = (c - 1) / 26)
			{
				letters = (char)('A' + (c - 1) % 26) + letters;
			}
			return letters + row;
		}
	}

	/// <summary>The font of a range's cells (or of a run of text-box characters).</summary>
	public class Font
	{
		private readonly Range Range;
		private readonly object Fixed;

		internal Font(Range range) { Range = range; }
		internal Font(object color) { Fixed = color; }

		/// <summary>Excel's BGR colour; cells of different colours read as DBNull.</summary>
		public dynamic Color
		{
			get
			{
				if (Range == null) return Fixed;
				List<double> colors = Range.CellList().Select(c => Range.Sheet.Cell(c.Item1, c.Item2, false)?.FontColor ?? 0d).Distinct().ToList();
				return colors.Count == 1 ? (object)colors[0] : DBNull.Value;
			}
			set
			{
				if (Range == null) return;
				foreach (var (row, column) in Range.CellList())
				{
					Range.Sheet.Cell(row, column, true).FontColor = Convert.ToDouble(value);
				}
			}
		}
	}
}
