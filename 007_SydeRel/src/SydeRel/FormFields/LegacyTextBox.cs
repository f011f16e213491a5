using SydeRel.WordControl;
using SimpleJSON;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.FormFields
{
    /// <summary>
    /// This class represents a text box that was inserted through a native dialog and uses a form field
    /// under the hood.
    /// </summary>
    class LegacyTextBox : LegacyControl
    {
        /// <summary>
        /// The text input field.
        /// </summary>
        Word.TextInput TextInput;

        /// <summary>
        /// The name of the field.
        /// </summary>
        string Name;

        /// <summary>
        /// Constructor, sets default values for width
        /// and height.
        /// </summary>
        /// <param name="TextInput">The input field.</param>
        /// <param name="Name">The name of the field.</param>
        /// <param name="ControlRange">The range of the control.</param>
        public LegacyTextBox(Word.TextInput TextInput, string Name, Word.Range ControlRange) : base(ControlRange)
        {
            // Both values are kept as given; the input's width is read once here, so later changes
            // to the field are not reflected.
            this.TextInput = TextInput;
            this.Name = Name;

            // Width and height
            this.Width = System.Math.Max(30, TextInput.Width);
            // Height is fixed at 15 for every legacy text box, while width is widened to at least
            // 30 so a zero or very narrow field still gets a usable rectangle.
            this.Height = 15;
        }

        /// <summary>
        /// Gets the representation in PDF format.
        /// </summary>
        /// <returns>Returns a list of JSON objects to describe the control.</returns>
        public override List<JSONObject> GetPDFRepresentation()
        {
            List<JSONObject> result = new List<JSONObject>();

            // The action carries the page and rectangle of the control, taken from the base class,
            // so its position must be set before this is called.
            JSONObject Action = new JSONObject()
            {
                { Strings.Page(), Page },
                { Strings.S(), Strings.URI() },
                { Strings.Rect(), new JSONArray(){ Left, Top, Width, Height } }
            };

            // The widget annotation uses the alternative text as its tooltip and the field name as
            // its identifier, and nests the action inside an array.
            JSONObject Annot = new JSONObject()
            {
                { Strings.Subtype(), Strings.Widget() },
                { Strings.TU(), AlternativeText },
                { Strings.T(), Name },
                { Strings.FF(), new JSONArray(){ Strings.StdF() } },
                { Strings.A(), new JSONArray(){ Action } }
            };

            result.Add(Annot);

            return result;
        }
    }
}
