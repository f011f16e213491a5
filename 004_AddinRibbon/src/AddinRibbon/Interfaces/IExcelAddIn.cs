using System;
using System.Collections.Generic;

namespace AddinRibbon.Interfaces
{
	/// <summary>
	/// The Excel host's sheet selection, layout toggles and export area, as the Ribbon and the
	/// export pipeline call them. (006 calls the same interface a.ISheetBookAddIn.)
	/// </summary>
	public interface IExcelAddIn
	{
		SheetBookMenu GetSelectedSheetBookMenu();
		void SelectSheetBookMenu(SheetBookMenu selection);

		/// <summary>The sheets to export for the selection: name, and whether it is the e-invoice sheet.</summary>
		List<Tuple<string, bool>> GetSheetsList(SheetBookMenu SheetSelection);
		void RevertSheetSelection(string shName);

		bool GetAdjustPageToSheetLayout();
		void SetAdjustPageToSheetLayout(bool Pressed);
		bool GetDetectFormulas();
		void SetDetectFormulas(bool Pressed);
		bool GetDetectComments();
		void SetDetectComments(bool Pressed);

		void DefineExportArea();
		void AddExportArea();
		void ShowExportArea();
		void ClearExportArea();
		bool IsExportAreaEmpty();
		bool ExportAreaBelongsToCurrentSheet();
	}
}
