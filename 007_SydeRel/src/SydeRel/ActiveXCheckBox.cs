/*
 * Models a Word ActiveX check box for PDF export. Inline boxes are hidden by laying a blank white
 * label of CheckSideLength by LineHeight over their position. Floating boxes use the base class
 * closures instead. GetPDFRepresentation turns the box into one JSON button control with a single
 * square annotation.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel
{
    class ActiveXCheckBox : ActiveXControl
    {
        public const int CheckSideLength = 10;
        private Word.Shape HideMask;

        public ActiveXCheckBox(Word.OLEFormat OLE, bool Inlined) : base(OLE, Inlined) {}

        public override void Hide()
        {
            // Floating check boxes get no mask here, so Hide and Show leave them to the base class.
            if (Inlined)
            {
                // The mask covers only the width of the check square rather than the whole
                // control, and it is kept in HideMask so that Show can delete it.
                HideMask = OLE.Application.ActiveDocument.Shapes.AddOLEControl("Forms.Label.1", Left, Top, CheckSideLength, LineHeight);

                // Hide mask should be white.
                HideMask.OLEFormat.Object.BackColor = 0xFFFFFF;
                HideMask.OLEFormat.Object.Caption = "";

                HideMask.Width = CheckSideLength;
                HideMask.Height = LineHeight;
            }
            else
            {
                base.Hide();
            }
        }

        public override void Show()
        {
            if (Inlined)
            {
                HideMask?.Delete();
            }
            else
            {
                base.Show();
            }
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            List<JSONObject> RetVal = new List<JSONObject>();
            var Annot = new JSONObject();
            Annot.Add("Page", Page);
            Annot.Add("Anchor", "TopLeft");

            // Centers the square vertically within the control, and for inline boxes also shifts
            // it down by the gap between the control and the shared line height. Example: Top 100,
            // Height 14 and LineHeight 20, inline, gives 100 + 2 + 6 = 108; the same box floating
            // gives 102.
            float CommonTop = Top + ((Height - CheckSideLength) / 2) + (Inlined ? (LineHeight - Height) : 0);
            Annot.Add("Rect", new JSONArray { Left, CommonTop, CheckSideLength, CheckSideLength });
            var Control = new JSONObject();

            Control.Add("Type", "Button");
            Control.Add("Name", OLE.Object.Name);
            Control.Add("Style", AddinRibbon.SettingsReader.Instance.CheckBoxStyle.ToString());
            Control.Add("Flags", new JSONArray());

            // The Value key is written only for a checked box; unchecked boxes leave it out.
            if (OLE.Object.Value)
            {
                Control.Add("Value", true);
            }

            Control.Add("Annotation", new JSONArray { Annot });
            RetVal.Add(Control);

            return RetVal;
        }
    }
}
