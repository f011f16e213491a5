using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SydeRel.FormFields
{
    class ActiveXListBox : ActiveXControl
    {
        private List<string> Items = new List<string>();
        private int TextColumn;
        public ActiveXListBox(OLEFormat OLE, bool Inlined) : base(OLE, Inlined)
        {
            // TextColumn is one-based (-1 and 0 name no column) and List is zero-based, so the
            // field stays 0, the first column, unless the control names a column above 0.
            if (OLEObj.TextColumn > 0)
            {
                TextColumn = OLEObj.TextColumn - 1;
            }

            // get the items from the list, taking the text column of each row
            for (int i = 0; i < OLEObj.ListCount; i++)
            {
                // Every row adds one entry in list order, so an empty list gives an empty options
                // array.
                Items.Add(OLEObj.List[i, TextColumn].ToString());
            }

        }
        /// <summary>
        /// Returns a single field whose only kid is the widget holding page and rectangle.
        /// </summary>
        public override List<JSONObject> GetPDFRepresentation()
        {
            List<JSONObject> widgets = new List<JSONObject>();
            JSONObject widget = new JSONObject
            {
                { ConstantsAndLiterals.page, Page },
                { ConstantsAndLiterals.subtype, LiteralsForCSable.Widget },
                { ConstantsAndLiterals.Rect, new JSONArray { Left, Top, Width, Height } }
            };

            // Holds one value that is written under the ff key.
            var apStreamt = new JSONArray { LiteralsForCSable.n};
            var options = new JSONArray();
            foreach (var item in Items)
            {
                options.Add(item);
            }

            // A list box with no row chosen reads Null (DBNull) and is written with an empty value.
            dynamic Value = OLEObj.Value;
            JSONObject jsonWidget = new JSONObject
            {
                { LiteralsForCSable.ft, LiteralsForCSable.Ch },
                { ConstantsAndLiterals.TU, AlternativeText },
                { ConstantsAndLiterals.V, Value is System.DBNull ? "" : Value },
                { LiteralsForCSable.ff, apStreamt },
                {LiteralsForCSable.Opt, options },
                { LiteralsForCSable.Kids, new JSONArray { widget } }
            };

            widgets.Add( jsonWidget);
            return widgets;
        }
    }
}
