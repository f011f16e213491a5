/*
 * Marks signature fields in a Word document, collects them as form controls and turns each into a
 * JSON object for a PDF overlay. GetFormFieldElements scans Document.Shapes for auto shapes and
 * text boxes that carry Tag, and Collect turns each one into a control through
 * FormFieldElement.GetControl. CustomSignatureControl pads its rectangle by 2 on each side and
 * gives each exported object a new GUID. InsertSignatureField adds a new tagged text box at the
 * selection inside one custom undo record.
 */
using AddinRibbon.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using File = System.IO.File;
using IO = System.IO;
using ma;

namespace SydeRel.FormFields
{
    /// <summary>
    /// Signature field control: its padded Rect properties enclose the shape, while the exported
    /// rectangle uses the unpadded bounds.
    /// </summary>
    class CustomSignatureControl : FormControl
    {
        /// <summary>
        /// Marker compared with each shape's AlternativeText or Title when collecting, and written
        /// to Title when inserting.
        /// </summary>
        public static readonly string Tag = sa.kr();
        private Shape Shape;

        /// <summary>
        /// Only auto shapes and text boxes are considered; other shape types are ignored even if
        /// they carry the tag.
        /// </summary>
        public static List<FormFieldElement> GetFormFieldElements(Document Document, bool RTForCompatibilityMode)
        {
            List<FormFieldElement> SignatureElements = new List<FormFieldElement>();

            foreach (Shape FormShape in Document.Shapes)
            {
                if (FormShape.Type == MsoShapeType.msoAutoShape || FormShape.Type == MsoShapeType.msoTextBox)
                {
                    // In compatibility mode only AlternativeText counts. Shapes tagged only
                    // through Title, as InsertSignatureField does it, are then left out.
                    if (FormShape.AlternativeText == Tag || (!RTForCompatibilityMode && FormShape.Title == Tag))
                    {
                        SignatureElements.Add(new FormFieldElementShape(Document, FormShape, FormFieldElementType.Signature));
                    }
                }
            }
            return SignatureElements;
        }
        public static List<FormControl> Collect(Microsoft.Office.Interop.Word.Document Document, AddinRibbon.BrewerSettings.CheckBoxStyle CheckBoxStyle, bool RTForCompatibilityMode)
        {
            List<FormControl> ControlsToReturn = new List<FormControl>();

            foreach (FormFieldElement ShapeNow in GetFormFieldElements(Document, RTForCompatibilityMode))
            {
                // A shape whose conversion throws is logged and dropped while the loop goes on, so
                // the result can hold fewer controls than there were tagged shapes.
                try
                {
                    ControlsToReturn.Add(ShapeNow.GetControl(CheckBoxStyle));
                }
                catch (System.Exception Ex)
                {
                    QuickLogger.LogError(string.Format(sa.kQ(), Ex));
                }
            }
            return ControlsToReturn;
        }

        public CustomSignatureControl(Shape Shape)
        {
            this.Shape = Shape;
        }

        /// <summary>
        /// The four Rect overrides grow the box by 2 on every side. For example, Left 100 and Width
        /// 150 give RectLeft 98 and RectWidth 154, and Top and Height are padded the same way.
        /// </summary>
        public override float RectLeft
        {
            get
            {
                return this.Left - 2;
            }
        }

        public override float RectTop
        {
            get
            {
                return this.Top - 2;
            }
        }

        public override float RectHeight
        {
            get
            {
                return this.Height + 4;
            }
        }

        public override float RectWidth
        {
            get
            {
                return this.Width + 4;
            }
        }

        /// <summary>
        /// Each call creates a new GUID, so calling this twice on the same control gives two
        /// different identifiers.
        /// </summary>
        public override List<SimpleJSON.JSONObject> GetPDFRepresentation()
        {
            List<SimpleJSON.JSONObject> ReturnList = new List<SimpleJSON.JSONObject>();
            SimpleJSON.JSONObject AppearanceStreamDictionary = new SimpleJSON.JSONObject
            {
                { sa.CN(), Page} ,
                { sa.ko(), sa.dT() } ,
                { sa.fI(), new SimpleJSON.JSONArray { Left, Top, Width, Height } }
            };

            SimpleJSON.JSONObject PDFObject = new SimpleJSON.JSONObject
            {
                { sa.bB(), sa.kP() },
                { sa.kp(), AlternativeText },
                { sa.Ge(), Guid.NewGuid().ToString() },
                { sa.GF(), new SimpleJSON.JSONArray
                {
                    AppearanceStreamDictionary
                } }
            };

            ReturnList.Add(PDFObject);
            return ReturnList;
        }

        /// <summary>
        /// Inserts a signature control at the selection point or overwriting the selected text
        /// </summary>
        /// <param name="Selection">Current word Selection object</param>
        /// <param name="Document">Current word Document object</param>
        /// <param name="UndoRecord">Undo record to update</param>
        public static void InsertSignatureField(Microsoft.Office.Interop.Word.Selection Selection, Microsoft.Office.Interop.Word.Document Document, Microsoft.Office.Interop.Word.UndoRecord UndoRecord)
        {
            try
            {
                // Starting the custom record before any change groups the creation and formatting
                // of the box into one undo step. The finally block closes the record even if a
                // step throws, and the exception still reaches the caller.
                UndoRecord.StartCustomRecord(sa.g());

                // Get the top left of the selection
                float PosLeft = Convert.ToSingle(Selection.Information[WdInformation.wdHorizontalPositionRelativeToPage]);
                float PosTop = Convert.ToSingle(Selection.Information[WdInformation.wdVerticalPositionRelativeToPage]);

                // The box is anchored at the selection's page position with a fixed size of 150 by
                // 40.
                Shape TextShape = Document.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, PosLeft, PosTop, 150, 40);
                TextShape.Line.Weight = 0;
                TextShape.Fill.Solid();
                TextShape.Fill.ForeColor.RGB = 0x291E96;
                TextShape.Fill.Transparency = 0.5f;
                // Only Title is tagged, not AlternativeText, so GetFormFieldElements finds this
                // box only outside compatibility mode.
                TextShape.Title = (Tag);
                TextShape.TextFrame.TextRange.ParagraphFormat.SpaceBefore = 0;
                TextShape.TextFrame.TextRange.ParagraphFormat.SpaceAfter = 0;
                TextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                TextShape.TextFrame.TextRange.ParagraphFormat.BaseLineAlignment = WdBaselineAlignment.wdBaselineAlignCenter;
                TextShape.TextFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
                TextShape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;

                TextShape.TextFrame.TextRange.Font.Name = sa.kq();
                TextShape.TextFrame.TextRange.Text = sa.kR();
                // Set after the text is inserted, so the colour applies to that text.
                TextShape.TextFrame.TextRange.Font.Color = (WdColor)0x291E96;
                TextShape.TextFrame.ThreeD.IncrementRotationX(5);
                TextShape.TextFrame.ThreeD.BevelTopDepth = 1;
                TextShape.TextFrame.ThreeD.BevelBottomDepth = 1;
            }
            finally
            {
                UndoRecord.EndCustomRecord();
            }
        }
    }
}
