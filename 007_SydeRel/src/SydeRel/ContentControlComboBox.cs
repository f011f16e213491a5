/*
 * Wraps a Word combo box content control and turns it into one PDF choice field described in JSON.
 * The field carries the Combo and Sort flags and the dropdown entry texts as options. It has a
 * single widget annotation on the control's page, anchored top-left, with the control's position
 * and size.
 */
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;


namespace SydeRel
{
	/// <summary>
	/// Represents a Combo box custom control from MS Word
	/// </summary>
	class ContentControlComboBox : ContentControl
	{
		/// <summary>
		/// Default constructor. Set default size for simplify usage in application
		/// </summary>
		public ContentControlComboBox(Word.ContentControl Control) : base(Control)
		{
			// These defaults become the width and height in the annotation Rect.
			Width = 80;
			Height = 15;
		}

		public override List<SimpleJSON.JSONObject> GetPDFRepresentation()
		{
			List<SimpleJSON.JSONObject> JList = new List<SimpleJSON.JSONObject>();

			SimpleJSON.JSONObject Annotation = new SimpleJSON.JSONObject();
			Annotation.Add(@"Page", Page);
			Annotation.Add(@"Anchor", @"TopLeft");
			Annotation.Add(@"Rect", new SimpleJSON.JSONArray() { Left, Top, Width, Height });
			SimpleJSON.JSONArray Flags = new SimpleJSON.JSONArray()
			{
				"Combo",
				"Sort"
			};
			SimpleJSON.JSONArray Options = new SimpleJSON.JSONArray();
			// Options follow the entry order in Word; an empty dropdown yields an empty Options
			// array.
			foreach (Word.ContentControlListEntry Entry in Control.DropdownListEntries)
			{
				Options.Add(Entry.Text);
			}
			SimpleJSON.JSONObject O = new SimpleJSON.JSONObject();
			O.Add(@"Type", @"Choice");
			O.Add(@"Flags", Flags);
			O.Add(@"Options", Options);
			O.Add(@"Annotation", new SimpleJSON.JSONArray() { Annotation });
			JList.Add(O);

			return JList;
		}
	}
}
