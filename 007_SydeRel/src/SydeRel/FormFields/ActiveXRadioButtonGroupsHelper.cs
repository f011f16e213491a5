/*
 * Gathers radio buttons in one shared instance and turns them into PDF radio-button fields, one
 * per group name. Callers add buttons through AddRadioButton, call GetPDFRepresentation, and use
 * Clear to empty the list between runs. Each field has a widget kid per button placed as a square,
 * the button captions as options, and the caption of the button that is on as its value.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;

namespace SydeRel.FormFields
{
    internal class ActiveXRadioButtonGroupsHelper : ActiveXControl
    {
        List<ActiveXRadioButton> RadioButtons = new List<ActiveXRadioButton>();
        /// <summary>
        /// Created on first read of Instance and reused afterwards, so buttons added from anywhere
        /// collect in one list until Clear.
        /// </summary>
        private static ActiveXRadioButtonGroupsHelper InternalInstance;


        public static ActiveXRadioButtonGroupsHelper Instance
        {
            get
            {
                if (InternalInstance == null)
                {
                    InternalInstance = new ActiveXRadioButtonGroupsHelper();
                }
                return InternalInstance;
            }

        }

        public ActiveXRadioButtonGroupsHelper() : base(null, false)
        {
        }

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
            List<JSONObject> list = new List<JSONObject>();

            // GroupBy keeps the order in which each group name first appears and the order of
            // buttons within it, so kids and fg line up index for index.
            foreach (IGrouping<string, ActiveXRadioButton> groupedButtons in RadioButtons.GroupBy(c => c.GroupName))
            {


                JSONArray kids = new JSONArray();
                JSONArray fg = new JSONArray();
                string selected = null;

                foreach (ActiveXRadioButton button in groupedButtons)
                {

                    JSONObject kid = new JSONObject();
                    kid.Add(Names.Page, button.Page);
                    kid.Add(Names.SubType, Names.Widget);
                    // Centres the square vertically, e.g. Top 100, Height 20, side 12 gives 104;
                    // if inlined with LineHeight 24, another 4 gives 108.
                    float myTop = button.Top + ((button.Height - ActiveXRadioButton.CheckSideLength) / 2f) + (button.Inlined ? button.LineHeight - button.Height : 0);
                    kid.Add(Names.Rect, new JSONArray()
                    {
                        button.Left,
                        myTop,
                        ActiveXRadioButton.CheckSideLength,
                        ActiveXRadioButton.CheckSideLength
                    });
                    kids.Add(kid);
                    fg.Add(button.OLEObj.Caption);
                    if (button.OLEObj.Value)
                    {
                        // If several buttons in a group are on, the last one wins.
                        selected = button.OLEObj.Caption;
                    }
                }

                JSONObject root = new JSONObject();
                root.Add(Names.FieldType, Names.Btn);
                root.Add(Names.TU, AlternativeText);
                root.Add(Names.T, groupedButtons.Key);
                // No value is written when no button is on or the caption is blank.
                if (!string.IsNullOrWhiteSpace(selected))
                {
                    root.Add(Names.V, selected);
                }
                root.Add(Names.Ff, new JSONArray() { Ap.FflagNoToggleToOff, Ap.FflagRadioInUnison });
                root.Add(Names.Kids, kids);
                root.Add(Names.FG, fg);
                list.Add(root);
            }

            return list;
        }

    }
}
