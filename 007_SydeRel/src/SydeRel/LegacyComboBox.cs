/*
 * Wraps a legacy Word drop-down form field as a PDF choice field with combo and sort flags and a
 * fixed 80 by 15 point size. The field carries the drop-down's entries as options and its current
 * entry as the value. Page and position come from the LegacyControl base, which is built from the
 * control's range.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using SimpleJSON;

namespace SydeRel
{
    class LegacyComboBox : LegacyControl
    {
        private Word.DropDown DropDown;
        private string Name;

        public LegacyComboBox(Word.DropDown DropDown, string Name, Word.Range ControlRange) : base(ControlRange)
        {
            this.DropDown = DropDown;
            this.Name = Name;
            // The size is fixed and is not measured from the document.
            this.Width = 80;
            this.Height = 15;
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            var annotations = new List<JSONObject>();

            //prepare the annotation for the control
            var n = new JSONObject();
            n["Page"] = Page;
            n["Anchor"] = "TopLeft";
            n["Rect"] = new JSONArray { Left, Top, Width, Height };

            var flags = new JSONArray()
            {"Combo", "Sort"};

            var options = new JSONArray();
            // This stays empty when no entry's index matches the drop-down's Value.
            var value = "";
            // Options keep the drop-down's entry order; an empty list yields an empty Options
            // array. Value is the entry shown, whose 1-based index the drop-down's Value holds.
            foreach (Word.ListEntry entry in this.DropDown.ListEntries)
            {
                options.Add(entry.Name);
                if (entry.Index == this.DropDown.Value) value = entry.Name;
            }

            var An = new JSONObject();
            An["Type"] = "Choice";
            An["Name"] = this.Name;
            An["Flags"] = flags;
            An["Options"] = options;
            An["Value"] = value;
            An["Annotation"] = new JSONArray { n };

            annotations.Add(An);

            return annotations;
        }
    }
}
