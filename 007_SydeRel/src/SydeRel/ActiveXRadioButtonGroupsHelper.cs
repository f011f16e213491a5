/*
 * Collects radio buttons in one lazily created shared helper and turns them into PDF radio fields,
 * one per group name. Buttons stay in the list until Clear is called, so a later export must clear
 * it first. GetPDFRepresentation groups buttons by GroupName and builds each field's annotations,
 * options and value from the group's members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tools = Microsoft.Office.Tools.Word;
using Word = Microsoft.Office.Interop.Word;

using SimpleJSON;

namespace SydeRel
{
    class ActiveXRadioButtonGroupsHelper : ActiveXControl
    {
        /// <summary>
        /// Backing field for Instance, created on the first read and reused by every later read.
        /// </summary>
        private static ActiveXRadioButtonGroupsHelper InternalInstance;
        public ActiveXRadioButtonGroupsHelper() : base(null, false) { }

        public static ActiveXRadioButtonGroupsHelper Instance
        {
            get
            {
                if (InternalInstance == null)
                    InternalInstance = new ActiveXRadioButtonGroupsHelper();

                return InternalInstance;
            }
        }

        List<ActiveXRadioButton> RadioButtons { get; set; } = new List<ActiveXRadioButton>();

        public void AddRadioButton(ActiveXRadioButton RadioButton)
        {
            RadioButtons.Add(RadioButton);
        }

        public void Clear()
        {
            RadioButtons.Clear();
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            var annotations = new List<JSONObject>();

            // GroupBy keeps the order in which each group name first appears, so fields come out
            // in the order their first buttons were added.
            foreach (var radiobuttongroup in RadioButtons.GroupBy(c => c.GroupName))
            {
                //prepare the annotation arrays and the value
                var An = new JSONArray();
                var Options = new JSONArray();
                string Value = null;

                foreach (ActiveXRadioButton rb in radiobuttongroup)
                {
                    //prepare the annotation for the button
                    var n = new JSONObject();
                    n["Page"] = rb.Page;
                    n["Anchor"] = "TopLeft";
                    // Centres a 10-point box on the button's height and, for inlined buttons,
                    // moves it down by the gap between line height and button height; Top 100 and
                    // Height 14 give 102, and inlined with LineHeight 18 give 106.
                    var top = rb.Top + (rb.Height - 10f) / 2f + (rb.Inlined ? rb.LineHeight - rb.Height : 0);
                    n["Rect"] = new JSONArray { rb.Left, top, 10, 10 };
                    An.Add(n);

                    //prepare the option string
                    Options.Add(rb.OLE.Object.Name);

                    //get the state of the radio button
                    if (rb.OLE.Object.Value)
                        Value = rb.OLE.Object.Name;
                }

                var js = new JSONObject();
                js["Type"] = "Button";
                js["Name"] = radiobuttongroup.Key;
                // When no button is set, Value stays null and the field is written without a Value
                // key.
                if (!string.IsNullOrWhiteSpace(Value))
                    js["Value"] = Value;
                js["Flags"] = new JSONArray { "Radio", "NoToggleToOff" };
                js["Annotation"] = An;
                js["Options"] = Options;

                annotations.Add(js);
            }

            return annotations;
        }

        public override void Hide()
        {
        }

        public override void Show()
        {
        }
    }
}
