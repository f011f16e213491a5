// Stand-in for Word's Document (Microsoft.Office.Interop.Word). The content is a list of
// paragraphs (a table row is one paragraph); a document opened from a .docx is read with
// DocumentFormat.OpenXml (see DocxReader.cs). There is no layout engine: a paragraph takes one
// line of 14 points and a page holds LinesPerPage lines, which gives pages and positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
	internal class Para
	{
		public string Text = "";
		public int Outline = (int)WdOutlineLevel.wdOutlineLevelBodyText;
		public string ListString;
		public List List;
		public Table Table;
		public int Language;
		public Font Font = new Font();
		public ParagraphFormat Format = new ParagraphFormat();
		public readonly List<WdFieldType> Fields = new List<WdFieldType>();
		public bool PageBreakBefore;
	}

	public class Document : IPersistFile
	{
		public const int LinesPerPage = 48;
		public const float LineHeight = 14;
		public const float CharWidth = 6;

		internal readonly List<Para> Paras = new List<Para> { new Para() };
		private readonly List<Window> WindowList = new List<Window>();
		private static int Untitled = 1;

		internal Document(Application Application, string Path)
		{
			this.Application = Application;
			if (Path == null)
			{
				Name = "Document" + Untitled++;
			}
			else
			{
				FullName = Path;
				Name = System.IO.Path.GetFileName(Path);
				SourcePath = Path;
				if (Path.EndsWith(".docx", StringComparison.OrdinalIgnoreCase)) DocxReader.Read(this, Path);
			}
			WindowList.Add(new Window(this));
			Saved = true;
		}

		public Application Application { get; }
		public string Name { get; private set; }
		private string FullNameValue;
		public string FullName { get => FullNameValue ?? Name; private set => FullNameValue = value; }
		public string Path => FullNameValue == null ? "" : System.IO.Path.GetDirectoryName(FullNameValue);
		/// <summary>The .docx the content was read from; a saved copy starts from it.</summary>
		internal string SourcePath;
		public bool Saved { get; set; }
		public bool ReadOnly { get; set; }
		public bool FormsDesign { get; private set; }
		public WdProtectionType ProtectionType { get; set; } = WdProtectionType.wdNoProtection;
		public Window ActiveWindow => WindowList[0];
		public Windows Windows => new Windows(WindowList);
		public CommandBars CommandBars => Application.CommandBars;
		public PageSetup PageSetup { get; } = new PageSetup();
		public Shape Background { get; } = new Shape(null, Microsoft.Office.Core.MsoShapeType.msoAutoShape) { };
		public DocumentProperties BuiltInDocumentProperties { get; } = new DocumentProperties();
		public DocumentProperties CustomDocumentProperties { get; } = new DocumentProperties();
		public MailMerge MailMerge { get; } = new MailMerge();
		public InlineShapes InlineShapes => new InlineShapes(this, AllInlineShapes.Where(S => S.Shape == null));
		public Shapes Shapes => new Shapes(this);
		public Tables Tables => new Tables(AllTables.Where(T => T.Parent == null));
		public Hyperlinks Hyperlinks => new Hyperlinks(AllHyperlinks);
		public Lists Lists => new Lists(Paras.Select(P => P.List).Where(L => L != null).Distinct());
		public Notes<Footnote> Footnotes { get; } = new Notes<Footnote>();
		public Notes<Endnote> Endnotes { get; } = new Notes<Endnote>();
		public Sections Sections => new Sections(new[] { new Section(Content) });
		public FormFields FormFields => new FormFields(AllFormFields);
		public ContentControls ContentControls => new ContentControls(this, AllContentControls);
		public Range Content => new Range(this, 0, TextLength);
		public Paragraphs Paragraphs => Content.Paragraphs;

		internal readonly List<InlineShape> AllInlineShapes = new List<InlineShape>();
		internal readonly List<Shape> ShapeList = new List<Shape>();
		internal readonly List<Table> AllTables = new List<Table>();
		internal readonly List<Hyperlink> AllHyperlinks = new List<Hyperlink>();
		internal readonly List<FormField> AllFormFields = new List<FormField>();
		internal readonly List<ContentControl> AllContentControls = new List<ContentControl>();

		public Range Range(object Start = null, object End = null)
		{
			int S = Start == null ? 0 : Convert.ToInt32(Start);
			int E = End == null ? TextLength : Convert.ToInt32(End);
			return new Range(this, S, E);
		}

		public Range GoTo(object What = null, object Which = null, object Count = null, object Name = null) => Content.GoTo(What, Which, Count, Name);

		public void ToggleFormsDesign() => FormsDesign = !FormsDesign;
		public void Activate() => Application.Documents.Active = this;
		public void Select() => Content.Select();

		// ---- text positions -------------------------------------------------------------

		internal int TextLength => Paras.Sum(P => P.Text.Length + 1);
		internal string FullText => string.Concat(Paras.Select(P => P.Text + "\r"));

		internal int ParaStart(int Index)
		{
			int Pos = 0;
			for (int i = 0; i < Index; i++) Pos += Paras[i].Text.Length + 1;
			return Pos;
		}

		internal int ParaEnd(int Index) => ParaStart(Index) + Paras[Index].Text.Length + 1;

		/// <summary>Index of the paragraph holding the character at Position (the last one past the end).</summary>
		internal int ParaIndexAt(int Position)
		{
			int Pos = 0;
			for (int i = 0; i < Paras.Count; i++)
			{
				Pos += Paras[i].Text.Length + 1;
				if (Position < Pos) return i;
			}
			return Paras.Count - 1;
		}

		/// <summary>The line of each paragraph: one per paragraph, a page break starts a new page.</summary>
		internal int LineOf(int ParaIndex)
		{
			int Line = 0;
			for (int i = 0; i < ParaIndex; i++)
			{
				Line++;
				if (Paras[i + 1].PageBreakBefore) Line = (Line + LinesPerPage - 1) / LinesPerPage * LinesPerPage;
			}
			return Line;
		}

		internal int PageOf(int Position) => LineOf(ParaIndexAt(Position)) / LinesPerPage + 1;
		internal int PageCount => PageOf(Math.Max(0, TextLength - 1));

		internal float VerticalOf(int Position) => PageSetup.TopMargin + LineHeight * (LineOf(ParaIndexAt(Position)) % LinesPerPage);
		internal float HorizontalOf(int Position)
		{
			int P = ParaIndexAt(Position);
			return PageSetup.LeftMargin + CharWidth * Math.Max(0, Position - ParaStart(P));
		}

		/// <summary>Inserts Text at Position (a '\r' starts a new paragraph) and shifts what follows.</summary>
		internal void InsertText(int Position, string Text)
		{
			int P = ParaIndexAt(Position);
			int Offset = Math.Min(Position - ParaStart(P), Paras[P].Text.Length);
			string[] Parts = Text.Split('\r');
			string Tail = Paras[P].Text.Substring(Offset);
			Paras[P].Text = Paras[P].Text.Substring(0, Offset) + Parts[0];
			for (int i = 1; i < Parts.Length; i++)
			{
				Paras.Insert(P + i, new Para { Text = Parts[i] });
			}
			Paras[P + Parts.Length - 1].Text += Tail;
			// What is anchored at or after the insertion point moves with its text.
			var Anchored = AllInlineShapes.Select(S => S.Range).Concat(ShapeList.Select(S => S.Anchor)).Concat(AllHyperlinks.Select(H => H.Range))
				.Concat(AllFormFields.Select(F => F.Range)).Concat(AllContentControls.Select(C => C.Range));
			foreach (Range Moved in Anchored.Where(R => R != null && R.Start >= Position).ToList())
			{
				Moved.End += Text.Length;
				Moved.Start += Text.Length;
			}
			Saved = false;
		}

		internal void DeleteText(int Start, int End)
		{
			if (End <= Start) return;
			string Text = FullText.Remove(Start, Math.Min(End, TextLength) - Start);
			int First = ParaIndexAt(Start), Last = ParaIndexAt(Math.Max(Start, End - 1));
			var Kept = Paras[First];
			Paras.RemoveRange(First + 1, Math.Min(Last, Paras.Count - 1) - First);
			string[] Lines = Text.Split('\r');
			Kept.Text = Lines[First];
			Saved = false;
		}

		// ---- saving and export --------------------------------------------------------------

		public void Save()
		{
			if (FullNameValue == null) throw new InvalidOperationException("The document has no file yet: use SaveAs2.");
			SaveCopy(FullNameValue);
			Saved = true;
		}

		public void SaveAs2(object FileName = null, object FileFormat = null, object LockComments = null, object Password = null,
			object AddToRecentFiles = null, object WritePassword = null, object ReadOnlyRecommended = null, object EmbedTrueTypeFonts = null,
			object SaveNativePictureFormat = null, object SaveFormsData = null, object SaveAsAOCELetter = null, object Encoding = null,
			object InsertLineBreaks = null, object AllowSubstitutions = null, object LineEnding = null, object AddBiDiMarks = null, object CompatibilityMode = null)
		{
			string Target = System.IO.Path.GetFullPath(FileName.ToString());
			if (FileFormat != null && (WdSaveFormat)Convert.ToInt32(FileFormat) == WdSaveFormat.wdFormatPDF)
			{
				MinimalPdf.Write(Target, this);
				return;
			}
			if (FileFormat != null && (WdSaveFormat)Convert.ToInt32(FileFormat) == WdSaveFormat.wdFormatRTF)
			{
				WriteRtf(Target, FullText);
			}
			else
			{
				SaveCopy(Target);
			}
			FullName = Target;
			Name = System.IO.Path.GetFileName(Target);
			Saved = true;
		}

		/// <summary>Plain text as an RTF file: one \par per paragraph.</summary>
		internal static void WriteRtf(string Target, string Text)
		{
			File.WriteAllText(Target, "{\\rtf1\\ansi " + Text.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}").Replace("\r", "\\par ") + "}");
		}

		/// <summary>Writes the document as a .docx: the file it was opened from, else its paragraphs.</summary>
		internal void SaveCopy(string Target)
		{
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Target));
			if (SourcePath != null && File.Exists(SourcePath))
			{
				if (!string.Equals(System.IO.Path.GetFullPath(SourcePath), System.IO.Path.GetFullPath(Target), StringComparison.OrdinalIgnoreCase))
					File.Copy(SourcePath, Target, true);
			}
			else
			{
				DocxReader.Write(this, Target);
			}
		}

		public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false,
			WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange Range = WdExportRange.wdExportAllDocument,
			int From = 1, int To = 1, WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false,
			bool KeepIRM = true, WdExportCreateBookmarks CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks,
			bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false, object FixedFormatExtClassPtr = null)
		{
			MinimalPdf.Write(OutputFileName, this);
		}

		/// <summary>Prints to the active printer: the stand-in records the job and the printer.</summary>
		public void PrintOut(object Background = null, object Append = null, object Range = null, object OutputFileName = null)
		{
			string Job = Name;
			if (MailMerge.DataSource.RecordCount > 0) Job += "#" + (int)MailMerge.DataSource.ActiveRecord;
			Application.PrintedJobs.Add(Job + " on " + Application.ActivePrinter);
		}

		public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
		{
			Application.Documents.Remove(this);
		}

		void IPersistFile.Save(string pszFileName, bool fRemember)
		{
			SaveCopy(System.IO.Path.GetFullPath(pszFileName));
			if (fRemember)
			{
				FullName = System.IO.Path.GetFullPath(pszFileName);
				Name = System.IO.Path.GetFileName(pszFileName);
				Saved = true;
			}
		}
		void IPersistFile.GetClassID(out Guid pClassID) => pClassID = Guid.Empty;
		int IPersistFile.IsDirty() => Saved ? 1 : 0;
		void IPersistFile.Load(string pszFileName, int dwMode) => throw new NotSupportedException();
		void IPersistFile.SaveCompleted(string pszFileName) { }
		void IPersistFile.GetCurFile(out string ppszFileName) => ppszFileName = FullName;
	}

	public class PageSetup
	{
		public float PageWidth { get; set; } = 595.3f;
		public float PageHeight { get; set; } = 841.9f;
		public float TopMargin { get; set; } = 72;
		public float BottomMargin { get; set; } = 72;
		public float LeftMargin { get; set; } = 72;
		public float RightMargin { get; set; } = 72;
	}

	/// <summary>A mail merge main document: its data source is a CSV file (header line, one record a line).</summary>
	public class MailMerge
	{
		public MailMergeDataSource DataSource { get; } = new MailMergeDataSource();
		public WdMailMergeState State => DataSource.RecordCount > 0 ? WdMailMergeState.wdMainAndDataSource : WdMailMergeState.wdNormalDocument;
		public bool ViewMailMergeFieldCodes { get; set; }
		public void OpenDataSource(string Name, object Format = null, object ConfirmConversions = null, object ReadOnly = null)
		{
			string[] Lines = File.ReadAllLines(Name).Where(L => L.Length > 0).ToArray();
			DataSource.Name = Name;
			DataSource.FieldNames = Lines[0].Split(',');
			DataSource.Records = Lines.Skip(1).Select(L => L.Split(',')).ToList();
			DataSource.ActiveRecord = (WdMailMergeActiveRecord)1;
		}
	}

	public class MailMergeDataSource
	{
		public string Name { get; internal set; }
		internal string[] FieldNames = new string[0];
		internal List<string[]> Records = new List<string[]>();
		public int RecordCount => Records.Count;
		private int Active;
		/// <summary>1-based; also takes the WdMailMergeActiveRecord moves.</summary>
		public WdMailMergeActiveRecord ActiveRecord
		{
			get => (WdMailMergeActiveRecord)Active;
			set
			{
				switch (value)
				{
					case WdMailMergeActiveRecord.wdFirstRecord: Active = 1; break;
					case WdMailMergeActiveRecord.wdLastRecord: Active = RecordCount; break;
					case WdMailMergeActiveRecord.wdNextRecord: Active = Math.Min(Active + 1, RecordCount); break;
					case WdMailMergeActiveRecord.wdPreviousRecord: Active = Math.Max(Active - 1, 1); break;
					default: Active = (int)value; break;
				}
			}
		}
		/// <summary>The value of a field of the active record.</summary>
		public string this[string Field] => Records[Active - 1][Array.IndexOf(FieldNames, Field)];
	}
}
