/*
 * Turns a Word ActiveX check box into one PDF widget annotation in JSON, carrying its page, a
 * fixed 10-point square, its style and a read-only flag. Position, size, page and the OLE object
 * come from inherited members; inlined controls shift the square and the rectangle.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using BrewerSettings = AddinRibbon.BrewerSettings;
using SimpleJSON;

namespace SydeRel.FormFields
{
  class ActiveXCheckBox : ActiveXControl
  {
    public const int CheckSideLength = 10;

    public ActiveXCheckBox(OLEFormat OLE, Boolean Inlined, BrewerSettings.CheckBoxStyle CheckBoxStyle) :
      base(OLE, Inlined)
    {
      this.CheckBoxStyle = CheckBoxStyle;
    }

    public BrewerSettings.CheckBoxStyle CheckBoxStyle { get; }

    public override float RectTop // slightly moves down the X when inlined
    {
      get
      {
        if (!Inlined)
          return (Top);

        return (Top + 2);
      }
    }

    public override float RectHeight
    {
      get
      {
        if (!Inlined)
          return (Height);

        // Inlined height loses 6 points, so a 20-point control reports 14.
        return (Height - 6);
      }
    }

    public override List<JSONObject> GetPDFRepresentation()
    {
      List<JSONObject> AnnotsList = new List<JSONObject>();

      JSONObject Rect = new JSONObject();

      Rect.Add("page", Page);
      Rect.Add("view", "Fit");

      // Centers the square vertically and, when inlined, drops it by LineHeight minus Height: Top
      // 100, Height 16, LineHeight 20 gives 100 + 3 + 4 = 107.
      float CheckTop = Top + (Height - CheckSideLength) / 2 + (Inlined ? LineHeight - Height : 0);
      Rect.Add("rect", new JSONArray() { Left, CheckTop, CheckSideLength, CheckSideLength });

      JSONObject Annot = new JSONObject();

      Annot.Add("subtype", "Widget");
      Annot.Add("alternativeText", AlternativeText);
      Annot.Add("name", OLEObj.name);
      Annot.Add("checkboxStyle", CheckBoxStyle.ToString());
      Annot.Add("kids", new JSONArray());

      // The key is added only when true and left out otherwise.
      if (OLEObj.readOnly)
        Annot.Add("readOnly", true);

      Annot.Add("destination", new JSONArray() { Rect });

      AnnotsList.Add(Annot);

      return AnnotsList;
    }
  }
}
