using SimpleJSON;

namespace AddinRibbon.Interfaces
{
	/// <summary>
	/// The Excel layout metadata that the export pipeline adds to the PDF (CollectDataStep):
	/// formulas, page content combining, text regions and comments.
	/// </summary>
	public interface IExcelLayout
	{
		/// <summary>An object with "margins-LTRB", "formulas" and "formulas-doxiview".</summary>
		JSONObject FormulasInfo();
		bool ContainsFormulas();
		bool NeedsToCombineContent();
		string PageContentCombineProperty();
		string GetTextExtractionRegions();
		/// <summary>The comments as XFDF.</summary>
		string CommentsInfo();
		bool ContainsComments();
		bool ContainsThreadedComments();
		void SearchKey(Microsoft.Office.Interop.Excel.Range Sel);
	}
}
