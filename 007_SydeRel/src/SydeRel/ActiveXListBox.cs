/*
 * Wraps a Word ActiveX list box. The constructor copies each row's display text once, and
 * GetPDFRepresentation turns those rows, with the inherited page and geometry, into a single PDF
 * choice-field entry. Hiding and showing are left to the base class.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using SimpleJSON;

namespace SydeRel
{
    class ActiveXListBox : ActiveXControl
    {
        /// <summary>
        /// Zero-based column read from each row. It stays 0, the first column, when the control
        /// reports a TextColumn of zero or below.
        /// </summary>
        private int TextColumn;
        private List<string> Items = new List<string>();

        public ActiveXListBox(OLEFormat OLE, bool Inlined) : base(OLE, Inlined)
        {
            // Get the items
            if (OLE.Object.TextColumn > 0)
            {
                // The control numbers columns from 1 but List indexes from 0, so a TextColumn of 2
                // reads List[i, 1].
                TextColumn = OLE.Object.TextColumn - 1;
            }

            for (var i = 0; i < OLE.Object.ListCount; i++)
            {
                Items.Add(OLE.Object.List[i, TextColumn].ToString());
            }
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Show()
        {
            base.Show();
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            var jaCollection = new List<JSONObject>();

            // The widget rectangle is given as left, top, width, height, measured from the
            // top-left corner.
            var joJson = new JSONObject
            {
                {
                    "Page", Page
                },
                {"Anchor", "TopLeft"},
                {
                    "Rect", new JSONArray
                    {
                        Left, Top, Width, Height
                    }
                }
            };
            var jaFlags = new JSONArray
            {
                "Sort"
            };
            var jaOptions = new JSONArray();
            foreach (var st in Items) jaOptions.Add(st);

            var joChoice = new JSONObject();
            joChoice.Add("Type", "Choice");
            joChoice.Add("Name", OLE.Object.Name);
            joChoice.Add("Flags", jaFlags);
            joChoice.Add("Options", jaOptions);
            joChoice.Add("Annotation", new JSONArray() {joJson});
            jaCollection.Add(joChoice);

            return jaCollection;
        }
    }
}
