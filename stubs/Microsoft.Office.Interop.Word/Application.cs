// Stand-in for Word's Application, Documents, Window, Selection and the small host objects the
// add-in reaches through them (Microsoft.Office.Interop.Word). No Word here: a plain in-memory
// model. A host example or a test creates the Application, opens or adds documents, and plays the
// user (selection, dialogs answered through Core's FileDialog.Answer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
	public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);
	public delegate void ApplicationEvents4_DocumentChangeEventHandler();

	public class Application
	{
		private static int NextHwnd = 0x1000;
		private readonly Dictionary<MsoFileDialogType, FileDialog> Dialogs = new Dictionary<MsoFileDialogType, FileDialog>();

		public Application()
		{
			Documents = new Documents(this);
		}

		public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
		public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;

		public Documents Documents { get; }
		public ProtectedViewWindows ProtectedViewWindows { get; } = new ProtectedViewWindows();
		public Document ActiveDocument => Documents.Active ?? throw new InvalidOperationException("No document is open.");
		public Window ActiveWindow => ActiveDocument.ActiveWindow;
		public Selection Selection => ActiveWindow.Selection;
		public Windows Windows => new Windows(Documents.Items.Select(D => D.ActiveWindow));
		/// <summary>The last protected view window opened; as in Word, an error when none is open.</summary>
		public ProtectedViewWindow ActiveProtectedViewWindow => ProtectedViewWindows.Count > 0
			? ProtectedViewWindows[ProtectedViewWindows.Count]
			: throw new COMException("This command is not available because no document is open in Protected View.");
		/// <summary>The printer Word prints to; Word takes a printer's name.</summary>
		public string ActivePrinter { get; set; } = "Default Printer";
		public bool ScreenUpdating { get; set; } = true;
		public bool Visible { get; set; } = true;
		public string Name => "Microsoft Word";
		public string Version { get; set; } = "16.0";
		public string Build { get; set; } = "16.0.18925";
		public int Language { get; set; } = (int)WdLanguageID.wdEnglishUS;
		public LanguageSettings LanguageSettings { get; } = new LanguageSettings();
		public CommandBars CommandBars { get; } = new CommandBars();
		public COMAddIns COMAddIns { get; } = new COMAddIns();
		public AddIns AddIns { get; } = new AddIns();
		public UndoRecord UndoRecord { get; } = new UndoRecord();
		public WdWindowState WindowState { get; set; } = WdWindowState.wdWindowStateMaximize;
		/// <summary>What PrintOut sent to the printer: one entry per printed document or record, with the printer.</summary>
		public List<string> PrintedJobs { get; } = new List<string>();

		public FileDialog get_FileDialog(MsoFileDialogType Type)
		{
			if (!Dialogs.TryGetValue(Type, out FileDialog Dialog))
			{
				Dialogs[Type] = Dialog = new FileDialog(Type);
			}
			return Dialog;
		}

		public void ScreenRefresh() { }
		public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null) => Documents.Items.Clear();

		internal int NewHwnd() => NextHwnd++;
		internal void RaiseSelectionChange(Selection Sel) => WindowSelectionChange?.Invoke(Sel);
		internal void RaiseDocumentChange() => DocumentChange?.Invoke();
	}

	public class Documents : IEnumerable
	{
		private readonly Application Application;
		internal readonly List<Document> Items = new List<Document>();
		internal Document Active;

		internal Documents(Application Application) { this.Application = Application; }

		public int Count => Items.Count;
		public Document this[object Index] => Index is int I ? Items[I - 1] : Items.First(D => D.Name == Index.ToString() || D.FullName == Index.ToString());

		public Document Add(object Template = null, object NewTemplate = null, object DocumentType = null, object Visible = null)
		{
			return Activate(new Document(Application, null));
		}

		/// <summary>Opens a .docx (or any file: only a .docx gives content).</summary>
		public Document Open(object FileName, object ConfirmConversions = null, object ReadOnly = null, object AddToRecentFiles = null,
			object PasswordDocument = null, object PasswordTemplate = null, object Revert = null, object WritePasswordDocument = null,
			object WritePasswordTemplate = null, object Format = null, object Encoding = null, object Visible = null)
		{
			string Path = System.IO.Path.GetFullPath(FileName.ToString());
			if (!File.Exists(Path)) throw new FileNotFoundException(Path);
			return Activate(new Document(Application, Path));
		}

		private Document Activate(Document Document)
		{
			Items.Add(Document);
			Active = Document;
			Application.RaiseDocumentChange();
			return Document;
		}

		internal void Remove(Document Document)
		{
			Items.Remove(Document);
			if (Active == Document) Active = Items.LastOrDefault();
			Application.RaiseDocumentChange();
		}

		public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
	}

	public class Window
	{
		internal Window(Document Document)
		{
			this.Document = Document;
			Hwnd = Document.Application.NewHwnd();
			Selection = new Selection(this);
		}

		public Document Document { get; }
		public int Hwnd { get; }
		public Selection Selection { get; }
		public View View { get; } = new View();
		public WdWindowState WindowState { get; set; } = WdWindowState.wdWindowStateMaximize;
		public string Caption => Document.Name;
		/// <summary>The object last scrolled into view (a Range or Shape).</summary>
		public object ScrolledInto { get; private set; }
		public void ScrollIntoView(object obj, object Start = null) => ScrolledInto = obj;
		public void Activate() => Document.Activate();
	}

	public class Windows : IEnumerable
	{
		private readonly List<Window> Items;
		internal Windows(IEnumerable<Window> Items) { this.Items = Items.ToList(); }
		public int Count => Items.Count;
		public Window this[int Index] => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class View
	{
		public bool ShowFieldCodes { get; set; }
		public WdViewType Type { get; set; } = WdViewType.wdPrintView;
	}

	/// <summary>A file open read-only in protected view (the user plays opening one).</summary>
	public class ProtectedViewWindow
	{
		private readonly ProtectedViewWindows Windows;
		internal ProtectedViewWindow(ProtectedViewWindows Windows, string Path)
		{
			this.Windows = Windows;
			SourcePath = System.IO.Path.GetDirectoryName(Path);
			SourceName = System.IO.Path.GetFileName(Path);
		}
		public string SourcePath { get; }
		public string SourceName { get; }
		public void Close() => Windows.Items.Remove(this);
	}

	public class ProtectedViewWindows : IEnumerable
	{
		internal readonly List<ProtectedViewWindow> Items = new List<ProtectedViewWindow>();
		public int Count => Items.Count;
		public ProtectedViewWindow this[int Index] => Items[Index - 1];
		public ProtectedViewWindow Open(string FileName)
		{
			var Window = new ProtectedViewWindow(this, System.IO.Path.GetFullPath(FileName));
			Items.Add(Window);
			return Window;
		}
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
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

	/// <summary>Groups changes into one undo step; records the names of the steps taken.</summary>
	public class UndoRecord
	{
		public List<string> Records { get; } = new List<string>();
		public bool IsRecordingCustomRecord { get; private set; }
		public string CustomRecordName { get; private set; }
		public void StartCustomRecord(string Name = null)
		{
			IsRecordingCustomRecord = true;
			CustomRecordName = Name;
		}
		public void EndCustomRecord()
		{
			if (IsRecordingCustomRecord) Records.Add(CustomRecordName);
			IsRecordingCustomRecord = false;
		}
	}

	/// <summary>The current selection of a window: a range the user (or the code) selected, or a shape.</summary>
	public class Selection : Range
	{
		private readonly Window Window;

		internal Selection(Window Window) : base(Window.Document, 0, 0) { this.Window = Window; }

		public Range Range => new Range(Document, Start, End);
		public WdSelectionType Type => SelectedShape != null ? WdSelectionType.wdSelectionShape
			: SelectedInlineShape != null ? WdSelectionType.wdSelectionInlineShape
			: Start == End ? WdSelectionType.wdSelectionIP : WdSelectionType.wdSelectionNormal;
		public Shape SelectedShape { get; private set; }
		public InlineShape SelectedInlineShape { get; private set; }
		public ShapeRange ShapeRange => new ShapeRange(SelectedShape == null ? new Shape[0] : new[] { SelectedShape });

		/// <summary>Moves the selection and tells the application, as Word does when the user clicks.</summary>
		public void SetRange(int Start, int End)
		{
			SelectedShape = null;
			SelectedInlineShape = null;
			this.Start = Start;
			this.End = End;
			Document.Application.RaiseSelectionChange(this);
		}

		internal void SelectShape(Shape Shape)
		{
			SetRange(Shape.Anchor.Start, Shape.Anchor.Start);
			SelectedShape = Shape;
		}

		internal void SelectInlineShape(InlineShape Shape)
		{
			SetRange(Shape.Range.Start, Shape.Range.End);
			SelectedInlineShape = Shape;
		}

		public new Range GoTo(object What = null, object Which = null, object Count = null, object Name = null)
		{
			Range Target = base.GoTo(What, Which, Count, Name);
			SetRange(Target.Start, Target.End);
			return Target;
		}
	}
}
