/*
 * Scans a Word document through Office interop for accessibility gaps and turns each gap into a
 * wizard page. Each Verify method builds a fresh list, and each page carries callbacks that write
 * the user's answer straight back into the document: alt text, the built-in title property or
 * hyperlink display text. Image checks cover inline shapes first, then floating shapes, including
 * pictures inside text boxes. CheckHeadlines walks headings in document order and reports the
 * first heading that skips a level.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace SydeRel
{
    public static class UACompliance
    {

        public static IEnumerable<NeoUAWizardPage> VerifyImages(System.Resources.ResourceManager Manager, Microsoft.Office.Interop.Word.Document Document)
        {
            var pages = new List<NeoUAWizardPage>();
            // Inline-shape pages are added before floating-shape pages, so the wizard lists images
            // in that order.
            ProcessInlineShapes(pages, Manager, Document);
            ProcessShapes(pages, Manager, Document);
            return pages;
        }

        private static void ProcessInlineShapes(List<NeoUAWizardPage> Pages, System.Resources.ResourceManager Manager, Microsoft.Office.Interop.Word.Document Document)
        {
            foreach (InlineShape inlineShape in Document.InlineShapes)
            {
                switch (inlineShape.Type)
                {
                    case WdInlineShapeType.wdInlineShapeEmbeddedOLEObject:
                        // An embedded OLE object counts only when its class type is "PBrush" and
                        // its alt text is empty or whitespace.
                        if (inlineShape.OLEFormat.ClassType == "PBrush" && string.IsNullOrWhiteSpace(inlineShape.AlternativeText))
                        {
                            // Each foreach iteration has its own loop variable, so each page's
                            // callback sets alt text on its own shape, not on the last one
                            // visited.
                            Pages.Add(new NeoUAWizardImage(Manager, inlineShape.Range, (string Alt) => { inlineShape.AlternativeText = Alt; }));
                        }
                        break;
                    case WdInlineShapeType.wdInlineShapePicture:
                        if (string.IsNullOrWhiteSpace(inlineShape.AlternativeText))
                        {
                            Pages.Add(new NeoUAWizardImage(Manager, inlineShape.Range, (string Alt) => { inlineShape.AlternativeText = Alt; }));
                        }
                        break;
                }
            }
        }

        private static void ProcessShapes(List<NeoUAWizardPage> Pages, System.Resources.ResourceManager Manager, Microsoft.Office.Interop.Word.Document Document)
        {
            foreach (Microsoft.Office.Interop.Word.Shape shape in Document.Shapes)
            {
                switch (shape.Type)
                {
                    case Microsoft.Office.Core.MsoShapeType.msoPicture:
                        if (string.IsNullOrWhiteSpace(shape.AlternativeText))
                        {
                            // Floating shapes pass their anchor range, the text the shape is
                            // attached to, as the location to show.
                            Pages.Add(new NeoUAWizardImage(Manager, shape.Anchor, (string Alt) => { shape.AlternativeText = Alt; }));
                        }
                        break;
                    case Microsoft.Office.Core.MsoShapeType.msoEmbeddedOLEObject:
                        if (shape.OLEFormat.ClassType == "PBrush" && string.IsNullOrWhiteSpace(shape.AlternativeText))
                        {
                            Pages.Add(new NeoUAWizardImage(Manager, shape.Anchor, (string Alt) => { shape.AlternativeText = Alt; }));
                        }
                        break;
                    case Microsoft.Office.Core.MsoShapeType.msoTextBox:
                        // A text box with no text frame or text range is skipped rather than
                        // throwing.
                        var textRange = shape.TextFrame?.TextRange;
                        if (textRange != null)
                        {
                            // Inside text boxes only inline pictures are checked; embedded objects
                            // there are not.
                            foreach (InlineShape inlineShape in textRange.InlineShapes)
                            {
                                if (inlineShape.Type == WdInlineShapeType.wdInlineShapePicture && string.IsNullOrWhiteSpace(inlineShape.AlternativeText))
                                {
                                    Pages.Add(new NeoUAWizardImage(Manager, inlineShape.Range, (string Alt) => { inlineShape.AlternativeText = Alt; }));
                                }
                            }
                        }
                        break;
                }
            }
        }

        public static IEnumerable<NeoUAWizardPage> VerifyTitle(System.Resources.ResourceManager Manager, Microsoft.Office.Interop.Word.Document Document)
        {
            var pages = new List<NeoUAWizardPage>();
            // A page is added only when the title is empty or whitespace, and its callback writes
            // the entered title into that same property.
            if (string.IsNullOrWhiteSpace(Document.BuiltInDocumentProperties[WdBuiltInProperty.wdPropertyTitle].Value))
            {
                pages.Add(new NeoUAWizardDocumentTitle(Manager, (string Title) =>
                {
                    Document.BuiltInDocumentProperties[WdBuiltInProperty.wdPropertyTitle].Value = Title;
                }));
            }
            return pages;
        }

        public static IEnumerable<NeoUAWizardPage> VerifyHyperlinks(System.Resources.ResourceManager Manager, Microsoft.Office.Interop.Word.Document Document)
        {
            var pages = new List<NeoUAWizardPage>();
            foreach (Hyperlink link in Document.Hyperlinks)
            {
                // Only links that have a target address but blank display text get a page; the
                // first callback selects the link so the user can see it.
                if (!string.IsNullOrWhiteSpace(link.Address) && string.IsNullOrWhiteSpace(link.TextToDisplay))
                {
                    pages.Add(new NeoUAWizardHyperlink(Manager,
                        () => { link.Range.Select(); },
                        (string Text) => { link.TextToDisplay = Text; }));
                }
            }
            return pages;
        }

        /// <summary>
        /// Returns true when no heading skips a level; Feedback stays empty unless a skip is found
        /// and that heading's text is non-null.
        /// </summary>
        internal static bool CheckHeadlines(Microsoft.Office.Interop.Word.Document Document, out string Feedback)
        {
            Feedback = "";

            int currentLevel = 0;
            var TMPrange = Document.Range().GoTo(
                Microsoft.Office.Interop.Word.WdGoToItem.wdGoToHeading,
                Microsoft.Office.Interop.Word.WdGoToDirection.wdGoToFirst);

            var firststart = TMPrange.Start;

            // If the next heading starts where the first did, the loop is skipped and the result
            // is true.
            if (firststart != TMPrange.GoTo(
                Microsoft.Office.Interop.Word.WdGoToItem.wdGoToHeading,
                Microsoft.Office.Interop.Word.WdGoToDirection.wdGoToNext).Start)
            {
                int TMPstart;
                do
                {
                    TMPstart = TMPrange.Start;
                    // Outline level 10 is Word's body-text level, which the checks below ignore
                    // and which leaves currentLevel unchanged.
                    int newLevel = (int)TMPrange.Paragraphs.First.OutlineLevel;
                    // A heading may be at most one level deeper than the last counted one, so the
                    // first must be level 1. For levels 1, 2, 4, the 4 fails because 4 > 2 + 1,
                    // giving "...(H4)". Going back up, such as 3 then 1, is allowed.
                    if ((newLevel > (currentLevel + 1)) && (newLevel != 10))
                    {
                        var ftxt = TMPrange.Paragraphs.First.Range.Text;
                        if (ftxt != null)
                        {
                            // The heading text is passed to Truncate with a length of 16 to keep
                            // the message short.
                            Feedback = $"\"{AddinRibbon.RibbonUtils.Truncate(ftxt,16)}\" (H{newLevel})";
                        }
                        return false;
                    }
                    else if (newLevel != 10)
                    {
                        currentLevel = newLevel;
                    }

                    TMPrange = TMPrange.GoTo(
                        Microsoft.Office.Interop.Word.WdGoToItem.wdGoToHeading,
                        Microsoft.Office.Interop.Word.WdGoToDirection.wdGoToNext);
                }
                while (TMPstart != TMPrange.Start);
            }
            return true;
        }

    }
}
