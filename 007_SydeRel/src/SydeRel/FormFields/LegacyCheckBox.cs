/*
 * Represents a legacy Word check box form field as one PDF button field with a single widget
 * annotation; the field's value is the check box's current state.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace SydeRel.FormFields
{
    internal class LegacyCheckBox : LegacyControl
    {
        /// <summary>
        /// Width and height start as a 13-point square; CollectLegacyControls may widen it but
        /// never changes the height.
        /// </summary>
        const int CheckSideLength = 13;

        private Microsoft.Office.Interop.Word.CheckBox CheckBox;
        private string Name;

        public LegacyCheckBox(Microsoft.Office.Interop.Word.CheckBox CheckBox, string Name, Microsoft.Office.Interop.Word.Range ControlRange) : base(ControlRange)
        {
            this.CheckBox = CheckBox;
            this.Name = Name;
            this.Width = CheckSideLength;
            this.Height = CheckSideLength;
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            List<JSONObject> Annotations = new List<JSONObject>();
            // Rect lists left, top, width and height in that order, not two corner points.
            JSONObject Annot = new JSONObject
            {
                ["P"] = Page,
                ["Subtype"] = "Widget",
                ["Rect"] = new JSONArray { Left, Top, Width, Height }
            };

            JSONObject Widget = new JSONObject
            {
                ["FT"] = "Btn",
                ["TU"] = AlternativeText,
                ["T"] = Name,
                ["Ff"] = new JSONArray(),
                ["V"] = CheckBox.Value,
                ["Kids"] = new JSONArray { Annot }
            };
            Annotations.Add(Widget);

            return Annotations;
        }
    }
}
