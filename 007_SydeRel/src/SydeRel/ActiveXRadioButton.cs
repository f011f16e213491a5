/*
 * Wraps a Word ActiveX option button and keeps its group name. Inline buttons are hidden under a
 * blank white label and shown again by deleting that label, while floating buttons defer to the
 * base class. These buttons produce no PDF fields.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using SimpleJSON;

namespace SydeRel
{
    class ActiveXRadioButton : ActiveXControl
    {
        public const int CheckSideLength = 10;

        public Shape HideMask;

        public ActiveXRadioButton(OLEFormat OLE, bool Inlined) : base(OLE, Inlined)
        {
            // Get the group name
            GroupName = OLE.Object.GroupName;
            // A blank group name gets a fresh GUID, so ungrouped buttons never share a group.
            if (string.IsNullOrWhiteSpace(GroupName)) GroupName = System.Guid.NewGuid().ToString();
        }

        public string GroupName { get; }

        public override void Hide()
        {
            if (Inlined)
            {
                // The mask covers only the check area, CheckSideLength wide and LineHeight tall at
                // the button's Left and Top, and 16777215 is white.
                HideMask = OLE.Application.ActiveDocument.Shapes.AddOLEControl("Forms.Label.1", Left, Top,
                    CheckSideLength, LineHeight);
                HideMask.OLEFormat.Object.BackColor = 16777215;
                HideMask.OLEFormat.Object.Caption = "";
                HideMask.Width = CheckSideLength;
                HideMask.Height = LineHeight;
            }
            else
            {
                // Floating buttons are hidden by the base class, as the other floating controls.
                base.Hide();
            }
        }

        public override void Show()
        {
            if (Inlined)
                HideMask?.Delete();
            else
                base.Show();
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            var jaCollection = new List<JSONObject>();

            return jaCollection;
        }
    }
}
