/*
 * Builds page-positioned wrappers for a Word document's legacy form fields (check boxes, text
 * inputs and drop-downs) so they can be handled as FormControl objects. CollectLegacyControls
 * walks the document's form fields, creates the matching subclass, and fills in page coordinates,
 * page number, page size and an estimated width from Word's layout information. Hiding and showing
 * work through two delegates that share one captured shape: Hide lays a blank label control over
 * the field, and Show deletes that label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows;
using Document = Microsoft.Office.Interop.Word.Document;
using Shape = Microsoft.Office.Interop.Word.Shape;

namespace SydeRel
{
    abstract class LegacyControl : FormControl
    {
        public LegacyControl(Microsoft.Office.Interop.Word.Range ControlRange)
        {
            this.ControlRange = ControlRange;
        }

        public Microsoft.Office.Interop.Word.Range ControlRange { get; set; }

        /// <summary>
        /// Fields of any other type hit the default case and are skipped before any layout lookups
        /// run, so the result holds only the three supported kinds, in the document's form-field
        /// order.
        /// </summary>
        public static List<LegacyControl> CollectLegacyControls(Document Document)
        {
            List<LegacyControl> Result = new List<LegacyControl>();

            foreach (Microsoft.Office.Interop.Word.FormField Field in Document.FormFields)
            {
                LegacyControl Control = null;

                switch (Field.Type)
                {
                    case Microsoft.Office.Interop.Word.WdFieldType.wdFieldFormCheckBox:
                        Control = new LegacyCheckBox(Field.CheckBox, Field.Name, Field.Range);
                        break;
                    case Microsoft.Office.Interop.Word.WdFieldType.wdFieldFormTextInput:
                        Control = new LegacyTextBox(Field.TextInput, Field.Name, Field.Range);
                        break;
                    case Microsoft.Office.Interop.Word.WdFieldType.wdFieldFormDropDown:
                        Control = new LegacyComboBox(Field.DropDown, Field.Name, Field.Range);
                        break;
                    default:
                        continue;
                }

                // The Top and Left values come from Word's layout and are measured relative to the
                // page. Page is the page on which the field's range ends.
                Control.Top = Field.Range.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdVerticalPositionRelativeToPage);
                Control.Left = Field.Range.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdHorizontalPositionRelativeToPage);
                Control.Page = Field.Range.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);
                Control.PageHeight = Document.PageSetup.PageHeight;
                Control.PageWidth = Document.PageSetup.PageWidth;

                // Calculate right edge of the control
                // Not reliable, since the "next" control might be in another line or on another 
                // page, although the base point "left" is in the current
                Microsoft.Office.Interop.Word.Range     TestRange;
                float    TestLeft;
                object     missing = Type.Missing;

                // With both arguments missing, Next returns the unit right after the field, and
                // its horizontal position serves as the field's right edge.
                TestRange = Field.Range.Next(ref missing, ref missing);
                TestLeft = TestRange.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdHorizontalPositionRelativeToPage);
                // Width is set only when the following range starts to the right; for example,
                // Left 100 and TestLeft 160 give Width 60. Otherwise Width keeps the value
                // FormControl gives it.
                if (TestLeft > Control.Left)
                {
                    Control.Width = TestLeft - Control.Left;
                }

                // Both delegates capture this single variable, which is what lets Show find and
                // delete the label that Hide created.
                Shape HideMask = null;
                // Hide adds a label OLE control at the control's position and size, with a fixed
                // back color and an empty caption, so the field is covered rather than removed
                // from the document.
                Control.CustomHide = delegate () { HideMask = Document.Shapes.AddOLEControl("Forms.Label.1", Control.Left, Control.Top, Control.Width, Control.Height); HideMask.OLEFormat.Object.BackColor = 16777215; HideMask.OLEFormat.Object.Caption = ""; HideMask.Width = Control.Width; HideMask.Height = Control.Height; };
                Control.CustomShow = delegate () { if (HideMask != null) { HideMask.Delete(); } };
                Result.Add(Control);
            }

            return Result;
        }

        public delegate void VisibilityFn();

        /// <summary>
        /// The setters are private, so only code in this class can assign these delegates; any
        /// other control keeps them null and Hide and Show do nothing.
        /// </summary>
        private VisibilityFn CustomHide { get; set; }
        private VisibilityFn CustomShow { get; set; }

        public override void Hide()
        {
            if (CustomHide != null)
            {
                CustomHide();
            }
        }

        public override void Show()
        {
            if (CustomShow != null)
            {
                CustomShow();
            }
        }
    }
}
