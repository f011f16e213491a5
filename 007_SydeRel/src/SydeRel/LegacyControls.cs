/*
 * Describes legacy Word text inputs and check boxes as PDF form field definitions in JSON. Each
 * constructor fixes the field's size and passes its range to the base class. GetPDFRepresentation
 * returns a one-element list holding the field with a single annotation. That annotation's
 * rectangle is Left, Top, Width, Height, anchored at the top left of its page.
 */
using Microsoft.Office.Interop.Word;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeRel
{
    class LegacyTextBox : LegacyControl
    {
        TextInput TextInput;
        string Name;

        public LegacyTextBox(TextInput TextInput, string Name, Range ControlRange) : base(ControlRange)
        {
            this.TextInput = TextInput;
            this.Name = Name;
            // Text boxes are at least 30 wide: a TextInput width of 0 gives 30, and one of 120
            // gives 120.
            Width = Math.Max(30, TextInput.Width);
            Height = 15;
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            List<JSONObject> res = new List<JSONObject>();

            JSONObject annotation = new JSONObject()
            {
                { "Page", Page },
                { "Anchor", "TopLeft" },
                { "Rect", new JSONArray() { Left, Top, Width, Height  } }
            };
            res.Add(new JSONObject()
            {
                { "Type", "Text" },
                { "Name", Name },
                { "Flags", new JSONArray() { "DoNotScroll" } },
                { "Annotation", new JSONArray() { annotation } }
            });
            return res;
        }
    }

    class LegacyCheckBox : LegacyControl
    {
        const int CheckSideLength = 13;
        CheckBox CheckBox;
        string Name;

        public LegacyCheckBox(CheckBox CheckBox, string Name, Range ControlRange) : base(ControlRange)
        {
            this.CheckBox = CheckBox;
            this.Name = Name;
            // Check boxes are a fixed 13 by 13 square whatever the Word field's own size.
            Width = CheckSideLength;
            Height = CheckSideLength;
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            List<JSONObject> res = new List<JSONObject>();

            JSONObject annotation = new JSONObject()
            {
                { "Page", Page },
                { "Anchor", "TopLeft" },
                { "Rect", new JSONArray() { Left, Top, Width, Height  } }
            };
            res.Add(new JSONObject()
            {
                { "Type", "Button" },
                { "Name", Name },
                { "Flags", new JSONArray() {} },
                { "Value", CheckBox.Value },
                { "Annotation", new JSONArray() { annotation } }
            });
            return res;
        }
    }
}
