/*
 * Turns a Word ActiveX combo box into one PDF widget annotation in JSON, with its full rectangle,
 * both Combo and Listbox type flags, and one choice string per list row. The constructor fixes
 * which list column supplies the text, and GetPDFRepresentation reads every row from that column.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using SimpleJSON;

namespace SydeRel.FormFields
{
  class ActiveXComboBox : ActiveXControl
  {
    int TextColumn;

    public ActiveXComboBox(OLEFormat OLE, Boolean Inlined) :
      base(OLE, Inlined)
    {
      // TextColumn stays 0 unless the control reports a one-based column above 0, so choices then come
      // from the first column.
      if (OLEObj.textColumn > 0)
        TextColumn = OLEObj.textColumn - 1;
    }

    public override List<JSONObject> GetPDFRepresentation()
    {
      List<JSONObject> AnnotsList = new List<JSONObject>();

      JSONObject Rect = new JSONObject();

      Rect.Add("page", Page);
      Rect.Add("view", "Fit");
      Rect.Add("rect", new JSONArray() { Left, Top, Width, Height });

      JSONArray Types = new JSONArray();
      Types.Add("Combo");
      Types.Add("Listbox");

      JSONArray ChoicesArray = new JSONArray();

      // A listCount of 0 leaves the choices array empty.
      for (int choice = 0; choice < OLEObj.listCount; ++choice)
        ChoicesArray.Add(OLEObj.list[choice, TextColumn].ToString());

      JSONObject Annot = new JSONObject();

      Annot.Add("subtype", "Widget");
      Annot.Add("alternativeText", AlternativeText);
      Annot.Add("name", OLEObj.name);
      Annot.Add("type", Types);
      Annot.Add("choices", ChoicesArray);
      Annot.Add("destination", new JSONArray() { Rect });

      AnnotsList.Add(Annot);

      return AnnotsList;
    }
  }
}
