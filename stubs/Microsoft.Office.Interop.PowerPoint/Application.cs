// Stand-in for the PowerPoint application object (Microsoft.Office.Interop.PowerPoint): no
// PowerPoint here. A host example or a test creates it, opens a .pptx through Presentations.Open
// and hands it to the add-in; the add-in and COM add-in lists, UI language, window state and
// build are plain values the host sets.
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
	public class Application
	{
		public Application() { Presentations = new Presentations(this); }

		public Presentations Presentations { get; }
		/// <summary>The presentation opened last (null before any is open).</summary>
		public Presentation ActivePresentation { get; internal set; }
		public AddIns AddIns { get; } = new AddIns();
		public COMAddIns COMAddIns { get; } = new COMAddIns();
		public LanguageSettings LanguageSettings { get; } = new LanguageSettings();
		/// <summary>No document opens in protected view here.</summary>
		public object ActiveProtectedViewWindow => null;
		public PpWindowState WindowState { get; set; } = PpWindowState.ppWindowNormal;
		public string Build { get; set; } = "0";
	}

	public class Presentations : IEnumerable
	{
		private readonly Application Application;
		private readonly List<Presentation> Items = new List<Presentation>();

		internal Presentations(Application application) { Application = application; }

		public int Count => Items.Count;

		/// <summary>Opens a .pptx file and makes it the active presentation.</summary>
		public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
		{
			Presentation presentation = new Presentation(FileName);
			Items.Add(presentation);
			Application.ActivePresentation = presentation;
			return presentation;
		}

		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	/// <summary>A document-level add-in (.ppam) known to PowerPoint.</summary>
	public class AddIn
	{
		public string Name { get; set; }
		public MsoTriState Loaded { get; set; } = MsoTriState.msoFalse;
	}

	public class AddIns : IEnumerable
	{
		public List<AddIn> Items { get; } = new List<AddIn>();
		public int Count => Items.Count;
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}
}
