/*
 * Renders an ActiveX label as a single JSON form XObject for the PDF output. The XObject holds its
 * name, tooltip, caption and font size. A nested widget entry under "/AP" carries the page and the
 * rectangle.
 */
using SimpleJSON;
using System.Collections.Generic;

namespace SydeRel.FormFields
{
	internal class ActiveXLabel : ActiveXControl
	{
		public ActiveXLabel(Microsoft.Office.Interop.Word.OLEFormat OLE, bool Inlined) : base(OLE, Inlined)
		{
		}


		public override List<JSONObject> GetPDFRepresentation()
		{
			List<JSONObject> JSONData = new List<JSONObject>();
			JSONObject JSONControlLabel = new JSONObject
			{
				{ "page", Page },
				{ "type", "/Widget" },
				{ "rect", new JSONArray { Left, Top, Width, Height } }
			};
			JSONObject JSONControlAP = new JSONObject
			{
				{ "/Subtype", "/Form" },
				{ "/TU", AlternativeText }
			};
			JSONControlAP.Add("Name", ((dynamic)OLEObj).Name);
			JSONControlAP.Add("/Type", new JSONArray { "/XObject" });
			// A null or empty caption becomes "", so "/N" always holds a string.
			dynamic Caption = string.IsNullOrEmpty(((dynamic)OLEObj).Caption) ? "" : ((dynamic)OLEObj).Caption;
			JSONControlAP.Add("/N", Caption);
			// The dynamic font size is cast to double before it is stored in the JSON.
			JSONControlAP.Add("font-size", (double)((dynamic)OLEObj).Font.Size);

			JSONControlAP.Add("/AP", new JSONArray { JSONControlLabel });
			JSONData.Add(JSONControlAP);

			return JSONData;
		}
	}
}
