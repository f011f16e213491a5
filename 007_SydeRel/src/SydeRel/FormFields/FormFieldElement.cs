/*
 * Wraps a Word inline shape or floating shape that stands for a form element, so callers can read
 * and set its alternative text, select it in the document, and turn it into a FormControl placed
 * on its page. The inline variant always reports itself as ActiveX and measures its position from
 * its range. The floating variant carries its element type and is measured through
 * FormControl.GetShapeTopLeft. Both copy the alternative text, size and page number onto the
 * control they build.
 */
using AddinRibbon;
using BrewerSettings = AddinRibbon.BrewerSettings;
using Microsoft.Office.Interop.Word;
using System;
using System.Linq;

namespace SydeRel.FormFields
{
    public abstract class FormFieldElement
    {
        public abstract FormFieldElementType Type { get; }

        public abstract string AlternativeText { get; set; }

        public abstract void Select();

        public abstract FormControl GetControl(BrewerSettings.CheckBoxStyle CheckBoxStyle);

        public bool NeedsAltText
        {
            get
            {
                // True for null or empty text; text made only of spaces counts as present.
                return string.IsNullOrEmpty(AlternativeText);
            }
        }
    }

    internal class FormFieldElementInlineShape : FormFieldElement
    {
        private InlineShape InlineShape;

        public FormFieldElementInlineShape(InlineShape InlineShape) {
            this.InlineShape = InlineShape;
        }
        public override FormFieldElementType Type {
            get
            {
                return FormFieldElementType.ActiveX;
            }
        }
        public override string AlternativeText
        {
            get
            {
                return InlineShape.AlternativeText;
            }
            set
            {
                if(value != InlineShape.AlternativeText) {
                    InlineShape.AlternativeText = value;
                }
            }
        }
        public override void Select()
        {
            InlineShape.Select();
        }
        public override FormControl GetControl(BrewerSettings.CheckBoxStyle CheckBoxStyle)
        {
            // 12 is the fallback font size when the shape's range or font is unavailable; it is
            // passed on to the ActiveX control builder.
            float DefaultFontSize = 12;
            if(InlineShape.Range != null && InlineShape.Range.Font != null) {
                DefaultFontSize = InlineShape.Range.Font.Size;
            }
            ActiveXControl Control = ActiveXControl.GetActiveXBaseControl(InlineShape.OLEFormat, Inlined: true, DefaultFontSize, CheckBoxStyle);
            int Page = InlineShape.Range.Information[WdInformation.wdActiveEndPageNumber];
            float Top = InlineShape.Range.Information[WdInformation.wdVerticalPositionRelativeToPage];
            float Left = InlineShape.Range.Information[WdInformation.wdHorizontalPositionRelativeToPage];

            // A null alternative text becomes an empty string, so the control never holds null.
            Control.AlternativeText = InlineShape.AlternativeText ?? "";
            Control.Width = InlineShape.Width;
            Control.Height = InlineShape.Height;
            // Position and page come from the range the inline shape occupies, measured relative
            // to the page.
            Control.Top = InlineShape.Range.Information[WdInformation.wdVerticalPositionRelativeToPage];
            Control.Left = InlineShape.Range.Information[WdInformation.wdHorizontalPositionRelativeToPage];
            Control.Page = InlineShape.Range.Information[WdInformation.wdActiveEndPageNumber];

            return Control;
        }
    }

    internal class FormFieldElementShape : FormFieldElement
    {
        private Document Document;
        private Shape Shape;
        private FormFieldElementType ElementType;

        public FormFieldElementShape(Document Document, Shape Shape, FormFieldElementType ElementType)
        {
            this.Document = Document;
            this.Shape = Shape;
            this.ElementType = ElementType;
        }

        public override FormFieldElementType Type
        {
            get
            {
                return ElementType;
            }
        }
        public override string AlternativeText
        {
            get
            {
                return Shape.AlternativeText;
            }
            set
            {
                if(value != Shape.AlternativeText) {
                    Shape.AlternativeText = value;
                }
            }
        }

        public override void Select()
        {
            Shape.Select();
        }

        public override FormControl GetControl(BrewerSettings.CheckBoxStyle CheckBoxStyle)
        {
            FormControl Control;
            // ActiveX shapes are built from their OLE object, using the anchor paragraph's font
            // size as the default; every other element type becomes a custom signature control.
            if(ElementType == FormFieldElementType.ActiveX)
            {
                float DefaultFontSize = 12;
                if(Shape.Anchor != null && Shape.Anchor.Font != null) {
                    DefaultFontSize = Shape.Anchor.Font.Size;
                }
                Control = ActiveXControl.GetActiveXBaseControl(Shape.OLEFormat, Inlined: false, DefaultFontSize, CheckBoxStyle);
            } else
            {
                Control = new CustomSignatureControl(Shape);
            }

            float Top, Left;
            // If measuring fails, the user sees the exception text in a message box and the
            // control is placed at the page's top-left corner, so the export still goes on.
            try {
                FormControl.GetShapeTopLeft(Document, Shape, out Top, out Left);
            } catch(Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Fehler beim Signatur-Export: " + e.ToString());
                Top = 0;
                Left = 0;
            }

            Control.AlternativeText = Shape.AlternativeText ?? "";
            Control.Top = Top;
            Control.Left = Left;
            Control.Width = Shape.Width;
            Control.Height = Shape.Height;
            // The page number comes from the shape's anchor range.
            Control.Page = Shape.Anchor.Information[WdInformation.wdActiveEndPageNumber];

            return Control;
        }
    }
}
