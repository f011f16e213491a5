/*
 * Finds the ActiveX controls in a Word document, inline ones first and then floating ones, and
 * wraps each in a subclass chosen by its OLE class type. For each control it records the page, the
 * page-relative position, the size and the page dimensions. It also attaches hide and show
 * closures, which the Hide and Show overrides invoke. Option buttons are also registered with the
 * shared ActiveXRadioButtonGroupsHelper singleton, which is cleared at the start of each
 * collection and appended to the result when any option buttons were found.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Converters;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;

namespace SydeRel
{
    abstract class ActiveXControl : FormControl
    {
        public delegate void VisibilityFn();
        public Word.OLEFormat OLE { get; }
        /// <summary>
        /// True for controls found among InlineShapes and false for floating Shapes; it decides
        /// which positioning and hiding path applies.
        /// </summary>
        public bool Inlined { get; }
        /// <summary>
        /// Not set in this file. FormControl.CollectControls sets it, for inline controls, to the
        /// tallest height among the controls sharing the same Top and Page.
        /// </summary>
        public float LineHeight { get; set; }

        /// <summary>
        /// Set when an option button is wrapped, so that the shared radio group helper is appended
        /// to the result exactly once.
        /// </summary>
        private static bool MustAddRadioButtonGroupHelper = false;

        public ActiveXControl(Word.OLEFormat OLE, bool Inlined)
        {
            this.OLE = OLE;
            this.Inlined = Inlined;
        }

        public static List<ActiveXControl> CollectActiveXControls(Word.Document Document)
        {
            List<ActiveXControl> RetVal = new List<ActiveXControl>();
            // Both are reset first because they are static and would otherwise carry option
            // buttons over from an earlier collection.
            MustAddRadioButtonGroupHelper = false;
            ActiveXRadioButtonGroupsHelper.Instance.Clear();
            foreach (Word.InlineShape InlineShape in Document.InlineShapes)
            {
                if (InlineShape.Type == Word.WdInlineShapeType.wdInlineShapeOLEControlObject)
                {
                    try
                    {
                        // Each control gets its own try, so a control of an unsupported class
                        // type, which throws NotSupportedException, is logged and skipped without
                        // stopping the rest.
                        RetVal.Add(ProcessInlineShape(Document, InlineShape));
                    }
                    catch (Exception Exc)
                    {
                        AddinRibbon.QuickLogger.LogError($"OLE control skipped: {Exc}");
                    }
                }
            }

            foreach (Word.Shape Shape in Document.Shapes)
            {
                if (Shape.Type == Office.MsoShapeType.msoOLEControlObject)
                {
                    try
                    {
                        RetVal.Add(ProcessShape(Document, Shape));
                    }
                    catch (Exception Exc)
                    {
                        AddinRibbon.QuickLogger.LogError($"OLE control skipped: {Exc}");
                    }
                }
            }

            if (MustAddRadioButtonGroupHelper)
            {
                // Added after both loops, so the helper comes last in the list and already holds
                // every option button that was found.
                RetVal.Add(ActiveXRadioButtonGroupsHelper.Instance);
            }

            return RetVal;
        }

        private static ActiveXControl ProcessInlineShape(Word.Document Document, Word.InlineShape InlineShape)
        {
            ActiveXControl Control = GetActiveXControl(InlineShape.OLEFormat, true);
            Word.Shape HideMask = null;     // ActiveXControl's Hide() and Show() have to be class members or called within them.

            Control.Width = InlineShape.Width;
            Control.Height = InlineShape.Height;
            Control.Top = InlineShape.Range.get_Information(Word.WdInformation.wdVerticalPositionRelativeToPage);
            Control.Left = InlineShape.Range.get_Information(Word.WdInformation.wdHorizontalPositionRelativeToPage);
            Control.Page = InlineShape.Range.get_Information(Word.WdInformation.wdActiveEndPageNumber);
            Control.PageHeight = Document.PageSetup.PageHeight;
            Control.PageWidth = Document.PageSetup.PageWidth;

            // Hide and Show have to be lambda closures, because we need ActiveXControl to know SOMETHING about them (that they exist).
            Control.CustomHide = () =>
            {
                // HideMask is the local captured by both closures, so Show deletes the label that
                // this call added. The label covers the whole control and is anchored to the
                // control's range.
                HideMask = Document.Shapes.AddOLEControl("Forms.Label.1", Control.Left, Control.Top, Control.Width, Control.Height, InlineShape.Range);
                HideMask.OLEFormat.Object.BackColor = 0xFFFFFF;
                HideMask.OLEFormat.Object.Caption = "";
                HideMask.Width = Control.Width;
                HideMask.Height = Control.Height;
            };

            Control.CustomShow = () =>
            {
                HideMask?.Delete();
            };

            return Control;
        }

        private static ActiveXControl ProcessShape(Word.Document Document, Word.Shape Shape)
        {
            ActiveXControl Control = GetActiveXControl(Shape.OLEFormat, false);

            // Switching the shape to page-relative positioning before reading Top and Left makes
            // those values page coordinates, like the inline ones. This step changes the shape in
            // the document.
            Shape.RelativeHorizontalPosition = Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
            Shape.RelativeVerticalPosition = Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
            Control.Top = Shape.Top;
            Control.Left = Shape.Left;
            Control.Width = Shape.Width;
            Control.Height = Shape.Height;
            Control.Page = Shape.Anchor.get_Information(Word.WdInformation.wdActiveEndPageNumber);
            Control.PageHeight = Document.PageSetup.PageHeight;
            Control.PageWidth = Document.PageSetup.PageWidth;
            // Floating controls are hidden by toggling Visible instead of being covered with a
            // mask.
            Control.CustomHide = () => { Shape.Visible = Office.MsoTriState.msoFalse; };
            Control.CustomShow = () => { Shape.Visible = Office.MsoTriState.msoTrue; };

            return Control;
        }

        private static ActiveXControl GetActiveXControl(Word.OLEFormat OLE, bool Inlined)
        {
            switch (OLE.ClassType)
            {
                case "Forms.CheckBox.1":
                    return new ActiveXCheckBox(OLE, Inlined);
                case "Forms.TextBox.1":
                    return new ActiveXTextBox(OLE, Inlined);
                case "Forms.OptionButton.1":
                    ActiveXRadioButton RadioButton = new ActiveXRadioButton(OLE, Inlined);
                    ActiveXRadioButtonGroupsHelper.Instance.AddRadioButton(RadioButton as ActiveXRadioButton);
                    MustAddRadioButtonGroupHelper = true;
                    return RadioButton;
                case "Forms.ComboBox.1":
                    return new ActiveXComboBox(OLE, Inlined);
                case "Forms.ListBox.1":
                    return new ActiveXListBox(OLE, Inlined);
                default:
                    // Caught by the loops in CollectActiveXControls, which log the error and skip
                    // the control.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Assigned only by ProcessInlineShape and ProcessShape; while they are null, Hide and Show
        /// do nothing.
        /// </summary>
        private VisibilityFn CustomHide { get; set; }
        private VisibilityFn CustomShow { get; set; }

        public override void Hide() { CustomHide?.Invoke(); }
        public override void Show() { CustomShow?.Invoke(); }
    }
}
