// ThisAddIn's state and the members that its other parts call and none of them holds: the
// startup wiring, the export area selection and the e-invoice field painting.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Threading;
using AddinRibbon.BrewerSettings;
using AddinRibbon.EInvoice;
using AddinRibbon.Interfaces;
using Microsoft.Office.Interop.Excel;
using SharedExcel;
using SimpleJSON;

namespace ValbeVio
{
    public sealed partial class ThisAddIn
    {
        internal AddinRibbon.Ribbon Ribbon;
        public SettingsReader BrewerSettings { get; internal set; }
        private CultureInfo Culture;
        private Dispatcher DispatcherInternal;
        private readonly object ShowNewsLock = new object();
        private readonly string PreTempFolderRoot = Path.Combine(Path.GetTempPath(), "brewerTemp");
        private string defaultPrinterName;
        /// <summary>Rectangles drawn on the pages; the Excel host draws none.</summary>
        private readonly JSONArray Shapes = new JSONArray();

        // Per Excel window (keyed by its handle).
        private readonly FlagsHelper FlagsHelper = new FlagsHelper();
        private readonly Dictionary<int, ExportAreaHelper> ExportAreaCache = new Dictionary<int, ExportAreaHelper>();
        internal readonly Dictionary<int, ExcelLayoutInfo> ExcelLayoutCache = new Dictionary<int, ExcelLayoutInfo>();
        private readonly Dictionary<int, EInvoicePaneHelper> EInvoicePanes = new Dictionary<int, EInvoicePaneHelper>();
        /// <summary>The sheets' centring before an export, by sheet name.</summary>
        private readonly Dictionary<string, SheetPageSetup> SheetsPageSetup = new Dictionary<string, SheetPageSetup>();

        private DocEvents_SelectionChangeEventHandler ExportAreaSelectionEvent;

        // The e-invoice field being painted: the handler waiting for the user's selection, the
        // colour, and the wizard's callbacks for a finished and for a cancelled painting.
        private DocEvents_SelectionChangeEventHandler SelectionEvent;
        private object PaintedSheet;
        private Color SelectionEventColor;
        private Color Color => SelectionEventColor;
        private EInvoiceWizard.CompletePaintingFn Complete;
        private Action CancelSelectionEvent;
        private Range Selection;
        private Range oldRange;
        private Dictionary<long, List<int>> oldColorMap;

        private void InternalStartup()
        {
            Startup += new EventHandler(ThisAddIn_Startup);
            Shutdown += new EventHandler(ThisAddIn_Shutdown);
        }

        private void ThisAddIn_Startup(object Sender, EventArgs Args)
        {
            DispatcherInternal = Dispatcher.CurrentDispatcher;
            Application.WorkbookOpen += Init;
        }

        /// <summary>The next selection on the active sheet becomes the window's export area.</summary>
        public void DefineExportArea()
        {
            ExportAreaCache[Application.ActiveWindow.Hwnd] = new ExportAreaHelper();
            ListenForExportAreaSelection();
        }

        /// <summary>The next selection on the active sheet is added to the window's export area.</summary>
        public void AddExportArea()
        {
            if (!ExportAreaCache.ContainsKey(Application.ActiveWindow.Hwnd))
            {
                ExportAreaCache[Application.ActiveWindow.Hwnd] = new ExportAreaHelper();
            }
            ListenForExportAreaSelection();
        }

        private void ListenForExportAreaSelection()
        {
            SelectSheetBookMenu(SheetBookMenu.SelectedExportArea);
            ExportAreaSelectionEvent = new DocEvents_SelectionChangeEventHandler(ProcessExportAreaSelection);
            dynamic Sheet = Application.ActiveSheet;
            Sheet.SelectionChange -= ExportAreaSelectionEvent;
            Sheet.SelectionChange += ExportAreaSelectionEvent;
            WorkbookEvents_Event Workbook = (WorkbookEvents_Event)Application.ActiveWorkbook;
            Workbook.SheetSelectionChange -= InvalidateExportAreaOptionWhenChangeSheet;
            Workbook.SheetSelectionChange += InvalidateExportAreaOptionWhenChangeSheet;
        }

        /// <summary>The export area options depend on the active sheet, so the ribbon asks again.</summary>
        private void InvalidateExportAreaOptionWhenChangeSheet(object Sh, Range Target)
        {
            Ribbon.InvalidateAll();
        }

        /// <summary>
        /// The wizard's PaintItem: the next selection on the active sheet is painted in Color
        /// (SearchKey), then CompletePaint gets the check whether the cells still show it;
        /// AbortPaint is called when the painting is cancelled.
        /// </summary>
        private void PaintItem(Color Color, EInvoiceWizard.CompletePaintingFn CompletePaint, Action AbortPaint)
        {
            dynamic Sheet = Application.ActiveSheet;
            if (SelectionEvent != null)
            {
                ((dynamic)PaintedSheet).SelectionChange -= SelectionEvent;
            }
            PaintedSheet = Sheet;
            SelectionEventColor = Color;
            Complete = CompletePaint;
            CancelSelectionEvent = AbortPaint;
            SelectionEvent = new DocEvents_SelectionChangeEventHandler(Sel => ((IExcelLayout)this).SearchKey(Sel));
            Sheet.SelectionChange += SelectionEvent;
            WorkbookEvents_Event Workbook = (WorkbookEvents_Event)Application.ActiveWorkbook;
            Workbook.SheetSelectionChange -= AbortPaintingWhenChangeSheet;
            Workbook.SheetSelectionChange += AbortPaintingWhenChangeSheet;
        }

        /// <summary>A selection on another sheet cancels a painting that is still waiting.</summary>
        private void AbortPaintingWhenChangeSheet(object Sh, Range Target)
        {
            if (Sh == PaintedSheet)
            {
                return;
            }
            if (SelectionEvent != null)
            {
                CancelSelectionEvent?.Invoke();
                ((dynamic)PaintedSheet).SelectionChange -= SelectionEvent;
                SelectionEvent = null;
            }
            ((WorkbookEvents_Event)Application.ActiveWorkbook).SheetSelectionChange -= AbortPaintingWhenChangeSheet;
        }
    }
}
