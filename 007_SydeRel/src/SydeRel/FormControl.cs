using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel
{
    abstract class FormControl
    {
        public abstract void Hide();
        public abstract void Show();
        public abstract List<JSONObject> GetPDFRepresentation();

        public float Top { get; set; }
        public float Left { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public int Page { get; set; }
        public float PageWidth { get; set; }
        public float PageHeight { get; set; }

        public static List<FormControl> CollectControls(Word.Document Document)
        {
            List<CustomSignatureControl> SigControls = CustomSignatureControl.CollectSignatureControls(Document);

            List<ActiveXControl> ActiveXControls = ActiveXControl.CollectActiveXControls(Document);
            // Some checkbox options have had their text annotations baked inside of them. That text must be HIDDEN, otherwise BigDoc will not see this control
            // and will not treat it as a checkmark.
            var ActiveXGroups = from c in ActiveXControls
                                where c.Inlined
                                group c by new { c.Top, c.Page };   // LIFEHACK: anonymous objects' Equals methods compare values, not references.
            // Find the highest OLE control in a group of same-line options and pad them all to its height, so they're all DEFINITELY hidden by its hid mask.
            foreach (var Group in ActiveXGroups)
            {
                // Every member of a line gets the tallest height in it, so each mask and each
                // check offset uses the same line height.
                float Max = Group.AsParallel().Max(c => c.Height);
                Group.AsParallel().ForAll(c => c.LineHeight = Max);
            }

            var RetVal = new List<FormControl>();
            // Signature controls always come before ActiveX controls in the result.
            RetVal.AddRange(SigControls);
            RetVal.AddRange(ActiveXControls);

            return RetVal;
        }

        private static void ProcessDuplicates(ref JSONArray Root)
        {
            if (Root.IsArray)
                foreach (JSONObject c in Root.AsArray)
                {
                    string Name = c["Name"];
                    if (!String.IsNullOrWhiteSpace(Name))
                    {
                        JSONArray Copies = new JSONArray();
                        foreach (JSONObject c2 in Root.AsArray)
                        {
                            if (Name == c2["Name"])
                            { Copies = c2["Annotation"].AsArray; }
                        }
                        foreach (JSONArray c2 in Copies)
                        {
                            c["Annotation"].AsArray.Add(c2["Rect"]);
                        }
                    }
                }
        }
    }
}
