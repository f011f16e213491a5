/*
 * Wraps a Word ActiveX text box so it can be blanked out in the document and later restored, and
 * describes it as a JSON text form field for a PDF step. Hide stores the text, colours, border
 * style and special effect, then overwrites them with empty, white, flat values. Show must follow
 * Hide, since it writes back whatever Hide stored. GetPDFRepresentation reads the live control
 * properties plus the page and rectangle from the base class.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using SimpleJSON;
using Microsoft.Office.Interop.Word;

namespace SydeRel
{
    class ActiveXTextBox : ActiveXControl
    {
        /// <summary>
        /// Filled by Hide, and also used as the PDF value once Hide has emptied the live text.
        /// </summary>
        private string OriginalText;
        private int OriginalBorderColor;
        private int OriginalBackColor;
        private int OriginalBorderStyle;
        private int OriginalSpecialEffect;

        public ActiveXTextBox (Microsoft.Office.Interop.Word.OLEFormat OLE, bool Inlined) : base (OLE, Inlined)
        {
        }

        public override void Hide()
        {
            OriginalText = OLE.Object.Text;
            OriginalBorderColor = OLE.Object.BorderColor;
            OriginalBackColor = OLE.Object.BackColor;
            OriginalBorderStyle = OLE.Object.BorderStyle;
            OriginalSpecialEffect = OLE.Object.SpecialEffect;
            OLE.Object.Text = "";
            // OLE colour 0xFFFFFF is white.
            OLE.Object.BorderColor = 0xFFFFFF;
            OLE.Object.BackColor = 0xFFFFFF;
            OLE.Object.BorderStyle = 0;                   // Hides the borders.
            OLE.Object.SpecialEffect = 0;             // Makes the field flat.
            base.Hide();
        }

        public override void Show()
        {
            OLE.Object.Text = OriginalText;
            OLE.Object.BorderColor = OriginalBorderColor;
            OLE.Object.BackColor = OriginalBackColor;
            OLE.Object.BorderStyle = OriginalBorderStyle;
            OLE.Object.SpecialEffect = OriginalSpecialEffect;
            base.Show();
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            var fields = new List<JSONObject>();

            // Define the annotation rectangle.
            JSONObject ann = new JSONObject();
            ann.Add("Page", Page);
            ann.Add("Anchor", "TopLeft");
            ann.Add("Rect", new JSONArray { Left, Top, Width, Height });

            // Flags
            JSONArray flags = new JSONArray();
            // ScrollBars 0 means no scroll bars, so the PDF field is marked not to scroll.
            if (OLE.Object.ScrollBars == 0)
            {
                flags.Add("DoNotScroll");
            }
            if (OLE.Object.MultiLine)
            {
                flags.Add("Multiline");
            }
            // Any non-blank password character makes the PDF field mask its input.
            if (!String.IsNullOrWhiteSpace(OLE.Object.PasswordChar))
            {
                flags.Add("Password");
            }

            // Define the form field.
            JSONObject field = new JSONObject();
            field.Add("Type", "Text");
            field.Add("Name", OLE.Object.Name);
            field.Add("Flags", flags);

            // Other TextAlign values, such as 1 for left, add no Quadding and leave the PDF
            // default.
            if (OLE.Object.TextAlign == 2)
            {
                // Center aligned text.
                field.Add("Quadding", "Center");
            }
            else if (OLE.Object.TextAlign == 3)
            {
                // Right aligned text.
                field.Add("Quadding", "Right");
            }

            if (OLE.Object.BackStyle == 1)
            {
                // Opaque
                var color = ColorTranslator.FromOle(OLE.Object.BackColor);
                // FromOle reads the int in OLE blue-green-red byte order, so 0x0000FF becomes red
                // before it is written as hex.
                field.Add("BackgroundColor", ColorConverterExtensions.ToHexString(color));
            }

            if (OLE.Object.BorderStyle == 1)
            {
                // Create bounding box.
                field.Add("Border", 1);
                var color = ColorTranslator.FromOle(OLE.Object.BorderColor);
                field.Add("BorderColor", ColorConverterExtensions.ToHexString(color));
            }
            // While hidden the live text is empty, so a box that held "abc" before Hide still
            // exports "abc".
            field.Add("Value", String.IsNullOrWhiteSpace(OLE.Object.Text) ? OriginalText : OLE.Object.Text);
            field.Add("Annotation", new JSONArray { ann });

            // Set the text box length.
            if (OLE.Object.MaxLength != 0)
            {
                // MaxLength 0 means no limit, so MaxLen is only written when a limit is set.
                field.Add("MaxLen", OLE.Object.MaxLength);
            }
            // One control yields exactly one field.
            fields.Add(field);
            return fields;
        }
    }
}
