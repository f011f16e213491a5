/*
 * Wraps Word content controls as form controls placed by page coordinates. CollectContentControls
 * builds the matching subclass for each supported control. It fills in the page number, position
 * and page size from Word's range information. It also attaches delegates that cover or uncover
 * the control's area with a blank label. Hide and Show toggle the hidden font attribute on the
 * control's own range.
 */
using Microsoft.Office.Interop.Word;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SydeRel
{
    abstract class ContentControl : FormControl
    {
        /// <summary>
        /// Every control starts at 80 by 15, and CollectContentControls may widen it from the text
        /// that follows.
        /// </summary>
        public ContentControl(Microsoft.Office.Interop.Word.ContentControl Control)
        {
            this.Control = Control;
            this.Width = 80;
            this.Height = 15;
        }
        public Microsoft.Office.Interop.Word.ContentControl Control { get; set; }


        public delegate void VisibilityFn();
        public static List<ContentControl> CollectContentControls(Microsoft.Office.Interop.Word.Document Document)
        {
            List<ContentControl> ContentControls = new List<ContentControl>();

            foreach (Microsoft.Office.Interop.Word.ContentControl ctlExisting in Document.ContentControls)
            {
                ContentControl Control = null;
                // Text and rich text both become text boxes. Pictures and every other type are
                // skipped before positioning, so the list holds only the three supported kinds.
                switch (ctlExisting.Type)
                {
                    case WdContentControlType.wdContentControlText:
                        Control = new ContentControlTextBox(ctlExisting);
                        break;
                    case WdContentControlType.wdContentControlRichText:
                        Control = new ContentControlTextBox(ctlExisting);
                        break;
                    case WdContentControlType.wdContentControlComboBox:
                        Control = new ContentControlComboBox(ctlExisting);
                        break;
                    case WdContentControlType.wdContentControlCheckBox:
                        Control = new ContentControlCheckBox(ctlExisting);
                        break;
                    case WdContentControlType.wdContentControlPicture:
                        continue;  // Ignore

                    default:
                        continue;  // ignore controls we cannot render/support.
                }


                Control.Top = ctlExisting.Range.get_Information(WdInformation.wdVerticalPositionRelativeToPage);
                Control.Left = ctlExisting.Range.get_Information(WdInformation.wdHorizontalPositionRelativeToPage);
                Control.Page = ctlExisting.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                Control.PageHeight = Document.PageSetup.PageHeight;
                Control.PageWidth = Document.PageSetup.PageWidth;

                // Width is measured to where the next range starts on the page. With Left 100 and
                // the next start at 190 the width becomes 90; if the next range wraps to a smaller
                // x, the default 80 stays.
                float nextPos = ctlExisting.Range.Next()
                    .get_Information(WdInformation.wdHorizontalPositionRelativeToPage);

                if (nextPos > Control.Left)
                {
                    Control.Width = nextPos - Control.Left;
                }
                // Declared inside the loop, so each control's hide and show delegates share their
                // own mask.
                Shape HideMask = null;  // This will get captured by lambda below...

                Control.CustomHide = () =>
                {
                    // Covers the control's rectangle with a white label that has no caption, then
                    // sets the label's size again after it is created.
                    HideMask = Document.Shapes.AddOLEControl(
                        "Forms.Label.1", Control.Left, Control.Top, Control.Width, Control.Height);
                    HideMask.OLEFormat.Object.BackColor = 0x00FFFFFF;                    
                    HideMask.OLEFormat.Object.Caption = "";
                    HideMask.Width = Control.Width;
                    HideMask.Height = Control.Height;
                };
                Control.CustomShow = () =>
                {
                    // Deletes the mask only if the hide delegate has already run.
                    HideMask?.Delete();
                };

                ContentControls.Add(Control);
            }
            return ContentControls;
        }

        VisibilityFn CustomHide { get; set; }
        VisibilityFn CustomShow { get; set; }

        public override void Hide()
        {
            // Hides the control by marking its range's font hidden, not by using the mask
            // delegates.
            Control.Range.Font.Hidden = 1;
        }

        public override void Show()
        {
            Control.Range.Font.Hidden = 0;
        }

    } 
}
