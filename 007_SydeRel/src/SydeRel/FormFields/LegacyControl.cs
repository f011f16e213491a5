/*
 * Walks the document's legacy form fields and builds one control for each check box, text input or
 * drop-down, skipping any other field type. Each control takes its page, top and left from the
 * field's range, and its width is measured up to the start of the following range.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;

namespace SydeRel.FormFields
{
    internal abstract class LegacyControl : FormControl
    {
        public Microsoft.Office.Interop.Word.Range ControlRange { get; set; }

        public LegacyControl(Microsoft.Office.Interop.Word.Range ControlRange)
        {
            this.ControlRange = ControlRange;
        }

        public static List<LegacyControl> CollectLegacyControls(Microsoft.Office.Interop.Word.Document Document)
        {
            var LegacyControls = new List<LegacyControl>();

            foreach (FormField Field in Document.FormFields)
            {
                LegacyControl Control = null;
                switch (Field.Type)
                {
                    case WdFieldType.wdFieldFormCheckBox:
                        Control = new LegacyCheckBox(Field.CheckBox, Field.Name, Field.Range);
                        break;

                    case WdFieldType.wdFieldFormTextInput:
                        Control = new LegacyTextBox(Field.TextInput, Field.Name, Field.Range);
                        break;

                    case WdFieldType.wdFieldFormDropDown:
                        Control = new LegacyComboBox(Field.DropDown, Field.Name, Field.Range);
                        break;

                    default:
                        // Because other types skip the loop body here, Control is never null after
                        // the switch.
                        continue;
                }

                Control.Top = Field.Range.Information[WdInformation.wdVerticalPositionRelativeToPage];
                Control.Left = Field.Range.Information[WdInformation.wdHorizontalPositionRelativeToPage];
                Control.Page = Field.Range.Information[WdInformation.wdActiveEndPageNumber];
                // Width becomes the distance to the next range's left edge when that edge lies
                // further right; otherwise the subclass default stays. Example: Left 100 and a
                // next position of 160 give a width of 60.
                float RightPos = Field.Range.Next().Information[WdInformation.wdHorizontalPositionRelativeToPage];
                if (RightPos > Control.Left)
                {
                    Control.Width = RightPos - Control.Left;
                }

                LegacyControls.Add(Control);
            }

            return LegacyControls;
        }
    }
}
