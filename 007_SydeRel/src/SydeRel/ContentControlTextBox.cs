/*
 * Wraps a Word text content control and describes it as one PDF text field in JSON. The field has
 * a single widget annotation on the control's page, anchored at its top-left corner and sized from
 * Width and Height.
 */
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;


namespace SydeRel
{
	/// <summary>
	/// Represents a Text box custom control from MS Word 
	/// </summary>
	class ContentControlTextBox : ContentControl
	{
		/// <summary>
		/// Default constructor. Set default size for simplify usage in application
		/// </summary>
		public ContentControlTextBox(Word.ContentControl Control) : base(Control)
		{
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
			// DoNotScroll is always set, so input is limited to what fits inside the box.
			SimpleJSON.JSONArray Flags = new SimpleJSON.JSONArray()
			{
				@"DoNotScroll"
			};
			// Multiline is added only for plain text controls whose MultiLine is on. Other control
			// types stay single-line.
			if (Control.Type == Word.WdContentControlType.wdContentControlText && Control.MultiLine)
			{
				Flags.Add(@"Multiline");
			}

			SimpleJSON.JSONObject O = new SimpleJSON.JSONObject();
			O.Add(@"Type", @"Text");
			O.Add(@"Flags", Flags);
			O.Add(@"Annotation", new SimpleJSON.JSONArray() { Annotation });
			JList.Add(O);

			return JList;
		}
	}
}
