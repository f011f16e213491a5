/*
 * Helper types and handlers for the add-in, keyed to Excel windows by their handle. A sheet
 * selection can be added to the export area of the active window, settings are saved on shutdown,
 * and a default error dialog is shown centred on the active window. The nested classes hold
 * per-window state for the export area, the e-invoice pane and page centring.
 */
using System;
using System.Security.Permissions;

using AddinRibbon.EInvoice;
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;

using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace ValbeVio
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : AddInBase, IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout
    {
        public partial class ExportAreaHelper
        {
            public Range ExportAreaSelection;

            public ExportAreaHelper() { }
        }

        /// <summary>
        /// Adds Sel to the active window's export area, if that window has an entry in
        /// ExportAreaCache, and then makes the top-left cell of Sel active.
        /// </summary>
        void ProcessExportAreaSelection(Range Sel)
        {
            ExportAreaHelper Helper;
            if (ExportAreaCache.TryGetValue(Application.ActiveWindow.Hwnd, out Helper))
            {
                // The first selection is stored as it is, because there is nothing yet to union it
                // with. Later selections are merged with Application.Union.
                Helper.ExportAreaSelection = Helper.ExportAreaSelection == null ? Sel : Application.Union(Helper.ExportAreaSelection, Sel);
                Application.ActiveSheet.Cells(Sel.Row, Sel.Column).Activate();
            }

            dynamic Sheet = Application.ActiveSheet;
            // The handler is detached even when the window has no cache entry, so each
            // subscription takes in at most one selection.
            Sheet.SelectionChange -= ExportAreaSelectionEvent;
        }

        void ThisAddIn_Shutdown(object Sender, EventArgs Args)
        {
            QuickLogger.LogInfo("Saving Settings..");
            Ribbon.SaveCachedSettings();
            QuickLogger.LogInfo("Saved.");
        }

        void ShowDefaultErrorMessage()
        {
            var ErrorDlg = new CustomizedErrorMsgBox(Ribbon.ResourceManager.GetString("DefaultErrorText"));
            // Centring uses the active window's handle and whether that window is maximized.
            RibbonUtils.CenterOnOwner(ErrorDlg, (IntPtr)Application.ActiveWindow.Hwnd, Application.ActiveWindow.WindowState == XlWindowState.xlMaximized);
            ErrorDlg.ShowDialog();
        }

        /// <summary>
        /// The e-invoice pane of one Excel window (EInvoicePanes): a class, so what is set on the
        /// helper read from the dictionary lasts.
        /// </summary>
        public class EInvoicePaneHelper
        {
            public bool InvoiceReady;
            public bool ReportingErrors;
            public EInvoiceFormat Format;
            public EInvoiceWizard Wizard;
            public CustomTaskPane Pane;

            public EInvoicePaneHelper() { }
        }

        /// <summary>
        /// Holds whether a sheet is centred horizontally and vertically.
        /// </summary>
        public class SheetPageSetup
        {
            public bool centeredH;
            public bool centeredV;

            public SheetPageSetup() { }
        }
    }
}
