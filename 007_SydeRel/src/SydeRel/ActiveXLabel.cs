/*
 * Wraps a Word ActiveX label so its text can be blanked and later restored, and exports it as one
 * read-only PDF text field. The saved caption and colour link Hide, Show and the export.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using SimpleJSON;

namespace SydeRel
{
    class ActiveXLabel : ActiveXControl
    {
        private string OriginalCaption;
        private int OriginalBackColor;

        public ActiveXLabel(OLEFormat OLE, bool Inlined)
            : base(OLE, Inlined)
        {
           var backColor = OLE.Object.BackColor;
        }

        public override void Hide()
        {
            // Saves the caption and back colour before blanking them and painting the background
            // white; Show depends on these saved values.
            OriginalCaption = OLE.Object.Caption; OLE.Object.Caption = ""; OriginalBackColor = OLE.Object.BackColor; OLE.Object.BackColor = 0xffffff; 
            base.Hide();
        }

        public override void Show()
        {
            // Restores the saved values, so it assumes Hide ran first.
            OLE.Object.Caption = OriginalCaption; OLE.Object.BackColor = OriginalBackColor;
            base.Show();
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            var Annotations = new List<JSONObject>();
            var Annotation = new JSONObject { { "Page", Page }, { "Anchor", "TopLeft" }, { "Rect", new JSONArray { Left, Top, Width, Height } } };
            // While hidden the caption is blank, so the saved caption is exported instead.
            var control = new JSONObject { { "Type", "Text" }, { "Name", OLE.Object.Name }, { "Flags", new JSONArray { "ReadOnly" } }, { "Value", string.IsNullOrWhiteSpace(OLE.Object.Caption) ? OriginalCaption : OLE.Object.Caption }, { "FontSize", (double)OLE.Object.Font.Size }, { "Annotation", new JSONArray { Annotation } } };
            Annotations.Add(control);
            return Annotations;
        }
    }
}
