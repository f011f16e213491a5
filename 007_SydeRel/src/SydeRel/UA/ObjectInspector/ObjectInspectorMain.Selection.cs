using SydeRel.FormFields;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.UA.ObjectInspector
{
    public partial class ObjectInspectorMain
    {
        private Word.Application Application;

        /// <summary>
        /// Follows the selection of the Word window: every change reaches SelectionChange. The
        /// starting selection is shown at once.
        /// </summary>
        private void Connect(Word.Selection Selection)
        {
            if (Connected)
            {
                return;
            }
            Application = Selection.Application;
            Application.WindowSelectionChange += SelectionChange;
            Connected = true;
            SelectionChange(Selection);
        }

        /// <summary>
        /// Stops following the selection and commits the control on show.
        /// </summary>
        private void Disconnect()
        {
            if (!Connected)
            {
                return;
            }
            Application.WindowSelectionChange -= SelectionChange;
            Connected = false;
            CurrentControl?.Commit();
        }

        /// <summary>
        /// The inspector control for what is selected: a form control, chart or picture (inline or
        /// floating), a table, a hyperlink, a heading, else the empty page.
        /// </summary>
        private AddinRibbon.UA.ObjectInspectorControl Parse(Word.Selection Selection)
        {
            if (Selection == null)
            {
                return EmptyPage;
            }
            Word.Document Document = Selection.Document;
            System.Action<bool> SetDesignMode = State =>
            {
                if (Document.FormsDesign != State) Document.ToggleFormsDesign();
            };

            if (Selection.Type == Word.WdSelectionType.wdSelectionInlineShape && Selection.InlineShapes.Count > 0)
            {
                Word.InlineShape InlineShape = Selection.InlineShapes[1];
                switch (InlineShape.Type)
                {
                    case Word.WdInlineShapeType.wdInlineShapeOLEControlObject:
                        return new ObjectInspectorControlFormField(new FormFieldElementInlineShape(InlineShape), SetDesignMode);
                    case Word.WdInlineShapeType.wdInlineShapeChart:
                    case Word.WdInlineShapeType.wdInlineShapeDiagram:
                        return new ObjectInspectorControlChart(InlineShape);
                    default:
                        return new ObjectInspectorControlImage(InlineShape);
                }
            }

            if (Selection.Type == Word.WdSelectionType.wdSelectionShape && Selection.ShapeRange.Count > 0)
            {
                Word.Shape Shape = Selection.ShapeRange[1];
                System.Action BringIntoView = () => Document.ActiveWindow.ScrollIntoView(Shape);
                if (Shape.Type == Microsoft.Office.Core.MsoShapeType.msoOLEControlObject)
                {
                    return new ObjectInspectorControlFormField(new FormFieldElementShape(Document, Shape, FormFieldElementType.ActiveX), SetDesignMode);
                }
                if (Shape.AlternativeText == CustomSignatureControl.Tag || Shape.Title == CustomSignatureControl.Tag)
                {
                    return new ObjectInspectorControlFormField(new FormFieldElementShape(Document, Shape, FormFieldElementType.Signature), SetDesignMode);
                }
                if (Shape.Type == Microsoft.Office.Core.MsoShapeType.msoChart || Shape.Type == Microsoft.Office.Core.MsoShapeType.msoDiagram)
                {
                    return new ObjectInspectorControlChart(Shape, BringIntoView);
                }
                return new ObjectInspectorControlImage(Shape, BringIntoView);
            }

            if (Selection.Information[Word.WdInformation.wdWithInTable] && Selection.Tables.Count > 0)
            {
                Word.Table Table = Selection.Tables[1];
                return new ObjectInspectorControlTable(WindowHwnd, Table, Document.CommandBars.GetVisibleMso(MultilingualStrings.MSO_BTN_TABLE_STYLE_FROMSTYLE), () => Document.ActiveWindow.ScrollIntoView(Table.Range));
            }

            if (Selection.Hyperlinks.Count > 0)
            {
                return new ObjectInspectorControlHyperlink(Selection.Hyperlinks[1]);
            }

            Word.Range Paragraph = Selection.Paragraphs[1].Range;
            if (Selection.Paragraphs[1].OutlineLevel != Word.WdOutlineLevel.wdOutlineLevelBodyText)
            {
                return new ObjectInspectorControlHeadings(Paragraph, null, () => Document.ActiveWindow.View.Type = Word.WdViewType.wdOutlineView);
            }

            return EmptyPage;
        }
    }
}
