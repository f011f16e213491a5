/*
 * Provides the placement data that each exported form control carries, plus the entry points that
 * gather controls from a Word document. CollectFormFieldElements and CollectControls join the
 * results of the signature-control collector and the ActiveX collector in that order, so signature
 * entries come first in the returned list. GetShapeTopLeft turns a floating shape's position into
 * page coordinates by briefly re-anchoring the shape, and puts the original anchoring back
 * afterwards. Subclasses supply GetPDFRepresentation, which turns their placement and values into
 * JSON form field objects.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;

namespace SydeRel.FormFields
{
    /// <summary>
    /// Base for every exported control; Top and Left are page-relative positions in points, and
    /// Page is the page number the control ends on.
    /// </summary>
    public abstract class FormControl
    {
        public string AlternativeText { get; set; } = "";

        public float Top { get; set; }
        public float Left { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>
        /// The Rect properties give the redaction rectangle used by the exporter; by default they
        /// return the plain placement values, and a subclass can override them to report a
        /// different area.
        /// </summary>
        public virtual float RectTop {
            get
            {
                return this.Top;
            }
        }
        public virtual float RectLeft
        {
            get
            {
                return this.Left;
            }
        }
        public virtual float RectWidth
        {
            get
            {
                return this.Width;
            }
        }
        public virtual float RectHeight
        {
            get
            {
                return this.Height;
            }
        }

        public int Page { get; set; }

        /// <summary>
        /// Returns the JSON objects describing this control as PDF form fields; FormFields.Export
        /// appends every returned object to the form's Kids array.
        /// </summary>
        public abstract List<SimpleJSON.JSONObject> GetPDFRepresentation();

        public static List<FormFieldElement> CollectFormFieldElements(Microsoft.Office.Interop.Word.Document Document, bool rtfOrCompatibilityMode)
        {
            var FormElements = new List<FormFieldElement>();

            // Only the signature collector receives the RTF or compatibility-mode flag.
            FormElements.AddRange(CustomSignatureControl.GetFormFieldElements(Document, rtfOrCompatibilityMode));
            FormElements.AddRange(ActiveXControl.GetFormFieldElements(Document));

            return FormElements;
        }

        public static List<FormControl> CollectControls(Microsoft.Office.Interop.Word.Document Document, AddinRibbon.BrewerSettings.CheckBoxStyle CheckBoxStyle, bool RTForCompatibilityMode)
        {
            var Controls = new List<FormControl>();
            
            Controls.AddRange(CustomSignatureControl.Collect(Document, CheckBoxStyle, RTForCompatibilityMode));
            Controls.AddRange(ActiveXControl.Collect(Document, CheckBoxStyle));

            return Controls;
        }

        private static void ProcessDuplicates(ref SimpleJSON.JSONArray Root)
        {
            if (Root.IsArray)
            {
                // First, find the original
                foreach (SimpleJSON.JSONObject OutterNode in Root.AsArray)
                {
                    string Ref = OutterNode["T"];
                    if (!String.IsNullOrWhiteSpace(Ref))
                    {
                        var InnerArray = new SimpleJSON.JSONArray();
                        foreach (SimpleJSON.JSONObject InnerNode in Root.AsArray)
                        {
                            if (Ref == InnerNode["T"])
                            {
                                InnerArray = InnerNode["Kids"].AsArray;
                            }
                        }

                        foreach (SimpleJSON.JSONArray Kid in InnerArray)
                        {
                            OutterNode["Kids"].AsArray.Add(Kid["Rect"]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes page-relative top and left for a floating shape. The shape is re-anchored to the
        /// page while it is measured, so that Word reports Top and Left against the page. The
        /// finally block restores the original anchoring even if a COM call throws, so the document
        /// is left as it was.
        /// </summary>
        public static void GetShapeTopLeft(Microsoft.Office.Interop.Word.Document Document, Microsoft.Office.Interop.Word.Shape Shape, out float Top, out float Left)
        {
            Top = 0;
            Left = 0;

            // The original anchoring is saved for the restore and because the margin cases below
            // depend on it.
            var OldRelativeHorizontalPosition = Shape.RelativeHorizontalPosition;
            var OldRelativeVerticalPosition = Shape.RelativeVerticalPosition;
            try
            {
                Shape.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
                Shape.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

                // For a shape anchored in a table cell, the offset is read relative to the anchor
                // character and line, then added to the anchor's own page position.
                if (Shape.Anchor.Information[WdInformation.wdWithInTable])
                {
                    Shape.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionCharacter;
                    Shape.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionLine;

                    Top = Shape.Top + Shape.Anchor.Information[WdInformation.wdVerticalPositionRelativeToPage];
                    Left = Shape.Left + Shape.Anchor.Information[WdInformation.wdHorizontalPositionRelativeToPage];
                }
                else if (Shape.WrapFormat.Type == WdWrapType.wdWrapInline)
                {
                    // Inline shapes sit at their anchor, so the anchor's page position is used as
                    // is.
                    Top = Shape.Anchor.Information[WdInformation.wdVerticalPositionRelativeToPage];
                    Left = Shape.Anchor.Information[WdInformation.wdHorizontalPositionRelativeToPage];
                }
                else
                {
                    // A negative result is treated as one of the alignment codes checked below;
                    // any other negative value falls back to 0.
                    Top = Shape.Top;
                    Left = Shape.Left;
                    if (Left < 0)
                    {
                        float PageWidth = Document.PageSetup.PageWidth;

                        // Margin alignment only adds the margin when the shape was not originally
                        // anchored to the page; page-anchored shapes align to the page edge.
                        if (Left == -999998) // Screen.LeftMargin
                        {
                            if (OldRelativeHorizontalPosition != WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage)
                            {
                                Left = Document.PageSetup.LeftMargin;
                            }
                            else
                            {
                                Left = 0;
                            }
                        }
                        else if (Left == -999995) // Screen.Center
                        {
                            // Example: a 612-point-wide page and a 100-point-wide shape give 306 -
                            // 50 = 256.
                            Left = PageWidth/2 - Shape.Width/2;
                        }
                        else if (Left == -999996) // Screen.RightMargin
                        {
                            if (OldRelativeHorizontalPosition != WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage)
                            {
                                // Example: page width 612, shape width 100 and right margin 72
                                // give 612 - 100 - 72 = 440.
                                Left = PageWidth - Shape.Width - Document.PageSetup.RightMargin;
                            }
                            else
                            {
                                Left = PageWidth - Shape.Width;
                            }
                        }
                        else
                        {
                            // An unrecognised negative value puts the shape on the page's left
                            // edge.
                            Left = 0;
                        }
                    }

                    if (Top < 0)
                    {
                        float PageHeight = Document.PageSetup.PageHeight;

                        if (Top == -999999) // Screen.TopMargin
                        {
                            if (OldRelativeVerticalPosition != WdRelativeVerticalPosition.wdRelativeVerticalPositionPage)
                            {
                                Top = Document.PageSetup.TopMargin;
                            }
                            else
                            {
                                Top = 0;
                            }
                        }
                        else if (Top == -999995) // Screen.Center
                        {
                            Top = PageHeight / 2 - Shape.Height / 2;
                        }
                        else if (Top == -999997) // Screen.BottomMargin
                        {
                            if (OldRelativeVerticalPosition != WdRelativeVerticalPosition.wdRelativeVerticalPositionPage)
                            {
                                // Example: page height 792, shape height 50 and bottom margin 72
                                // give 792 - 50 - 72 = 670.
                                Top = PageHeight - Shape.Height - Document.PageSetup.BottomMargin;
                            }
                            else
                            {
                                Top = PageHeight - Shape.Height;
                            }
                        }
                        else
                        {
                            Top = 0;
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally, so the shape's anchoring is restored even when an exception
                // escapes.
                Shape.RelativeHorizontalPosition = OldRelativeHorizontalPosition;
                Shape.RelativeVerticalPosition = OldRelativeVerticalPosition;
            }
        }
    }
}
