// Stand-in for Word's shapes, inline shapes, OLE/ActiveX controls, tables, legacy form fields and
// content controls (Microsoft.Office.Interop.Word). An ActiveX control's Object is a plain
// FormsControl that holds the properties the add-in reads late-bound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
	public class Shape
	{
		internal Shape(Document Document, MsoShapeType Type)
		{
			this.Document = Document;
			this.Type = Type;
			if (Document != null) TextFrame = new TextFrame(new Document(Document.Application, null));
		}

		internal readonly Document Document;
		public MsoShapeType Type { get; }
		public string Name { get; set; }
		public string AlternativeText { get; set; } = "";
		public string Title { get; set; } = "";
		public float Left { get; set; }
		public float Top { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
		public WdRelativeHorizontalPosition RelativeHorizontalPosition { get; set; } = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
		public WdRelativeVerticalPosition RelativeVerticalPosition { get; set; } = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
		/// <summary>The paragraph the shape is anchored to.</summary>
		public Range Anchor { get; internal set; }
		public WrapFormat WrapFormat { get; } = new WrapFormat();
		public TextFrame TextFrame { get; }
		public LineFormat Line { get; } = new LineFormat();
		public FillFormat Fill { get; } = new FillFormat();
		public OLEFormat OLEFormat { get; internal set; }
		public void Select(object Replace = null) => Document.ActiveWindow.Selection.SelectShape(this);
		public void Delete() => Document.ShapeList.Remove(this);
	}

	public class Shapes : IEnumerable
	{
		private readonly Document Document;
		internal Shapes(Document Document) { this.Document = Document; }
		public int Count => Document.ShapeList.Count;
		public Shape this[object Index] => Index is int I ? Document.ShapeList[I - 1] : Document.ShapeList.First(S => S.Name == Index.ToString());

		/// <summary>A floating text box, anchored to the paragraph at its top on the first page.</summary>
		public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height, object Anchor = null)
		{
			return Add(new Shape(Document, MsoShapeType.msoTextBox), Left, Top, Width, Height, Anchor as Range);
		}

		/// <summary>A floating ActiveX control (Forms.CheckBox.1, Forms.TextBox.1, Forms.OptionButton.1 ...).</summary>
		public Shape AddOLEControl(object ClassType = null, object Left = null, object Top = null, object Width = null, object Height = null, object Anchor = null)
		{
			Shape Shape = new Shape(Document, MsoShapeType.msoOLEControlObject);
			Shape.OLEFormat = new OLEFormat(ClassType.ToString());
			return Add(Shape, Convert.ToSingle(Left ?? 0f), Convert.ToSingle(Top ?? 0f), Convert.ToSingle(Width ?? 72f), Convert.ToSingle(Height ?? 18f), Anchor as Range);
		}

		public Shape AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Left = null, object Top = null, object Width = null, object Height = null, object Anchor = null)
		{
			return Add(new Shape(Document, MsoShapeType.msoPicture), Convert.ToSingle(Left ?? 0f), Convert.ToSingle(Top ?? 0f), Convert.ToSingle(Width ?? 100f), Convert.ToSingle(Height ?? 100f), Anchor as Range);
		}

		internal Shape Add(Shape Shape, float Left, float Top, float Width, float Height, Range Anchor)
		{
			Shape.Left = Left;
			Shape.Top = Top;
			Shape.Width = Width;
			Shape.Height = Height;
			if (Anchor == null)
			{
				int Line = (int)Math.Max(0, (Top - Document.PageSetup.TopMargin) / Document.LineHeight);
				int P = Math.Min(Line, Document.Paras.Count - 1);
				Anchor = new Range(Document, Document.ParaStart(P), Document.ParaStart(P));
			}
			Shape.Anchor = Anchor;
			Shape.Name = Shape.Type + " " + (Document.ShapeList.Count + 1);
			Document.ShapeList.Add(Shape);
			Document.Saved = false;
			return Shape;
		}

		public IEnumerator GetEnumerator() => Document.ShapeList.ToList().GetEnumerator();
	}

	public class ShapeRange : IEnumerable
	{
		private readonly List<Shape> Items;
		internal ShapeRange(IEnumerable<Shape> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public Shape this[object Index] => Items[Convert.ToInt32(Index) - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class WrapFormat
	{
		public WdWrapType Type { get; set; } = WdWrapType.wdWrapFront;
	}

	public class TextFrame
	{
		private readonly Document Story;
		internal TextFrame(Document Story) { this.Story = Story; }
		/// <summary>The whole text of the frame's own story (without its final paragraph mark).</summary>
		public Range TextRange => new Range(Story, 0, Story.TextLength - 1);
		public int HasText => TextRange.Text.Trim('\r').Length > 0 ? (int)MsoTriState.msoTrue : (int)MsoTriState.msoFalse;
		public MsoHorizontalAnchor HorizontalAnchor { get; set; }
		public MsoVerticalAnchor VerticalAnchor { get; set; }
		public ThreeDFormat ThreeD { get; } = new ThreeDFormat();
	}

	public class ThreeDFormat
	{
		public float RotationX { get; set; }
		public float BevelTopDepth { get; set; }
		public float BevelBottomDepth { get; set; }
		public void IncrementRotationX(float Increment) => RotationX += Increment;
	}

	public class LineFormat
	{
		public float Weight { get; set; } = 0.75f;
		public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
	}

	public class FillFormat
	{
		public ColorFormat ForeColor { get; } = new ColorFormat();
		public float Transparency { get; set; }
		public bool IsSolid { get; private set; }
		public void Solid() => IsSolid = true;
	}

	public class ColorFormat
	{
		public int RGB { get; set; } = 0xFFFFFF;
	}

	public class OLEFormat
	{
		internal OLEFormat(string ClassType)
		{
			this.ClassType = ClassType;
			ProgID = ClassType;
			Object = new FormsControl(ClassType);
		}
		public string ClassType { get; }
		public string ProgID { get; }
		/// <summary>The control object, read late-bound (dynamic) as the MSForms control it stands for.</summary>
		public object Object { get; }
	}

	/// <summary>
	/// An MSForms control (check box, text box, option button, list, label) as a plain object. COM
	/// late binding ignores case, so the members read in both spellings exist in both.
	/// </summary>
	public class FormsControl
	{
		private static int Counter;
		internal FormsControl(string ClassType)
		{
			string Kind = ClassType.Split('.').ElementAtOrDefault(1) ?? "Control";
			Name = Kind + ++Counter;
			Caption = Name;
			// A list box with no row chosen reads as Null (DBNull), as MSForms gives it.
			Value = Kind == "TextBox" ? (object)"" : Kind == "ListBox" ? DBNull.Value : (object)false;
		}
		public string Name { get; set; }
		public string name { get => Name; set => Name = value; }
		public string Caption { get; set; }
		public object Value { get; set; }
		public string GroupName { get; set; } = "";
		public bool ReadOnly { get => readOnly; set => readOnly = value; }
		public bool readOnly { get; set; }
		public bool Multiline { get; set; }
		public bool AutoSize { get; set; }
		public int VerticalAlignment { get; set; } = 1;
		public int HorizontalAlignment { get; set; } = 1;
		public int BackStyle { get; set; } = 1;
		public int BackColor { get; set; } = 0xFFFFFF;
		public int BorderStyle { get; set; }
		public int BorderColor { get; set; }
		public string PasswordChar { get; set; } = "";
		public int MaxLength { get; set; }
		public FormsFont Font { get; } = new FormsFont();
		public int TextColumn { get; set; } = -1;
		public int textColumn { get => TextColumn; set => TextColumn = value; }
		public List<string> Items { get; } = new List<string>();
		public int ListCount => Items.Count;
		public int listCount => ListCount;
		public FormsList List => new FormsList(Items);
		public FormsList list => List;
		public void AddItem(string Item) => Items.Add(Item);
	}

	public class FormsFont
	{
		public string Name { get; set; } = "Calibri";
		public decimal Size { get; set; } = 11;
		public bool Bold { get; set; }
		/// <summary>The default member of a font object is its name.</summary>
		public string Value => Name;
	}

	/// <summary>List[row, column] of a list or combo box: one column.</summary>
	public class FormsList
	{
		private readonly List<string> Items;
		internal FormsList(List<string> Items) { this.Items = Items; }
		public object this[int Row, int Column] => Items[Row];
	}

	public class InlineShape
	{
		internal InlineShape(Document Document, WdInlineShapeType Type, Range Range)
		{
			this.Document = Document;
			this.Type = Type;
			this.Range = Range;
		}
		internal readonly Document Document;
		/// <summary>The text box the inline shape sits in, if any.</summary>
		internal Shape Shape;
		public WdInlineShapeType Type { get; }
		public Range Range { get; }
		public string AlternativeText { get; set; } = "";
		public string Title { get; set; } = "";
		public float Width { get; set; } = 72;
		public float Height { get; set; } = 18;
		public OLEFormat OLEFormat { get; internal set; }
		public void Select() => Document.ActiveWindow.Selection.SelectInlineShape(this);
		public void Delete() => Document.AllInlineShapes.Remove(this);
	}

	public class InlineShapes : IEnumerable
	{
		private readonly Document Document;
		private readonly List<InlineShape> Items;
		internal InlineShapes(Document Document, IEnumerable<InlineShape> Items) { this.Document = Document; this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public InlineShape this[int Index] => Items[Index - 1];

		/// <summary>An inline ActiveX control at the start of Range (the selection's paragraph by default).</summary>
		public InlineShape AddOLEControl(object ClassType = null, object Range = null)
		{
			Range At = Range as Range ?? Document.ActiveWindow.Selection.Range;
			Document.InsertText(At.Start, " ");
			InlineShape Shape = new InlineShape(Document, WdInlineShapeType.wdInlineShapeOLEControlObject, new Range(Document, At.Start, At.Start + 1));
			Shape.OLEFormat = new OLEFormat(ClassType.ToString());
			if (ClassType.ToString() == "Forms.TextBox.1") Shape.Width = 108;
			Add(Shape);
			return Shape;
		}

		public InlineShape AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Range = null)
		{
			Range At = Range as Range ?? Document.ActiveWindow.Selection.Range;
			Document.InsertText(At.Start, " ");
			InlineShape Shape = new InlineShape(Document, WdInlineShapeType.wdInlineShapePicture, new Range(Document, At.Start, At.Start + 1)) { Width = 100, Height = 100 };
			Add(Shape);
			return Shape;
		}

		internal void Add(InlineShape Shape)
		{
			Document.AllInlineShapes.Add(Shape);
			Items.Add(Shape);
			Document.Saved = false;
		}

		public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
	}

	public class Table
	{
		internal readonly Document Document;
		internal int FirstPara;
		internal int RowCount;
		internal int ColumnCount;
		internal Table Parent;
		private readonly Dictionary<int, List<Cell>> CellRows = new Dictionary<int, List<Cell>>();

		internal Table(Document Document, int FirstPara, int RowCount, int ColumnCount)
		{
			this.Document = Document;
			this.FirstPara = FirstPara;
			this.RowCount = RowCount;
			this.ColumnCount = ColumnCount;
		}

		public Range Range => new Range(Document, Document.ParaStart(FirstPara), Document.ParaEnd(FirstPara + RowCount - 1));
		public Rows Rows => new Rows(Enumerable.Range(1, RowCount).Select(i => new Row(this, i)));
		public Columns Columns => new Columns(ColumnCount);
		public bool ApplyStyleHeadingRows { get; set; }
		public bool ApplyStyleFirstColumn { get; set; }
		public string Descr { get; set; } = "";
		public string Title { get; set; } = "";
		public Tables Tables => new Tables(Document.AllTables.Where(T => T.Parent == this));
		public Cell Cell(int Row, int Column) => RowCells(Row)[Column - 1];
		public void Select() => Range.Select();

		internal List<Cell> RowCells(int Row)
		{
			if (!CellRows.TryGetValue(Row, out List<Cell> Cells))
			{
				int P = FirstPara + Row - 1;
				CellRows[Row] = Cells = Enumerable.Range(1, ColumnCount).Select(C => new Cell(new Range(Document, Document.ParaStart(P), Document.ParaEnd(P)))).ToList();
			}
			return Cells;
		}
	}

	public class Tables : IEnumerable
	{
		private readonly List<Table> Items;
		internal Tables(IEnumerable<Table> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public Table this[int Index] => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class Row
	{
		private readonly Table Table;
		internal Row(Table Table, int Index) { this.Table = Table; this.Index = Index; }
		public int Index { get; }
		public Range Range => new Range(Table.Document, Table.Document.ParaStart(Table.FirstPara + Index - 1), Table.Document.ParaEnd(Table.FirstPara + Index - 1));
		public bool HeadingFormat { get; set; }
	}

	public class Rows : IEnumerable
	{
		private readonly List<Row> Items;
		internal Rows(IEnumerable<Row> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public Row this[int Index] => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class Columns
	{
		internal Columns(int Count) { this.Count = Count; }
		public int Count { get; }
	}

	public class Cell
	{
		internal Cell(Range Range) { this.Range = Range; }
		public Range Range { get; }
		public Shading Shading { get; } = new Shading();
	}

	public class Cells : IEnumerable
	{
		private readonly List<Cell> Items;
		internal Cells(IEnumerable<Cell> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public Cell this[int Index] => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class Shading
	{
		public WdColor BackgroundPatternColor { get; set; } = WdColor.wdColorAutomatic;
	}

	public class FormField
	{
		public WdFieldType Type { get; internal set; }
		public string Name { get; set; }
		public Range Range { get; internal set; }
		public CheckBox CheckBox { get; } = new CheckBox();
		public TextInput TextInput { get; } = new TextInput();
		public DropDown DropDown { get; } = new DropDown();
		public string Result { get; set; } = "";
	}

	public class FormFields : IEnumerable
	{
		private readonly List<FormField> Items;
		internal FormFields(IEnumerable<FormField> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public FormField this[object Index] => Index is int I ? Items[I - 1] : Items.First(F => F.Name == Index.ToString());
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class CheckBox
	{
		public bool Value { get; set; }
		public float Size { get; set; } = 10;
		public bool AutoSize { get; set; } = true;
	}

	public class TextInput
	{
		public float Width { get; set; }
		public string Default { get; set; } = "";
	}

	public class DropDown
	{
		public int Value { get; set; }
		public ListEntries ListEntries { get; } = new ListEntries();
	}

	public class ListEntry
	{
		internal ListEntries Owner;
		public string Name { get; set; }
		/// <summary>The 1-based position of the entry in its list.</summary>
		public int Index => Owner.Items.IndexOf(this) + 1;
	}

	public class ListEntries : IEnumerable
	{
		public List<ListEntry> Items { get; } = new List<ListEntry>();
		public int Count => Items.Count;
		public ListEntry Add(string Name, object Index = null) { var E = new ListEntry { Name = Name, Owner = this }; Items.Add(E); return E; }
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class ContentControl
	{
		internal readonly Document Document;
		internal ContentControl(Document Document, WdContentControlType Type, Range Range) { this.Document = Document; this.Type = Type; this.Range = Range; }
		public WdContentControlType Type { get; }
		public Range Range { get; }
		public string Tag { get; set; } = "";
		public string Title { get; set; } = "";
		public bool MultiLine { get; set; }
		public bool Checked { get; set; }
		public bool LockContents { get; set; }
		public bool LockContentControl { get; set; }
		public ContentControlListEntries DropdownListEntries { get; } = new ContentControlListEntries();
		/// <summary>Removes the control; its text stays unless DeleteContents is true.</summary>
		public void Delete(bool DeleteContents = false)
		{
			if (LockContentControl) throw new InvalidOperationException("The content control is locked.");
			Document.AllContentControls.Remove(this);
			if (DeleteContents) Range.Text = "";
		}
	}

	public class ContentControls : IEnumerable
	{
		private readonly Document Document;
		private readonly List<ContentControl> Items;
		internal ContentControls(Document Document, IEnumerable<ContentControl> Items) { this.Document = Document; this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public ContentControl this[object Index] => Items[Convert.ToInt32(Index) - 1];

		public ContentControl Add(WdContentControlType Type, ref object Range) => Add(Type, Range);

		/// <summary>Wraps Range (the selection by default) in a new content control.</summary>
		public ContentControl Add(WdContentControlType Type = WdContentControlType.wdContentControlRichText, object Range = null)
		{
			Range At = Range as Range ?? Document.ActiveWindow.Selection.Range;
			ContentControl Control = new ContentControl(Document, Type, new Range(Document, At.Start, At.End));
			Document.AllContentControls.Add(Control);
			Items.Add(Control);
			return Control;
		}

		public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
	}

	public class ContentControlListEntry
	{
		public string Text { get; set; }
		public string Value { get; set; }
		public int Index { get; set; }
	}

	public class ContentControlListEntries : IEnumerable
	{
		public List<ContentControlListEntry> Items { get; } = new List<ContentControlListEntry>();
		public int Count => Items.Count;
		public ContentControlListEntry Add(string Text, string Value = "", int Index = 0)
		{
			var E = new ContentControlListEntry { Text = Text, Value = Value, Index = Items.Count + 1 };
			Items.Add(E);
			return E;
		}
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}
}
