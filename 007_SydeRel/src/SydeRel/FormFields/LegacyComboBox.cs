/*
 * Represents a legacy Word drop-down form field as a PDF choice field with one widget, listing
 * every entry as an option and giving the selected entry's name as the value.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace SydeRel.FormFields
{
    internal class LegacyComboBox : LegacyControl
    {
        private Microsoft.Office.Interop.Word.DropDown DropDown;
        private string Name;

        public LegacyComboBox(Microsoft.Office.Interop.Word.DropDown DropDown, string Name, Microsoft.Office.Interop.Word.Range ControlRange) : base(ControlRange)
        {
            this.DropDown = DropDown;
            this.Name = Name;
            // 80 by 15 points is the default size; CollectLegacyControls may replace the width.
            this.Width = 80;
            this.Height = 15;
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            List<JSONObject> Annotations = new List<JSONObject>();

            JSONObject Annot = new JSONObject
            {
                ["P"] = Page,
                ["Subtype"] = "Widget",
                ["Rect"] = new JSONArray { Left, Top, Width, Height }
            };

            // Field flags are given as name strings.
            JSONArray Ff = new JSONArray
            {
                "ReadOnly",
                "Options"
            };

            JSONArray Opt = new JSONArray();
            // The selected entry is found by comparing each entry's Index with DropDown.Value, and
            // if none matches the value stays empty. Example: entries A, B and C with indexes 1, 2
            // and 3 and a Value of 2 give Opt [A, B, C] and V "B".
            int SelectedIndex = DropDown.Value;
            string Selected = "";
            foreach (Microsoft.Office.Interop.Word.ListEntry Entry in DropDown.ListEntries)
            {
                Opt.Add(Entry.Name);
                if (Entry.Index == SelectedIndex)
                {
                    Selected = Entry.Name;
                }
            }

            JSONObject Widget = new JSONObject
            {
                ["FT"] = "Ch",
                ["TU"] = AlternativeText,
                ["T"] = Name,
                ["Ff"] = Ff,
                ["Opt"] = Opt,
                ["V"] = Selected,
                ["Kids"] = new JSONArray { Annot }
            };

            Annotations.Add(Widget);
            return Annotations;
        }
    }
}
