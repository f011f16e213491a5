/*
 * Wraps a Word check box content control as one PDF button field in JSON. The field's value is the
 * control's range text, and its widget is a fixed-size square on the control's page, anchored
 * top-left.
 */
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel
{
	/// <summary>
	/// Represents a CheckBox custom control from MS Word. Must be a static 10x10 square
	/// </summary>
	class ContentControlCheckBox : ContentControl
	{
		/// <summary>
		/// Side length of the exported square; the widget always has this size, whatever Width and
		/// Height are.
		/// </summary>
		private const int CheckSideLength = 10;

		/// <summary>
		/// Default constructor. Set default size for simplify usage in application
		/// </summary>
		public ContentControlCheckBox(Word.ContentControl Control) : base(Control)
		{
			Width = 10;
			Height = 13;
		}

		public override List<SimpleJSON.JSONObject> GetPDFRepresentation()
		{
			List<SimpleJSON.JSONObject> JList = new List<SimpleJSON.JSONObject>();

			SimpleJSON.JSONObject Annotation = new SimpleJSON.JSONObject();
			Annotation.Add(@"Page", Page);
			Annotation.Add(@"Anchor", @"TopLeft");
			// Centers the square vertically within the control's height: with Height 13, the top
			// moves down by (13 - 10) / 2.
			Annotation.Add(@"Rect", new SimpleJSON.JSONArray() { Left, Top + ((Height - CheckSideLength) / 2), CheckSideLength, CheckSideLength });
			SimpleJSON.JSONObject O = new SimpleJSON.JSONObject();
			O.Add(@"Type", @"Button");
			O.Add(@"Flags", new SimpleJSON.JSONArray());
			// The field value is the control's current range text.
			O.Add(@"Value", Control.Range.Text.ToString());
			O.Add(@"Annotation", new SimpleJSON.JSONArray() { Annotation });
			JList.Add(O);

			return JList;
		}
	}
}
