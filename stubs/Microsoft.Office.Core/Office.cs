// Stand-in for the non-ribbon part of the Office shared type library (office.dll) that the
// add-ins call: COM add-in list, UI language, document properties, file dialog, command bars and
// the Mso* enums. In-memory objects; the host stand-ins create and fill them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
	public class COMAddIn
	{
		public string Description { get; set; }
		public string ProgId { get; set; }
		public bool Connect { get; set; }
		public object Object { get; set; }
	}

	public class COMAddIns : IEnumerable
	{
		public List<COMAddIn> Items { get; } = new List<COMAddIn>();
		public int Count => Items.Count;
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class LanguageSettings
	{
		/// <summary>LCID per language kind; msoLanguageIDUI defaults to English (1033).</summary>
		public Dictionary<MsoAppLanguageID, int> LanguageIDs { get; } = new Dictionary<MsoAppLanguageID, int> { { MsoAppLanguageID.msoLanguageIDUI, 1033 } };
		public int get_LanguageID(MsoAppLanguageID id) => LanguageIDs.TryGetValue(id, out int lcid) ? lcid : 1033;
		public int this[MsoAppLanguageID id] => get_LanguageID(id);
	}

	public class DocumentProperty
	{
		public string Name { get; set; }
		public object Value { get; set; }
		public MsoDocProperties Type { get; set; } = MsoDocProperties.msoPropertyTypeString;
		public void Delete() => Parent?.Items.Remove(this);
		internal DocumentProperties Parent;
	}

	public class DocumentProperties : IEnumerable
	{
		public List<DocumentProperty> Items { get; } = new List<DocumentProperty>();
		public int Count => Items.Count;
		[System.Runtime.CompilerServices.IndexerName("Property")]
		public DocumentProperty this[object Index] => Item(Index);
		public DocumentProperty Item(object Index)
		{
			if (Index is int i) return Items[i - 1];
			string name = Index.ToString();
			DocumentProperty found = Items.FirstOrDefault(p => p.Name == name);
			// Built-in properties exist in every document, so an unknown name reads as an empty one.
			return found ?? Add(name, false, MsoDocProperties.msoPropertyTypeString, "");
		}
		public DocumentProperty Add(string Name, bool LinkToContent, object Type = null, object Value = null, object LinkSource = null)
		{
			DocumentProperty property = new DocumentProperty { Name = Name, Value = Value, Parent = this };
			if (Type is MsoDocProperties type) property.Type = type;
			Items.Add(property);
			return property;
		}
		public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
	}

	public class FileDialogSelectedItems : IEnumerable
	{
		public List<string> Items { get; } = new List<string>();
		public int Count => Items.Count;
		public string Item(int Index) => Items[Index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	/// <summary>A dialog no one can answer here: Show returns the value of Answer (0 = cancelled).</summary>
	public class FileDialog
	{
		public FileDialog(MsoFileDialogType Type) { this.Type = Type; }
		public MsoFileDialogType Type { get; }
		public string Title { get; set; }
		public string InitialFileName { get; set; }
		public int FilterIndex { get; set; }
		public bool AllowMultiSelect { get; set; }
		public FileDialogSelectedItems SelectedItems { get; } = new FileDialogSelectedItems();
		public int Answer { get; set; }
		public int Show() => Answer;
		public void Execute() { }
	}

	public class CommandBars
	{
		/// <summary>Visibility per built-in control id; an id not listed is not visible.</summary>
		public Dictionary<string, bool> VisibleMso { get; } = new Dictionary<string, bool>();
		public bool GetVisibleMso(string idMso) => VisibleMso.TryGetValue(idMso, out bool visible) && visible;
		public void ExecuteMso(string idMso) { }
	}

	public enum MsoTriState { msoCTrue = 1, msoFalse = 0, msoTrue = -1, msoTriStateMixed = -2, msoTriStateToggle = -3 }

	public enum MsoShapeType
	{
		msoShapeTypeMixed = -2, msoAutoShape = 1, msoCallout = 2, msoChart = 3, msoComment = 4, msoFreeform = 5,
		msoGroup = 6, msoEmbeddedOLEObject = 7, msoFormControl = 8, msoLine = 9, msoLinkedOLEObject = 10,
		msoLinkedPicture = 11, msoOLEControlObject = 12, msoPicture = 13, msoPlaceholder = 14, msoTextEffect = 15,
		msoMedia = 16, msoTextBox = 17, msoScriptAnchor = 18, msoTable = 19, msoCanvas = 20, msoDiagram = 21,
		msoInk = 22, msoInkComment = 23, msoSmartArt = 24, msoSlicer = 25, msoWebVideo = 26, msoContentApp = 27,
		msoGraphic = 28, msoLinkedGraphic = 29
	}

	public enum MsoFileDialogType { msoFileDialogOpen = 1, msoFileDialogSaveAs = 2, msoFileDialogFilePicker = 3, msoFileDialogFolderPicker = 4 }

	public enum MsoDocProperties { msoPropertyTypeNumber = 1, msoPropertyTypeBoolean = 2, msoPropertyTypeDate = 3, msoPropertyTypeString = 4, msoPropertyTypeFloat = 5 }

	public enum MsoCTPDockPosition { msoCTPDockPositionLeft = 0, msoCTPDockPositionTop = 1, msoCTPDockPositionRight = 2, msoCTPDockPositionBottom = 3, msoCTPDockPositionFloating = 4 }

	public enum MsoCTPDockPositionRestrict { msoCTPDockPositionRestrictNone = 0, msoCTPDockPositionRestrictNoChange = 1, msoCTPDockPositionRestrictNoHorizontal = 2, msoCTPDockPositionRestrictNoVertical = 3 }

	public enum MsoAppLanguageID { msoLanguageIDInstall = 1, msoLanguageIDUI = 2, msoLanguageIDHelp = 3, msoLanguageIDExeMode = 4, msoLanguageIDUIPrevious = 5 }

	public enum MsoVerticalAnchor { msoAnchorTop = 1, msoAnchorTopBaseline = 2, msoAnchorMiddle = 3, msoAnchorBottom = 4, msoAnchorBottomBaseLine = 5 }

	public enum MsoHorizontalAnchor { msoAnchorNone = 1, msoAnchorCenter = 2 }

	public enum MsoTextOrientation { msoTextOrientationHorizontal = 1, msoTextOrientationUpward = 2, msoTextOrientationDownward = 3, msoTextOrientationVerticalFarEast = 4, msoTextOrientationVertical = 5 }

	public enum MsoAnimTriggerType { msoAnimTriggerNone = 0, msoAnimTriggerOnPageClick = 1, msoAnimTriggerWithPrevious = 2, msoAnimTriggerAfterPrevious = 3, msoAnimTriggerOnShapeClick = 4 }
}
