/*
 * Turns a combo box embedded in a Word document into a JSON description of a PDF choice field. The
 * field has combo and sort flags, options read from one column of the control's list, and one
 * annotation placed by the inherited page and rectangle values.
 */
using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel
{
    class ActiveXComboBox : ActiveXControl
    {
        /// <summary>
        /// Zero-based list column used for option text; stays 0 when the control's TextColumn is 0
        /// or less.
        /// </summary>
        int TextColumn;

        public ActiveXComboBox(Word.OLEFormat OLE, bool Inlined) : base(OLE, Inlined)
        {
            if ((OLE.Object as dynamic).TextColumn > 0)
            {
                // The control's TextColumn counts from 1, so a value of 2 reads column index 1 of
                // List.
                TextColumn = (OLE.Object as dynamic).TextColumn - 1;
            }
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Show()
        {
            base.Show();
        }


        public override List<SimpleJSON.JSONObject> GetPDFRepresentation()
        {
            // Create the annotation
            List<SimpleJSON.JSONObject> PDFRepresentation = new List<SimpleJSON.JSONObject>();

            SimpleJSON.JSONObject AnnotationJSON = new SimpleJSON.JSONObject();
            AnnotationJSON.Add("Page", Page);
            AnnotationJSON.Add("Anchor", "TopLeft");
            AnnotationJSON.Add("Rect", new SimpleJSON.JSONArray() { Left,Top,Width,Height});


            var Flags = new SimpleJSON.JSONArray() { "Combo", "Sort" };
            var Options = new SimpleJSON.JSONArray();


            // Each list row gives one option string; an empty list leaves Options empty.
            for (int i = 0; i < (OLE.Object as dynamic).ListCount; i++)
            {
                Options.Add((OLE.Object as dynamic).List[i, TextColumn].ToString());
            }
            var ChoiceJSON = new SimpleJSON.JSONObject();
            ChoiceJSON.Add("Type", "Choice");
            ChoiceJSON.Add("Name", (OLE.Object as dynamic).Name);
            ChoiceJSON.Add("Flags", Flags);
            ChoiceJSON.Add("Options", Options);
            // The annotation is wrapped in an array, giving the field exactly one widget.
            ChoiceJSON.Add("Annotation", new SimpleJSON.JSONArray() { AnnotationJSON });

            PDFRepresentation.Add(ChoiceJSON);
            return PDFRepresentation;
        }
    }
}
