/*
 * Finds signature placeholder shapes in a Word document, records their page position and size, and
 * turns each one into a PDF signature field. CollectSignatureControls picks auto shapes whose
 * alternative text equals Tag, works out Top and Left in page coordinates, and stores the page
 * number and page dimensions. GetPDFRepresentation emits one field per control from these values,
 * and Hide and Show switch the shape's visibility and text colour.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using SimpleJSON;

namespace SydeRel
{
    class CustomSignatureControl : FormControl
    {
        /// <summary>
        /// A shape counts as a signature placeholder only when its alternative text matches this
        /// string exactly.
        /// </summary>
        public static readonly string Tag = "ALVAVEX pdf brewer signature";
        private Microsoft.Office.Interop.Word.Shape Shape;

        public CustomSignatureControl(Word.Shape Shape)
        {
            this.Shape = Shape;
        }

        public override List<JSONObject> GetPDFRepresentation()
        {
            var annotations = new List<JSONObject>();

            //prepare the annotation for the control
            var n = new JSONObject();
            n["Page"] = Page;
            n["Anchor"] = "TopLeft";
            n["Rect"] = new JSONArray { Left, Top, Width, Height};

            var js = new JSONObject();
            js["Type"] = "Signature";
            // A new GUID is made on every call, so two calls for the same control give fields with
            // different names.
            js["Name"] = Guid.NewGuid().ToString();
            js["Annotation"] = new JSONArray { n };

            annotations.Add(js);

            return annotations;
        }

        public override void Hide()
        {
            // The text is turned white as well as the shape being hidden; Show sets black text and
            // visibility again.
            this.Shape.TextFrame.TextRange.Font.Color = Word.WdColor.wdColorWhite;
            this.Shape.Visible = MsoTriState.msoFalse;
        }

        public override void Show()
        {
            this.Shape.TextFrame.TextRange.Font.Color = Word.WdColor.wdColorBlack;
            this.Shape.Visible = MsoTriState.msoTrue;
        }


        internal static List<CustomSignatureControl> CollectSignatureControls(Word.Document Document)
        {
            List<CustomSignatureControl> controls = new List<CustomSignatureControl>();
            foreach (Word.Shape s in Document.Shapes)
            {
                if (s.Type == MsoShapeType.msoAutoShape && s.AlternativeText == Tag)
                {
                    // The current relative positioning is saved before the shape is switched to
                    // page-relative, so Top and Left read in page coordinates, and it is restored
                    // at the end.
                    var horizontalPositionType = s.RelativeHorizontalPosition;
                    var verticalPositionType = s.RelativeVerticalPosition;
                    s.RelativeHorizontalPosition = Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
                    s.RelativeVerticalPosition = Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

                    bool withinTable = s.Anchor.get_Information(Word.WdInformation.wdWithInTable);
                    var n = new CustomSignatureControl(s);

                    // For inline shapes or shapes inside a table, the position is taken from the
                    // anchor range's place on the page and not from the shape.
                    if ((s.WrapFormat.Type == Word.WdWrapType.wdWrapInline) | withinTable)
                    {
                        n.Top = s.Anchor.get_Information(Word.WdInformation.wdVerticalPositionRelativeToPage);
                        n.Left = s.Anchor.get_Information(Word.WdInformation.wdHorizontalPositionRelativeToPage);
                    }
                    else
                    {
                        n.Top = s.Top;
                        n.Left = s.Left;

                        // Negative Left values are replaced: -999998 gives the left margin or page
                        // edge, -999995 centres the shape, -999996 aligns its right side with the
                        // right margin or page edge, and any other negative value becomes 0.
                        if (n.Left < 0)
                        {
                            var pagewidth = Document.PageSetup.PageWidth;
                            if (n.Left == -999998)
                            {
                                n.Left = horizontalPositionType == Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin ? Document.PageSetup.LeftMargin : 0;
                            }
                            else if (n.Left == -999995)
                            {
                                // For example, a page width of 612 and a shape width of 200 give
                                // 306 - 100 = 206.
                                n.Left = pagewidth / 2 - s.Width / 2;
                            }
                            else if (n.Left == -999996)
                            {
                                // With page width 612, shape width 200 and right margin 72, this
                                // gives 340 relative to the margin, or 412 relative to the page.
                                n.Left = horizontalPositionType == Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin ? pagewidth - s.Width - Document.PageSetup.RightMargin : pagewidth - s.Width;
                            }
                            else
                            {
                                n.Left = 0;
                            }
                        }

                        // Top follows the same pattern: -999999 gives the top margin or 0, -999995
                        // centres vertically, -999997 aligns to the bottom margin or page bottom,
                        // and any other negative value becomes 0.
                        if (n.Top < 0)
                        {
                            var pagheheight = Document.PageSetup.PageHeight;
                            if (n.Top == -999999)
                            {
                                n.Top = verticalPositionType == Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin ? Document.PageSetup.TopMargin : 0;
                            }
                            else if (n.Top == -999995)
                            {
                                n.Top = pagheheight / 2 - s.Height / 2;
                            }
                            else if (n.Top == -999997)
                            {
                                n.Top = verticalPositionType == Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin ? pagheheight - s.Height - Document.PageSetup.BottomMargin : pagheheight - s.Height;
                            }
                            else
                            {
                                n.Top = 0;
                            }
                        }
                    }

                    n.Width = s.Width;
                    n.Height = s.Height;
                    // The page number comes from the end of the anchor range, so the shape is
                    // placed on the page where its anchor ends.
                    n.Page = s.Anchor.get_Information(Word.WdInformation.wdActiveEndPageNumber);
                    n.PageHeight = Document.PageSetup.PageHeight;
                    n.PageWidth = Document.PageSetup.PageWidth;
                    controls.Add(n);

                    // Restoring the saved settings leaves each shape's relative positioning as it
                    // was before collection.
                    s.RelativeHorizontalPosition = horizontalPositionType;
                    s.RelativeVerticalPosition = verticalPositionType;
                }
            }

            return controls;
        }
    }
}
