// Stand-in for Word's Range and the objects read from it (Microsoft.Office.Interop.Word):
// paragraphs, words, fields, find, fonts. A range is a pair of character positions in its
// document's text (paragraphs end with '\r').
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
	public class Range
	{
		private int StartValue, EndValue;
		private Find FindValue;

		internal Range(Document Document, int Start, int End)
		{
			this.Document = Document;
			StartValue = Math.Max(0, Math.Min(Start, End));
			EndValue = Math.Max(Start, End);
		}

		public Document Document { get; }
		public Application Application => Document.Application;
		public int Start { get => StartValue; set { StartValue = value; if (EndValue < value) EndValue = value; } }
		public int End { get => EndValue; set { EndValue = value; if (StartValue > value) StartValue = value; } }

		public string Text
		{
			get
			{
				string All = Document.FullText;
				int S = Math.Min(Start, All.Length), E = Math.Min(End, All.Length);
				return All.Substring(S, E - S);
			}
			set
			{
				Document.DeleteText(Start, Math.Min(End, Document.TextLength - 1));
				Document.InsertText(Start, value ?? "");
				End = Start + (value ?? "").Length;
			}
		}

		public Information Information => new Information(this);
		public Range Duplicate => new Range(Document, Start, End);
		public Find Find => FindValue ?? (FindValue = new Find(this));
		public Font Font => Document.Paras[Document.ParaIndexAt(Start)].Font;
		public ParagraphFormat ParagraphFormat => Document.Paras[Document.ParaIndexAt(Start)].Format;
		public EndnoteOptions EndnoteOptions { get; } = new EndnoteOptions();
		public WdLanguageID LanguageID
		{
			get => (WdLanguageID)Document.Paras[Document.ParaIndexAt(Start)].Language;
			set { foreach (int i in ParaIndexes) Document.Paras[i].Language = (int)value; }
		}

		internal IEnumerable<int> ParaIndexes
		{
			get
			{
				int First = Document.ParaIndexAt(Start), Last = Document.ParaIndexAt(Math.Max(Start, End - 1));
				return Enumerable.Range(First, Last - First + 1);
			}
		}

		public Paragraphs Paragraphs => new Paragraphs(ParaIndexes.Select(i => new Paragraph(Document, i)));
		public Words Words => new Words(this);
		public Fields Fields => new Fields(ParaIndexes.SelectMany(i => Document.Paras[i].Fields.Select(T => new Field(T, new Range(Document, Document.ParaStart(i), Document.ParaEnd(i) - 1)))));
		public ListFormat ListFormat => new ListFormat(Document.Paras[Document.ParaIndexAt(Start)]);
		public Tables Tables => new Tables(Document.AllTables.Where(T => T.Parent == null && T.FirstPara <= ParaIndexes.Last() && T.FirstPara + T.RowCount - 1 >= ParaIndexes.First()));
		public Hyperlinks Hyperlinks => new Hyperlinks(Document.AllHyperlinks.Where(H => H.Range.Start < Math.Max(End, Start + 1) && H.Range.End > Start));
		public InlineShapes InlineShapes => new InlineShapes(Document, Document.AllInlineShapes.Where(S => S.Shape == null && S.Range.Start >= Start && S.Range.Start < Math.Max(End, Start + 1)));
		public Sections Sections => Document.Sections;
		public Cells Cells
		{
			get
			{
				Table Table = Document.Paras[Document.ParaIndexAt(Start)].Table;
				return new Cells(Table == null ? new Cell[0] : ParaIndexes.Where(i => Document.Paras[i].Table == Table).SelectMany(i => Table.RowCells(i - Table.FirstPara + 1)));
			}
		}
		public ContentControls ContentControls => new ContentControls(Document, Document.AllContentControls.Where(C => C.Range.Start >= Start && C.Range.End <= End));
		public ContentControl ParentContentControl => Document.AllContentControls.Where(C => C.Range.Start <= Start && C.Range.End >= End).OrderBy(C => C.Range.End - C.Range.Start).FirstOrDefault();

		public void Select() => Document.ActiveWindow.Selection.SetRange(Start, End);
		public void Collapse(object Direction = null)
		{
			if (Direction != null && Convert.ToInt32(Direction) == 0) Start = End; else End = Start;
		}
		public void InsertAfter(string Text)
		{
			Document.InsertText(End, Text);
			End += Text.Length;
		}
		public void InsertBefore(string Text)
		{
			Document.InsertText(Start, Text);
			End += Text.Length;
		}

		/// <summary>Writes the range to a file without changing the document (RTF, else .docx of the whole document).</summary>
		public void ExportFragment(string FileName, WdSaveFormat Format)
		{
			if (Format == WdSaveFormat.wdFormatRTF) Document.WriteRtf(FileName, Text);
			else Document.SaveCopy(FileName);
		}

		/// <summary>The range drawn as an enhanced metafile: Word's renderer is not rebuilt here, so the picture is empty.</summary>
		public object EnhMetaFileBits => new byte[0];

		/// <summary>An optional COM argument that was passed (not null, not Type.Missing).</summary>
		private static bool Given(object Argument) => Argument != null && !(Argument is System.Reflection.Missing);

		public Range Next(ref object Unit, ref object Count) => Next(Unit, Count);
		public Range Previous(ref object Unit, ref object Count) => Previous(Unit, Count);

		/// <summary>The next unit (a character by default, or a paragraph) after the range; null at the end.</summary>
		public Range Next(object Unit = null, object Count = null)
		{
			int N = Given(Count) ? Convert.ToInt32(Count) : 1;
			if (Given(Unit) && (WdUnits)Convert.ToInt32(Unit) == WdUnits.wdParagraph)
			{
				int P = Document.ParaIndexAt(Math.Max(Start, End - 1)) + N;
				return P < Document.Paras.Count ? new Range(Document, Document.ParaStart(P), Document.ParaEnd(P)) : null;
			}
			int Pos = End + N - 1;
			return Pos < Document.TextLength ? new Range(Document, Pos, Pos + 1) : null;
		}

		/// <summary>The unit before the range (a character by default, or a paragraph); null at the start.</summary>
		public Range Previous(object Unit = null, object Count = null)
		{
			int N = Given(Count) ? Convert.ToInt32(Count) : 1;
			if (Given(Unit) && (WdUnits)Convert.ToInt32(Unit) == WdUnits.wdParagraph)
			{
				int P = Document.ParaIndexAt(Start) - N;
				return P >= 0 ? new Range(Document, Document.ParaStart(P), Document.ParaEnd(P)) : null;
			}
			int Pos = Start - N;
			return Pos >= 0 ? new Range(Document, Pos, Pos + 1) : null;
		}

		public Range GoTo(ref object What, ref object Which) => GoTo(What, Which);
		public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name) => GoTo(What, Which, Count, Name);

		/// <summary>
		/// Headings and pages. The result is a collapsed range at the start of the target paragraph;
		/// with no further target Word stays where it is, and so does this.
		/// </summary>
		public Range GoTo(object What = null, object Which = null, object Count = null, object Name = null)
		{
			WdGoToItem Item = Given(What) ? (WdGoToItem)Convert.ToInt32(What) : WdGoToItem.wdGoToPage;
			WdGoToDirection Direction = Given(Which) ? (WdGoToDirection)Convert.ToInt32(Which) : WdGoToDirection.wdGoToFirst;
			var Paras = Document.Paras;
			int Found = -1;
			if (Item == WdGoToItem.wdGoToHeading)
			{
				int From = Direction == WdGoToDirection.wdGoToNext ? Document.ParaIndexAt(Start) + 1 : 0;
				for (int i = From; i < Paras.Count && Found < 0; i++)
					if (Paras[i].Outline != (int)WdOutlineLevel.wdOutlineLevelBodyText) Found = i;
			}
			else if (Item == WdGoToItem.wdGoToPage)
			{
				int Page = Given(Count) ? Convert.ToInt32(Count) : 1;
				if (Direction == WdGoToDirection.wdGoToNext) Page = Document.PageOf(Start) + 1;
				for (int i = 0; i < Paras.Count && Found < 0; i++)
					if (Document.LineOf(i) / Document.LinesPerPage + 1 >= Page) Found = i;
			}
			int Pos = Found < 0 ? (Direction == WdGoToDirection.wdGoToNext ? Start : 0) : Document.ParaStart(Found);
			return new Range(Document, Pos, Pos);
		}
	}

	/// <summary>Range.Information[...]: pages and positions from the stand-in's line layout.</summary>
	public class Information
	{
		private readonly Range Range;
		internal Information(Range Range) { this.Range = Range; }

		public dynamic this[WdInformation Type]
		{
			get
			{
				Document D = Range.Document;
				switch (Type)
				{
					case WdInformation.wdActiveEndPageNumber:
					case WdInformation.wdActiveEndAdjustedPageNumber:
						return D.PageOf(Math.Max(Range.Start, Range.End - 1));
					case WdInformation.wdNumberOfPagesInDocument: return D.PageCount;
					case WdInformation.wdActiveEndSectionNumber: return 1;
					case WdInformation.wdHorizontalPositionRelativeToPage: return D.HorizontalOf(Range.Start);
					case WdInformation.wdVerticalPositionRelativeToPage: return D.VerticalOf(Range.Start);
					case WdInformation.wdFirstCharacterLineNumber: return D.LineOf(D.ParaIndexAt(Range.Start)) % Document.LinesPerPage + 1;
					case WdInformation.wdFirstCharacterColumnNumber: return Range.Start - D.ParaStart(D.ParaIndexAt(Range.Start)) + 1;
					case WdInformation.wdWithInTable: return D.Paras[D.ParaIndexAt(Range.Start)].Table != null;
					default: return -1;
				}
			}
		}
	}

	public class Paragraph
	{
		private readonly Document Document;
		private readonly int Index;
		internal Paragraph(Document Document, int Index) { this.Document = Document; this.Index = Index; }

		public Range Range => new Range(Document, Document.ParaStart(Index), Document.ParaEnd(Index));
		public WdOutlineLevel OutlineLevel
		{
			get => (WdOutlineLevel)Document.Paras[Index].Outline;
			set => Document.Paras[Index].Outline = (int)value;
		}
		public Paragraph Next() => Index + 1 < Document.Paras.Count ? new Paragraph(Document, Index + 1) : null;
	}

	public class Paragraphs : IEnumerable
	{
		private readonly List<Paragraph> Items;
		internal Paragraphs(IEnumerable<Paragraph> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public Paragraph this[int Index] => Items[Index - 1];
		public Paragraph First => Items.FirstOrDefault();
		public Paragraph Last => Items.LastOrDefault();
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class ListParagraphs : Paragraphs
	{
		internal ListParagraphs(IEnumerable<Paragraph> Items) : base(Items) { }
	}

	/// <summary>Words of a range: runs of non-blank characters, each with its trailing blanks.</summary>
	public class Words : IEnumerable
	{
		private readonly List<Range> Items = new List<Range>();
		internal Words(Range Range)
		{
			string Text = Range.Text;
			int i = 0;
			while (i < Text.Length)
			{
				int S = i;
				while (i < Text.Length && !char.IsWhiteSpace(Text[i])) i++;
				while (i < Text.Length && char.IsWhiteSpace(Text[i])) i++;
				if (i == S) i++;
				Items.Add(new Range(Range.Document, Range.Start + S, Range.Start + i));
			}
		}
		public int Count => Items.Count;
		public Range this[int Index] => Items[Index - 1];
		public Range First => Items.FirstOrDefault();
		public Range Last => Items.LastOrDefault();
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class Field
	{
		internal Field(WdFieldType Type, Range Result) { this.Type = Type; this.Result = Result; }
		public WdFieldType Type { get; }
		public Range Result { get; }
		public Range Code => Result;
	}

	public class Fields : IEnumerable
	{
		private readonly List<Field> Items;
		internal Fields(IEnumerable<Field> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public Field this[int Index] => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	/// <summary>Finds Text in the range; a hit moves the range onto it, the next Execute searches on.</summary>
	public class Find
	{
		private readonly Range Range;
		private readonly int ScopeEnd;
		private bool Started;
		internal Find(Range Range) { this.Range = Range; ScopeEnd = Range.End; }

		public string Text { get; set; }
		public bool Forward { get; set; } = true;
		public WdFindWrap Wrap { get; set; }
		public bool MatchCase { get; set; }
		public bool MatchWholeWord { get; set; }
		public bool Found { get; private set; }
		public void ClearFormatting() { }

		public bool Execute(object FindText = null, object MatchCase = null, object MatchWholeWord = null)
		{
			if (FindText != null) Text = FindText.ToString();
			int From = Started ? Range.End : Range.Start;
			Started = true;
			string All = Range.Document.FullText;
			int Limit = Math.Min(ScopeEnd, All.Length);
			int Hit = string.IsNullOrEmpty(Text) || From >= Limit ? -1
				: All.IndexOf(Text, From, Limit - From, this.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
			Found = Hit >= 0 && Hit + Text.Length <= Limit;
			if (Found)
			{
				Range.Start = Hit;
				Range.End = Hit + Text.Length;
			}
			return Found;
		}
	}

	public class Font
	{
		public float Size { get; set; } = 11;
		public string Name { get; set; } = "Calibri";
		public WdColor Color { get; set; } = WdColor.wdColorAutomatic;
		public int Bold { get; set; }
	}

	public class ParagraphFormat
	{
		public float SpaceBefore { get; set; }
		public float SpaceAfter { get; set; }
		public WdParagraphAlignment Alignment { get; set; }
		public WdBaselineAlignment BaseLineAlignment { get; set; }
	}

	public class EndnoteOptions
	{
		public WdEndnoteLocation Location { get; set; } = WdEndnoteLocation.wdEndOfDocument;
	}

	public class List
	{
		internal readonly Document Document;
		internal List(Document Document) { this.Document = Document; }
		public ListParagraphs ListParagraphs => new ListParagraphs(Enumerable.Range(0, Document.Paras.Count).Where(i => Document.Paras[i].List == this).Select(i => new Paragraph(Document, i)));
		public Range Range => ListParagraphs.Count == 0 ? null : new Range(Document, ListParagraphs.First.Range.Start, ListParagraphs.Last.Range.End);
	}

	public class Lists : IEnumerable
	{
		private readonly List<List> Items;
		internal Lists(IEnumerable<List> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public List this[int Index] => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class ListFormat
	{
		private readonly Para Para;
		internal ListFormat(Para Para) { this.Para = Para; }
		public string ListString => Para.ListString ?? "";
		public List List => Para.List;
	}

	public class Hyperlink
	{
		public string Address { get; set; }
		public string SubAddress { get; set; }
		public string TextToDisplay { get; set; }
		public string ScreenTip { get; set; }
		public Range Range { get; internal set; }
	}

	public class Hyperlinks : IEnumerable
	{
		private readonly List<Hyperlink> Items;
		internal Hyperlinks(IEnumerable<Hyperlink> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public Hyperlink this[int Index] => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class Footnote
	{
		public Range Range { get; set; }
		public Range Reference { get; set; }
	}

	public class Endnote : Footnote { }

	public class Notes<T> : IEnumerable
	{
		public List<T> Items { get; } = new List<T>();
		public int Count => Items.Count;
		public T this[int Index] => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class Section
	{
		internal Section(Range Range) { this.Range = Range; }
		public Range Range { get; }
		public HeadersFooters Headers { get; } = new HeadersFooters();
		public HeadersFooters Footers { get; } = new HeadersFooters();
	}

	public class Sections : IEnumerable
	{
		private readonly List<Section> Items;
		internal Sections(IEnumerable<Section> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public Section this[int Index] => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class HeaderFooter
	{
		public Range Range { get; set; }
	}

	public class HeadersFooters : IEnumerable
	{
		public List<HeaderFooter> Items { get; } = new List<HeaderFooter>();
		public int Count => Items.Count;
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}
}
