/*
 * Wraps a Word content control as a read-only PDF text field that carries the control's current
 * text and font size, so the label appears as fixed text. One field object is returned, with one
 * widget on the control's page anchored top-left.
 */
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel
{
	/// <summary>
	/// Represents a Label content control from MS Word
	/// </summary>
	class ContentControlLabel : ContentControl
	{
		/// <summary>
		/// Default constructor. Set default size for simplify usage in application
		/// </summary>
		public ContentControlLabel(Word.ContentControl Control) : base(Control)
		{
			Width = 80;
			Height = 15;
		}

		/// <summary>
		/// Returns the PDF representation for this instance
		/// </summary>
		/// <returns>List of PDF widgets</returns>
		public override List<SimpleJSON.JSONObject> GetPDFRepresentation()
		{
			List<SimpleJSON.JSONObject> JList = new List<SimpleJSON.JSONObject>();

			SimpleJSON.JSONObject Annotation = new SimpleJSON.JSONObject();
			Annotation.Add(@"Page", Page);
			Annotation.Add(@"Anchor", @"TopLeft");
			Annotation.Add(@"Rect", new SimpleJSON.JSONArray() { Left, Top, Width, Height });

			SimpleJSON.JSONObject O = new SimpleJSON.JSONObject();
			O.Add(@"Type", @"Text");
			// ReadOnly keeps the exported text from being edited in the PDF form.
			O.Add(@"Flags", new SimpleJSON.JSONArray() { @"ReadOnly" });
			O.Add(@"Value", Control.Range.Text.ToString());
			// The font size is read from the control's range, so the field matches the size of the
			// document text.
			O.Add(@"FontSize", Control.Range.Font.Size);
			O.Add(@"Annotation", new SimpleJSON.JSONArray() { Annotation });
			JList.Add(O);

			return JList;
		}
	}
}
