/*
 * Turns one sheet of the running Excel workbook into an edited Open XML copy split into pages, and
 * gathers layout data for each page. The constructor runs NavigateOpenXML at once. That method
 * saves the workbook to a temporary .xlsm, opens the copy with the Open XML SDK, and reads the
 * sheet's print area and manual breaks. From these it derives the row and column breaks that cut
 * the area into pages. The sheet's margins and centering are stripped, then it is cloned once per
 * page; each clone gets its own print area, a marker cell past the whole area, and entries in
 * WorkbookLayoutInfo and SheetsRelativeLayoutInfo. The path of the edited copy goes into
 * WorkbookCopyFileName when the run completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using SharedExcel.OOXML;

namespace SharedExcel
{
    public partial class ExcelLayoutTool
    {
        /// <summary>
        /// Set only when a NavigateOpenXML run finishes without throwing. It holds the temporary
        /// .xlsm path as SaveAsTemporaryOpenXML left it, since that call receives the path by ref
        /// and may change it.
        /// </summary>
        public string WorkbookCopyFileName { get; private set; }

        private readonly string SpecialCellColor = "F7D864";

        /// <summary>
        /// PaperSize code that PlaceSheetToTopLeftCorner writes into the PageSetup of the processed
        /// sheet, and so into every page copy.
        /// </summary>
        private readonly byte biggestPaperSizeCode = 231;

        /// <summary>
        /// Win32 imports for device contexts, GDI font creation and per-character ABC widths;
        /// handles come back typed as int.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetDC")]
        public static extern int GetDC(IntPtr hwnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindowA")]
        public static extern int FindWindowA(string lpClassName, string lpWindowName);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        public static extern int GetDeviceCaps(IntPtr hDC, int nIndex);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        public static extern int SelectObject(IntPtr hDC, IntPtr hObject);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern int DeleteObject(IntPtr hObject);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CreateFontA")]
        public static extern int CreateFontA(int nHeight, int nWidth, int nEscapement, int nOrientation, int fnWeight, bool fdwItalic, bool fdwUnderline, bool fdwStrikeOut, uint fdwCharSet, uint fdwOutputPrecision, uint fdwClipPrecision, uint fdwQuality, uint fdwPitchAndFamily, string lpszFace);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "GetCharABCWidthsFloatA")]
        public static extern int GetCharABCWidthsFloatA(IntPtr hdc, uint iFirst, uint iLast, ref tABCFloat lpABC);

        /// <summary>
        /// Public result of a run. InitWorkbookLayoutInfo replaces its sheet dictionary, referenced
        /// cells, margins and merge cache at the start of each NavigateOpenXML call.
        /// </summary>
        public ExcelLayoutInfo WorkbookLayoutInfo { get; private set; } = new ExcelLayoutInfo();

        /// <summary>
        /// Keyed by page sheet name. Each page's entry is written with the indexer, so a repeated
        /// name overwrites the earlier entry instead of throwing.
        /// </summary>
        private Dictionary<string, SheetRelativeLayoutHelper> SheetsRelativeLayoutInfo = new Dictionary<string, SheetRelativeLayoutHelper>();

        #region conversion

        private const double minimumRowHeight = 3.25;
        private const double minimumColumnWidth = 0.34;
        private double maxPageSize = 8000;
        /// <summary>
        /// Public lists that NavigateOpenXML clears after DetectRectanglePageMergeMode has run.
        /// </summary>
        public List<uint> mergeRowBreaks = new List<uint>();
        public List<uint> mergeColBreaks = new List<uint>();

        /// <summary>
        /// Excel's sheet size limits: 1,048,576 rows and 16,384 columns.
        /// </summary>
        private readonly int excelRowLimit = 1048576;
        private readonly int excelColumnLimit = 16384;

        /// <summary>
        /// Runs the whole conversion inside the constructor, so a constructed instance already
        /// holds the results or the constructor has thrown.
        /// </summary>
        public ExcelLayoutTool(Microsoft.Office.Interop.Excel.Application Application, AddinRibbon.Utils.CustomResourceManager Manager, System.Windows.Threading.Dispatcher Dispatcher, string TempPath, string sheetName, ConversionInfo ConversionParameters)
        {
            // Only the path, the sheet name and the application are checked. Manager, Dispatcher
            // and ConversionParameters are dereferenced later without checks.
            if (string.IsNullOrEmpty(TempPath) || string.IsNullOrEmpty(sheetName) || Application == null)
            {
                throw new MethodAccessException("Path or sheetName is null or empty or application is null");
            }
            NavigateOpenXML(Application, Manager, Dispatcher, TempPath, sheetName, ConversionParameters);
        }

        /// <summary>
        /// Steps run in a fixed order: reset results, save and open the copy, read breaks, fix
        /// boundaries, zero margins, clone pages, then fill each page. The margins are zeroed
        /// before cloning so every clone inherits that setup.
        /// </summary>
        public void NavigateOpenXML(Microsoft.Office.Interop.Excel.Application Application, AddinRibbon.Utils.CustomResourceManager Manager, System.Windows.Threading.Dispatcher Dispatcher, string TempPath, string sheetName, ConversionInfo ConversionParameters)
        {
            //check if an active selection exists
            int hwnd = Application.Hwnd;

            // Starts empty and receives its value from SaveAsTemporaryOpenXML, which may rewrite
            // it through ref.
            string XlsmWorksheetTempPath = "";

            // Interop handle to the live sheet, used only by FetchFormulas alongside the Open XML
            // copy.
            Microsoft.Office.Interop.Excel.Worksheet wsh = (Microsoft.Office.Interop.Excel.Worksheet)Application.Sheets[sheetName];
            // Must run before the page loop: InitSheetLayoutInfo uses Dictionary.Add, which would
            // throw on names left over from an earlier run.
            InitWorkbookLayoutInfo();
            //Temporal open xml xlsm file generation for processing
            XlsmWorksheetTempPath = System.IO.Path.Combine(TempPath, "2.xlsm");
            // Everything after this edits the saved copy, not the workbook open in Excel.
            SaveAsUtils.SaveAsTemporaryOpenXML(Application, Manager, ref XlsmWorksheetTempPath);

            //copy excel with openx
            SpreadsheetDocument tempDocument = SpreadsheetDocument.Open(XlsmWorksheetTempPath, true);
            // The finally disposes the editable package even when a step throws; disposing an
            // editable SpreadsheetDocument with default settings writes pending changes to the
            // file.
            try
            {
                //Hide siblings
                WorkbookPart workbookPart = tempDocument.WorkbookPart;
                if (workbookPart is null)
                {
                    throw new Exception("WorkbookPart is null");
                }

                Sheet sheet;
                UInt32Value sheetId;
                // Provides the Sheet element and sheet id for sheetName. The rest of the method
                // relies on both: the Sheet to find the part and to clone, the id as the base for
                // new sheet ids.
                HideRestOfSheets(workbookPart, sheetName, out sheet, out sheetId);

                List<WorksheetPart> worksheetParts = new List<WorksheetPart>();
                // The part is resolved through the Sheet's relationship id; index 0 of
                // worksheetParts is always this original page.
                WorksheetPart activeWorksheetPart = workbookPart.GetPartById(sheet.Id) as WorksheetPart;
                worksheetParts.Add(activeWorksheetPart);
                Sheets sheetsXML = workbookPart.Workbook.GetFirstChild<Sheets>();

                // Fetch layout related Values
                DefinedName currentPrintArea;
                List<uint> listColBreaks;
                List<uint> listRowBreaks;
                // The break lists come back already removed from the sheet XML, so they live only
                // in these lists from here on.
                FetchLayoutValues(activeWorksheetPart, workbookPart, sheetName, out currentPrintArea, out listColBreaks, out listRowBreaks);

                if ((listRowBreaks != null && listRowBreaks.Count > 0) || (listColBreaks != null && listColBreaks.Count > 0))
                {
                    AddinRibbon.Dialogs.CustomMessageBox MsgBox = null;
                    // Invoke blocks until the dialog closes on the UI thread, so MsgBox is set
                    // before the check below.
                    Dispatcher.Invoke(() =>
                    {
                        MsgBox = new AddinRibbon.Dialogs.CustomMessageBox(Manager.GetString("CustomPageBreaksMessageTitle"), Manager.GetString("CustomPageBreaksMessage"), Manager.GetString("CustomPageBreaksOption1"), Manager.GetString("CustomPageBreaksOption2"));
                        AddinRibbon.Utils.RibbonUtils.CenterOnOwner(MsgBox, (IntPtr)Application.ActiveWindow.Hwnd, Application.ActiveWindow.WindowState == Microsoft.Office.Interop.Excel.XlWindowState.xlMaximized);
                        MsgBox.ShowDialog();
                    });
                    // Any outcome but Button2 clears the user's breaks, including a null MsgBox.
                    // DefineBoundaries then adds only the area's bottom-right edges, which
                    // normally gives a single page.
                    if (MsgBox?.Result != AddinRibbon.Dialogs.CustomMessageBox.ResultButton.Button2)
                    {
                        listRowBreaks.Clear();
                        listColBreaks.Clear();
                    }
                }

                // Seek if there are header columns/rows which might extend Y axis
                List<CellRange> mergedCells = ExcelLayoutInspector.DetectMergeCells(activeWorksheetPart.Worksheet);

                // Define bottom right boundaries of the current area
                CellCoordinates pageAreaBoundaries;
                CellCoordinates realBoundaries;
                // pageAreaBoundaries is the top-left of the area to export: the print area's first
                // cell, else (1,1). realBoundaries is the bottom-right extent of the content.
                DefineBoundaries(activeWorksheetPart, currentPrintArea, mergedCells, listColBreaks, listRowBreaks, out pageAreaBoundaries, out realBoundaries);
                // Prepares bottom right boundaries of every area to be less than valid page size and as page breaks, sheet per sheet

                CheckIfBoundariesExceedPageSize(activeWorksheetPart, listColBreaks, listRowBreaks, pageAreaBoundaries, realBoundaries, GetWidthMeasuringUnitInPoints(workbookPart, hwnd));

                // One page per pair of breaks. For example, 3 row breaks and 2 column breaks give
                // 6 pages, so the loop below makes 5 copies next to the original.
                int sheetsInWorkbook = listColBreaks.Count * listRowBreaks.Count;

                //Prepares the rest of sheets (workbook parts) and Places the areas to the top left corner of the sheets
                PlaceSheetToTopLeftCorner(activeWorksheetPart, WorkbookLayoutInfo.Margins);

                //Copy sheet so that the number of sheets == layout areas that can be copied
                sheetId = sheetId + 1U;
                // sheetNames and worksheetParts grow in step, so the same index gives a page's
                // name and its part in the row-major page loop.
                List<string> sheetNames = new List<string>();
                sheetNames.Add(sheet.Name);
                // Runs sheetsInWorkbook - 1 times; with a single page no copy is made.
                for (; sheetsInWorkbook > 1; sheetsInWorkbook--)
                {
                    WorksheetPart originalPart;
                    using (System.IO.MemoryStream tempStream = new System.IO.MemoryStream())
                    using (SpreadsheetDocument tempPackage = SpreadsheetDocument.Create(tempStream, tempDocument.DocumentType, false))
                    {
                        // Round trip through a throwaway in-memory package. Adding a part that
                        // already belongs to this package would only add another relationship to
                        // the same part, while importing it from another package creates a
                        // separate copy.
                        WorksheetPart copiedWorksheetPart = tempPackage.AddWorkbookPart().AddPart(activeWorksheetPart);
                        originalPart = workbookPart.AddPart(copiedWorksheetPart);
                    }
                    //Prevent table id duplication
                    int tableParts = workbookPart.WorksheetParts.Sum(wp => wp.TableDefinitionParts.Count());
                    // The count is taken after the new copy was added, so it includes the copy's
                    // own table parts.
                    if (tableParts != 0)
                    {
                        FixupTableParts(originalPart, tableParts);
                    }

                    // PlaceSheetToTopLeftCorner guaranteed a PageSetup in the source before
                    // copying, so GetFirstChild is not null here. Its Id is set to the workbook's
                    // relationship id of the new part.
                    originalPart.Worksheet.GetFirstChild<PageSetup>().Id = workbookPart.GetIdOfPart(originalPart);
                    Sheet copiedSheet = sheet.CloneNode(true) as Sheet;
                    // For example, sheet "Report" with original sheet id 3 yields copies
                    // "Report4", "Report5" and so on, because sheetId was bumped once before the
                    // loop.
                    copiedSheet.Name = sheet.Name + sheetId;
                    copiedSheet.Id = workbookPart.GetIdOfPart(originalPart);
                    copiedSheet.SheetId = sheetId;

                    //Extend base reference rangeAssociated to original named range
                    sheetNames.Add(copiedSheet.Name);

                    // Without this Sheet entry in the workbook the copied part would not appear as
                    // a sheet.
                    sheetsXML.Append(copiedSheet);

                    worksheetParts.Add(originalPart);

                    sheetId = sheetId + 1U;
                }

                //Set at the end of each sheet tree, a special cell named range which will be translated to a paragraph as specified in its top left cell
                //Delimit print range with bottom right boundaries: as such, the top left corner will be placed at the beginning of the main sheet and all 
                //content not included will be hidden

                //Hide contents between coordinates
                int count = 0;
                // Page rows and columns start at the area's top-left, not at row or column 1, when
                // a print area exists.
                uint previousRow = pageAreaBoundaries.row;
                uint lastCol = 0;
                uint layoutSpecialCellRow = 0;
                uint layoutSpecialCellCol = 0;
                // The marker cell sits one row and one column past the whole area, at the same
                // coordinates on every page copy. Without a print area it follows the last break;
                // with one it follows realBoundaries.
                if (currentPrintArea == null)
                {
                    layoutSpecialCellRow = listRowBreaks.Last() + 1;
                    layoutSpecialCellCol = listColBreaks.Last() + 1;
                }
                else
                {
                    layoutSpecialCellRow = realBoundaries.row + 1;
                    layoutSpecialCellCol = realBoundaries.column + 1;
                }
                int sheetCounts = 1;
                // Pages are visited row by row. For example, start (1,1), row breaks [20,40] and
                // column break [5] give page 0 as rows 1-20, cols 1-5 and page 1 as rows 21-40,
                // cols 1-5.
                foreach (var bkRow in listRowBreaks)
                {
                    uint previousCol = pageAreaBoundaries.column;
                    uint countCol = 0;
                    foreach (var bkColumn in listColBreaks)
                    {
                        IEnumerable<Row> SheetHiddenRows = null;
                        IEnumerable<Column> SheetHiddenColumns = null;
                        // Throws if this name already has an entry, so each name must be unique
                        // within a run.
                        InitSheetLayoutInfo(sheetNames[count]);
                        //Relative page dimensions
                        SheetsRelativeLayoutInfo[sheetNames[count]] = new SheetRelativeLayoutHelper { fromRow = previousRow, toRow = bkRow, fromCol = previousCol, toCol = bkColumn};

                        //Relative Area export
                        WorksheetPart currentWorksheetPart = worksheetParts[count];
                        // Receives the merged ranges so the marker cell can be placed with those
                        // ranges in view; the returned cell is what FillCellColor colours.
                        Cell specialCell = CreateSpecialCell(currentWorksheetPart, layoutSpecialCellRow, layoutSpecialCellCol, mergedCells);
                        FillCellColor(workbookPart, specialCell);

                        // Print area definition for paper size retrieval
                        SetPrintArea(workbookPart, sheetNames[count], previousRow, previousCol, layoutSpecialCellRow, layoutSpecialCellCol);

                        // Line "visual" unification
                        HideRowsInBetween(currentWorksheetPart.Worksheet, bkRow, layoutSpecialCellRow);
                        // The print area set above runs from the page's top-left to the marker
                        // cell, so it also spans rows and columns between this page's breaks and
                        // that cell. These two calls receive exactly that gap.
                        HideColumnsInBetween(currentWorksheetPart.Worksheet, bkColumn, layoutSpecialCellCol);

                        //Measures
                        double layoutWidth, layoutHeight, layoutSpecialCellXPoints, layoutSpecialCellYPoints, widthMeasuringUnit, heightMeasuringUnit;
                        // Only the two measuring units from InitMeasures are used; the four size
                        // outputs are overwritten just below.
                        InitMeasures(currentWorksheetPart, out layoutWidth, out layoutHeight, out layoutSpecialCellXPoints, out layoutSpecialCellYPoints, out heightMeasuringUnit, out widthMeasuringUnit);

                        // The results are stored crosswise: the special cell's width goes into the
                        // Y variable and its height into the X variable.
                        // StoreSpecialCellForProperty receives them as the width and the height.
                        layoutSpecialCellYPoints = ReckonCellWidth(currentWorksheetPart.Worksheet, layoutSpecialCellCol, widthMeasuringUnit);
                        layoutSpecialCellXPoints = ReckonCellHeight(currentWorksheetPart.Worksheet, layoutSpecialCellRow, heightMeasuringUnit);

                        // Widths and heights cover only this page's span, previousCol..bkColumn
                        // and previousRow..bkRow, in points via the measuring units.
                        layoutWidth = ReckonLayoutWidth(currentWorksheetPart.Worksheet, (int)previousCol, (int)bkColumn, widthMeasuringUnit);
                        layoutHeight = ReckonLayoutHeight(currentWorksheetPart.Worksheet, (int)previousRow, (int)bkRow, heightMeasuringUnit);

                        // The stored reference is the cell just past the page corner, not the
                        // marker cell. For example, bkColumn 5 and bkRow 20 give "F21".
                        StoreSpecialCellForProperty(sheetNames[count], CoordinatesUtils.GetColLetterFromNumber((int)bkColumn + 1) + (bkRow + 1).ToString(), layoutWidth, width: layoutSpecialCellYPoints, layoutHeight, height: layoutSpecialCellXPoints);

                        //Comments
                        if (!ConversionParameters.comments && currentWorksheetPart.WorksheetCommentsPart != null)
                        {
                            // With comments turned off, both legacy and threaded comment parts are
                            // deleted. Threaded parts are removed only when a legacy comments part
                            // exists.
                            string worksheetCommentsPartId = currentWorksheetPart.GetIdOfPart(currentWorksheetPart.WorksheetCommentsPart);
                            currentWorksheetPart.DeletePart(worksheetCommentsPartId);
                            currentWorksheetPart.DeleteParts(currentWorksheetPart.WorksheetThreadedCommentsParts);
                        }

                        // These queries are evaluated at once into lists, so anything that keeps
                        // them sees this page's rows and columns even after previousRow and
                        // previousCol change later in the loop.
                        SheetHiddenRows = currentWorksheetPart.Worksheet.Descendants<Row>().Where(r =>
                        (r.Hidden != null && r.Hidden) &&
                        (previousRow <= r.RowIndex && !(r.RowIndex > bkRow))).ToList();

                        // Keeps a hidden column span exactly when Min..Max overlaps
                        // previousCol..bkColumn. For example, on page columns 6-10, a span 4-7 is
                        // kept and a span 12-14 is dropped.
                        SheetHiddenColumns = currentWorksheetPart.Worksheet.Descendants<Column>().Where(c =>
                        {
                            if (c.Hidden != null && c.Hidden)
                            {
                                if ((c.Min > previousCol || previousCol > c.Max) && (previousCol >= c.Min || c.Max >= bkColumn))
                                {
                                    return c.Min <= bkColumn && !(bkColumn > c.Max);
                                }
                                return true;
                            }
                            return false;
                        }).ToList();
                        // Hidden rows keep only rows whose index lies inside previousRow..bkRow,
                        // while hidden columns keep any overlapping span, even one reaching
                        // outside the page.
                        SheetsRelativeLayoutInfo[sheetNames[count]].HiddenRows = SheetHiddenRows;
                        SheetsRelativeLayoutInfo[sheetNames[count]].HiddenColumns = SheetHiddenColumns;

                        //Comments
                        if (ConversionParameters.comments)
                        {
                            // Each step below has its own catch, so a failure is logged and the
                            // remaining steps and pages still run.
                            bool thereAreNoteComments = false;
                            try
                            {
                                thereAreNoteComments = FetchComments(currentWorksheetPart, SheetHiddenRows, SheetHiddenColumns, previousRow, bkRow, previousCol, bkColumn, sheetNames[count]);
                            }
                            catch (Exception ex)
                            {
                                AddinRibbon.Utils.QuickLogger.LogError("Error " + 0, ex.Message);
                            }

                            try
                            {
                                // First() throws on a workbook without person parts; that lands in
                                // the catch and skips threaded comments for this page.
                                FetchAndCleanThreadedComments(currentWorksheetPart, workbookPart.WorkbookPersonParts.First().PersonList, thereAreNoteComments, SheetHiddenRows, SheetHiddenColumns, previousRow, bkRow, previousCol, bkColumn, sheetNames[count]);
                            }
                            catch (Exception ex)
                            {
                                AddinRibbon.Utils.QuickLogger.LogError("Error " + 0, ex.Message);
                            }
                        }
                        // Formulas are read from the Open XML page and the styles part, with the
                        // live interop sheet passed along.
                        if (ConversionParameters.formulas)
                        {
                            try
                            {
                                FetchFormulas(currentWorksheetPart.Worksheet, workbookPart.WorkbookStylesPart.Stylesheet, SheetHiddenRows, SheetHiddenColumns, previousRow, bkRow, previousCol, bkColumn, sheetNames[count], wsh);

                            }
                            catch (Exception ex)
                            {
                                AddinRibbon.Utils.QuickLogger.LogError("Error " + 0, ex.Message);
                            }
                        }
                        //Headers
                        try
                        {
                            // Headers use the marker cell as their far bound rather than the
                            // page's breaks.
                            AddHeaders(workbookPart, currentWorksheetPart.Worksheet, previousRow, layoutSpecialCellRow, previousCol, layoutSpecialCellCol, SheetHiddenRows, mergedCells, sheetNames[count]);

                            // Shares the try with AddHeaders, so if AddHeaders throws, the merged
                            // ranges are not cached for this page.
                            CacheRelativeMergedRanges(mergedCells, previousRow, previousCol, SheetHiddenRows, SheetHiddenColumns, sheetNames[count]);
                        }
                        catch (Exception ex)
                        {
                            AddinRibbon.Utils.QuickLogger.LogError("Error " + 0, ex.Message);
                        }


                        // lastCol counts finished row bands and countCol counts pages within the
                        // current band, so count equals lastCol times the number of column breaks
                        // plus countCol.
                        PrepareExceedingLayoutToBeMerged(count, lastCol, countCol, previousRow, bkRow, previousCol, bkColumn);

                        // The next page starts one column after this page's break; previousCol
                        // resets to the area's left edge at each new row band.
                        count++;
                        previousCol = bkColumn + 1;
                        countCol++;
                        sheetCounts++;
                    }
                    // The next row band starts one row after this break.
                    previousRow = bkRow + 1;
                    lastCol++;
                }

                // Writes the workbook XML (sheet list and defined names) back to its part before
                // the package is closed.
                workbookPart.Workbook.Save();
            }
            finally
            {
                // The document is closed here, before the merge detection below, so nothing after
                // this point touches the package.
                if (tempDocument != null)
                {
                    tempDocument.Dispose();
                }
            }
            // Runs only if the page loop finished; an exception skips it and the clearing below.
            DetectRectanglePageMergeMode();

            // Cleared only after DetectRectanglePageMergeMode, so a later run starts with them
            // empty unless this one threw.
            mergeColBreaks.Clear();
            mergeRowBreaks.Clear();

            // Published last, so it changes only after the whole run succeeded.
            WorkbookCopyFileName = XlsmWorksheetTempPath;
        }

        /// <summary>
        /// Gives each run fresh result collections, margins and merge cache, so nothing carries
        /// over from an earlier run.
        /// </summary>
        private void InitWorkbookLayoutInfo()
        {
            WorkbookLayoutInfo.SheetsLayoutInfo = new Dictionary<string, SheetLayoutInfo>();
            WorkbookLayoutInfo.ReferencedCells = new Dictionary<string, Tuple<string, HorizontalAlignmentValues>>();
            WorkbookLayoutInfo.Margins = new Margins();
            WorkbookLayoutInfo.PageMergeCache = new PageMergeHelper();
        }

        /// <summary>
        /// Every page gets empty formula, comment, header, marker and merged-range containers that
        /// later steps fill.
        /// </summary>
        private void InitSheetLayoutInfo(string sheetName)
        {
            SheetLayoutInfo desiredSheet = new SheetLayoutInfo()
            {
                SheetFormulas = new List<FormulaHelper>(),
                SheetComments = new Dictionary<string, CommentHelper>(),
                SkippedHeaders = new SkippedHeaderHelper(),
                special = new SpecialCell(),
                RelativeMergedCellsCache = new List<CellRange>()
            };
            // Dictionary.Add throws ArgumentException on a duplicate sheet name.
            WorkbookLayoutInfo.SheetsLayoutInfo.Add(sheetName, desiredSheet);
        }

        #region sheet edition

        /// <summary>
        /// Records the sheet's margins in points, then zeroes margins and centering and sets a
        /// fixed page setup. Missing PageMargins or PageSetup elements are created in schema order.
        /// </summary>
        private void PlaceSheetToTopLeftCorner(WorksheetPart worksheetPart, Margins LayoutMargins)
        {
            PrintOptions printReportOptions = worksheetPart.Worksheet.GetFirstChild<PrintOptions>();
            if (printReportOptions != null)
            {
                // Centering would shift content away from the top-left corner that the page sizes
                // assume.
                printReportOptions.HorizontalCentered = false;
                printReportOptions.VerticalCentered = false;
            }

            PageMargins pageMargins = worksheetPart.Worksheet.GetFirstChild<PageMargins>();
            if (pageMargins != null)
            {
                // Open XML margins are in inches; 72 points per inch turns, for example, 0.75 into
                // 54.
                LayoutMargins.leftMargin = pageMargins.Left * 72;
                LayoutMargins.topMargin = pageMargins.Top * 72;
                LayoutMargins.rightMargin = pageMargins.Right * 72;
                LayoutMargins.bottomMargin = pageMargins.Bottom * 72;
                // Header and footer distances are zeroed too, so nothing reserves space above or
                // below the content.
                pageMargins.Top = 0;
                pageMargins.Left = 0;
                pageMargins.Right = 0;
                pageMargins.Bottom = 0;
                pageMargins.Header = 0;
                pageMargins.Footer = 0;
            }
            else
            {
                // When the sheet has no margins element, LayoutMargins keeps the values new
                // Margins() gave it.
                pageMargins = new PageMargins()
                {
                    Top = 0,
                    Left = 0,
                    Right = 0,
                    Bottom = 0,
                    Header = 0,
                    Footer = 0
                };
                // PageMargins must follow SheetData and the elements the schema places between
                // them; inserting it elsewhere yields a file Excel reports as corrupt.
                LastElementBeforePageMargins(worksheetPart.Worksheet).InsertAfterSelf(pageMargins);
            }

            PageSetup pageSetup = worksheetPart.Worksheet.GetFirstChild<PageSetup>();
            if (pageSetup != null)
            {
                // Scale and both FitTo values become 0 and the paper size becomes
                // biggestPaperSizeCode.
                pageSetup.Scale = 0;
                pageSetup.FitToWidth = 0;
                pageSetup.FitToHeight = 0;
                pageSetup.PaperSize = biggestPaperSizeCode;
            }
            else
            {
                // Same values as the branch above, for a sheet without a PageSetup.
                pageSetup = new PageSetup()
                {
                    Scale = (UInt32Value)0U,
                    FitToWidth = (UInt32Value)0U,
                    FitToHeight = (UInt32Value)0U,
                    PaperSize = (UInt32Value)biggestPaperSizeCode
                };  
                // PageSetup must directly follow PageMargins in the worksheet schema, and
                // pageMargins exists by now in both branches.
                pageMargins.InsertAfterSelf(pageSetup);
            }
            // Writes the edited worksheet DOM to its part.
            worksheetPart.Worksheet.Save();
        }

        /// <summary>
        /// Lists the worksheet children that the schema allows before pageMargins, so the new
        /// element lands after the last one present.
        /// </summary>
        private static OpenXmlElement LastElementBeforePageMargins(Worksheet worksheet)
        {
            Type[] precedingTypes = { typeof(SheetData), typeof(SheetCalculationProperties), typeof(SheetProtection), typeof(ProtectedRanges), typeof(Scenarios), typeof(AutoFilter), typeof(SortState), typeof(DataConsolidate), typeof(CustomSheetViews), typeof(MergeCells), typeof(PhoneticProperties), typeof(ConditionalFormatting), typeof(DataValidations), typeof(Hyperlinks), typeof(PrintOptions) };
            // Last throws if none match; a worksheet always has SheetData. Types are compared
            // exactly via GetType.
            return worksheet.ChildElements.Last(e => precedingTypes.Contains(e.GetType()));
        }

        /// <summary>
        /// Derives the export area's top-left and the content's bottom-right. It also adds the
        /// area's bottom-right edges to the break lists and removes the print-area defined name.
        /// </summary>
        private void DefineBoundaries(WorksheetPart worksheetPart, DefinedName currentPrintArea, List<CellRange> mergedCells, List<uint> listColBreaks, List<uint> listRowBreaks, out CellCoordinates startPrintAreaBoundary, out CellCoordinates realBoundaries)
        {
            // Stays null if FindLastRowAndColumn finds nothing, which the branches below handle.
            realBoundaries = null;
            // Check real boundaries based on SheetData rows
            FindLastRowAndColumn(worksheetPart.Worksheet, ref realBoundaries, mergedCells);
            // Check current page setup
            startPrintAreaBoundary = new CellCoordinates(1, 1);
            bool printAreaDefinedOnSheet = currentPrintArea != null;

            //If it is defined
            if (printAreaDefinedOnSheet)
            {
                /*
                * GET CURRENT PRINT AREA
                */
                string[] rangefromToSplit = currentPrintArea.Text.Split(new char[] { '!', '$', ':' });

                // "Sheet1!$A$1:$D$20" splits on '!', '$' and ':' into
                // ["Sheet1","","A","1","","D","20"]: index 2/3 is the first column and row, 5/6
                // the last. A quoted name such as 'My Sheet' keeps the same indexes.
                startPrintAreaBoundary = new CellCoordinates(uint.Parse(rangefromToSplit[3]), CoordinatesUtils.GetColNumberFromLetter(rangefromToSplit[2]));

                // Both lists are given the top-left row and column before the bottom-right edges
                // are added.
                RemoveBreaksOutOfTopLeftBoundary(listColBreaks, startPrintAreaBoundary.column);
                RemoveBreaksOutOfTopLeftBoundary(listRowBreaks, startPrintAreaBoundary.row);

                //If in case of multiarea print
                CellCoordinates currentPrintAreaBottomRightBoundaries;
                // A single-cell area such as "Sheet1!$A$1" splits into 4 items, so its
                // bottom-right equals its top-left.
                if (rangefromToSplit.Length < 6)
                {
                    currentPrintAreaBottomRightBoundaries = new CellCoordinates(uint.Parse(rangefromToSplit[3]), CoordinatesUtils.GetColNumberFromLetter(rangefromToSplit[2]));
                }
                else
                {
                    currentPrintAreaBottomRightBoundaries = new CellCoordinates(uint.Parse(rangefromToSplit[6]), CoordinatesUtils.GetColNumberFromLetter(rangefromToSplit[5]));
                }
                //Include last column/row breaks which are area boundaries
                InsertBottomRightBoundaryAsBreak(listColBreaks, currentPrintAreaBottomRightBoundaries.column);
                InsertBottomRightBoundaryAsBreak(listRowBreaks, currentPrintAreaBottomRightBoundaries.row);

                //Remove print area
                currentPrintArea.Remove();

                //In any case, take real boundary as
                if (realBoundaries == null)
                {
                    // Without detected content, the print area's bottom-right alone becomes the
                    // real extent.
                    if (rangefromToSplit.Length < 6)
                    {
                        realBoundaries = new CellCoordinates(uint.Parse(rangefromToSplit[3]), CoordinatesUtils.GetColNumberFromLetter(rangefromToSplit[2]));
                    }
                    else
                    {
                        realBoundaries = new CellCoordinates(uint.Parse(rangefromToSplit[6]), CoordinatesUtils.GetColNumberFromLetter(rangefromToSplit[5]));
                    }
                }
                else
                {
                    //Extend item based on print areas exceeding actual real contents
                    if (realBoundaries.row < currentPrintAreaBottomRightBoundaries.row)
                    {
                        // Each axis grows to the print area's edge separately, so the extent
                        // covers both content and print area.
                        realBoundaries = new CellCoordinates(currentPrintAreaBottomRightBoundaries.row, realBoundaries.column);
                    }
                    if (realBoundaries.column < currentPrintAreaBottomRightBoundaries.column)
                    {
                        realBoundaries = new CellCoordinates(realBoundaries.row, currentPrintAreaBottomRightBoundaries.column);
                    }
                }
            }
            else //If print area is not defined, set bottom right reference
            {
                // Or Drawings as WorkbookParts which might exceed the real printable area
                ExtendBoundariesIfDrawingsOutOfThem(worksheetPart, ref realBoundaries);
                // Drawings may push the extent past the cells; the return skips the SheetDimension
                // fallback below.
                if (realBoundaries != null)
                {
                    InsertBottomRightBoundaryAsBreak(listColBreaks, realBoundaries.column);
                    InsertBottomRightBoundaryAsBreak(listRowBreaks, realBoundaries.row);
                    return;
                }
                // or take as reference dimensions
                SheetDimension sheetDimension = worksheetPart.Worksheet.GetFirstChild<SheetDimension>();

                // A dimension such as "A1:F30" splits into ["A1","F30"], and F30 becomes row 30,
                // column 6.
                string[] possiblyExtendedRangeFromTo = sheetDimension.Reference.Value.Split(new char[] { ':' });

                //If cell range is only one cell (e.g. "A1"), and no merged cells have been detected nor any area defined, throw exception
                if (possiblyExtendedRangeFromTo.Length == 1)
                {
                    // A dimension with no ':' (for example "A1") means there is no range to split
                    // into pages.
                    throw new Exception("There's just one cell automatically detected, try defining a print area and try again");
                }

                //up to now, we will consider reference dimension as the range of the box
                realBoundaries = new CellCoordinates(CoordinatesUtils.GetCellCoordinates(possiblyExtendedRangeFromTo[1]).row, CoordinatesUtils.GetCellCoordinates(possiblyExtendedRangeFromTo[1]).column);
                //This should not be necessary?, it exists though for assuring integrity of the final print area
                InsertBottomRightBoundaryAsBreak(listColBreaks, realBoundaries.column);
                InsertBottomRightBoundaryAsBreak(listRowBreaks, realBoundaries.row);
            }
        }

        /// <summary>
        /// Fetches the defined name for PrintArea, adquires all current Page Breaks in both X and Y axis, if any, and removes both print area and pagebreaks
        /// </summary>
        /// <param name="worksheetPart">Sheet where the layout is getting exported</param>
        /// <param name="workbookPart">Workbook where the layout is getting exported</param>
        /// <param name="sheetName">Worksheet name of the layout</param>
        /// <param name="currentPrintArea">If defined, Area boundaries as coordinates</param>
        /// <param name="listColBreaks">List of pagebreaks coordinates in the X axis</param>
        /// <param name="listRowBreaks">List of pagebreaks coordinates in the Y axis</param>
        private void FetchLayoutValues(WorksheetPart worksheetPart, WorkbookPart workbookPart, string sheetName, out DefinedName currentPrintArea, out List<uint> listColBreaks, out List<uint> listRowBreaks)
        {
            // Check current print area OnSheet
            currentPrintArea = null;
            // Only the print-area name is located here; DefineBoundaries removes it later.
            DefinedNames localDefinedNames = workbookPart.Workbook.DefinedNames;
            if (localDefinedNames != null)
            {
                try
                {
                    // Matches the sheet name bare or in single quotes, e.g. Data!… or 'My Data'!….
                    // When no match exists, First throws, the empty catch swallows it, and the
                    // print area stays null.
                    currentPrintArea = localDefinedNames.Descendants<DefinedName>().Where(dn => dn.Name == "_xlnm.Print_Area" && (dn.Text.StartsWith(sheetName + "!", StringComparison.Ordinal) || dn.Text.StartsWith(@"'" + sheetName + @"'!", StringComparison.Ordinal))).First();
                }
                catch { }
            }
            else
            {
                // The schema places definedNames before calcPr, hence insertion before
                // CalculationProperties.
                localDefinedNames = new DefinedNames();
                workbookPart.Workbook.CalculationProperties.InsertBeforeSelf(localDefinedNames);
            }

            // Each Break's Id is a row or column index; indexes are collected in document order.
            RowBreaks listRowBreakXML = worksheetPart.Worksheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.RowBreaks>();
            UInt32Value rowBreakCount = 0;
            listRowBreaks = new List<uint>();
            if (listRowBreakXML != null)
            {
                rowBreakCount = listRowBreakXML.Count;
                foreach (OpenXmlElement row in listRowBreakXML)
                {
                    DocumentFormat.OpenXml.Spreadsheet.Break rowBreak = (DocumentFormat.OpenXml.Spreadsheet.Break)row;
                    listRowBreaks.Add(rowBreak.Id.Value);
                }
                // Removing the break elements here keeps them out of every page copy cloned later.
                listRowBreakXML.Remove();
            }

            // Column breaks follow the same read-then-remove steps as row breaks.
            ColumnBreaks listColBreakXML = worksheetPart.Worksheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.ColumnBreaks>();
            UInt32Value colBreakCount = 0;
            listColBreaks = new List<uint>();
            if (listColBreakXML != null)
            {
                colBreakCount = listColBreakXML.Count;
                foreach (OpenXmlElement column in listColBreakXML)
                {
                    DocumentFormat.OpenXml.Spreadsheet.Break colBreak = (DocumentFormat.OpenXml.Spreadsheet.Break)column;
                    listColBreaks.Add(colBreak.Id.Value);
                }
                listColBreakXML.Remove();
            }
        }
        #endregion
        #endregion
    }
}
