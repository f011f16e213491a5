/*
 * Export areas are stored per Excel window in ExportAreaCache, keyed by the active window's
 * handle. These methods check whether the stored area belongs to the active sheet and bring it
 * back into view. A window with no cache entry gets false from the check, and the show method does
 * nothing for it.
 */
namespace ValbeVio
{
    using AddinRibbon.Interfaces;
    using AddinRibbon.Utils;
    using ValbeVio.Properties;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Tools.Excel;
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Excel = Microsoft.Office.Interop.Excel;

    partial class ThisAddIn : IAlvavexPdfBrewerAddIn
    {
        public bool ExportAreaBelongsToCurrentSheet()
        {
            ExportAreaHelper helper;
            // Because the key is the window handle, each Excel window keeps its own export area.
            if (ExportAreaCache.TryGetValue(Application.ActiveWindow.Hwnd, out helper))
            {
                try
                {
                    // A helper with no stored range counts as belonging to whatever sheet is
                    // active.
                    if (helper.ExportAreaSelection == null || helper.ExportAreaSelection.Parent == Application.ActiveSheet)
                    {
                        return true;
                    }

                    return false;
                }
                catch (COMException ex)
                {
                    // Reading the stored range through COM can fail; the export area is then
                    // cleared, and the check reports false.
                    ClearExportArea();
                    QuickLogger.LogError(string.Format(Localization.Exception_COMException, ex));
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public void ShowExportArea()
        {
            if (ExportAreaCache.TryGetValue(Application.ActiveWindow.Hwnd, out var helper))
            {
                if (helper.ExportAreaSelection != null)
                {
                    // The owning sheet is activated first, because Excel selects only ranges on
                    // the active sheet.
                    helper.ExportAreaSelection.Parent.Activate();
                    helper.ExportAreaSelection.Select();
                    return;
                }
                // With no stored range, a multi-cell selection is selected again; a single cell is
                // left as it is.
                if (Application.Selection is Excel.Range selection && selection.Count > 1)
                {
                    selection.Select();
                }
            }
        }
    }
}
