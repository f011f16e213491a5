/*
 * Manages one e-invoice task pane per Excel window, found in EInvoicePanes by the window's Hwnd,
 * and lets callers show or hide it, report errors into it, stop the workflow and read or switch
 * the e-invoice format. When the format is switched on a tracked pane, the pane's wizard gets a
 * callback to ColorMatcher. ColorMatcher marks items of a colour map as completed when their
 * colour is found in the sheet's header and footer colour codes, in cell colours read through
 * OpenXMLProcessor, or in text box font colours. Windows with no entry get a pane from CreatePane,
 * either on a format change or through InitPane.
 */
using AddinRibbon.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using AddinRibbon.EInvoice;
using ValbeVio.Properties;
using SharedExcel;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using SimpleJSON;
using Application = System.Windows.Application;
using Exception = System.Exception;
using Debugger = System.Diagnostics.Debugger;
using Action = System.Action;
using System.Runtime.InteropServices;
using System.Windows.Media;
using AddinRibbon.Utils;

namespace ValbeVio
{
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase, IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout
    {
        /// <summary>
        /// Visible is written only when it differs from State. Every request that leaves the pane
        /// hidden, including a repeated hide, detaches SelectionEvent and invokes
        /// CancelSelectionEvent; an untracked window is only logged.
        /// </summary>
        public void SetEInvoicePaneVisibility(bool State)
        {
            if (EInvoicePanes.TryGetValue(Application.ActiveWindow.Hwnd, out var PaneHelper))
            {
                if (PaneHelper.Pane.Visible != State)
                {
                    PaneHelper.Pane.Visible = State;
                }

                if (PaneHelper.Pane.Visible == false)
                {
                    if (SelectionEvent != null)
                    {
                        // The handler is removed from whichever sheet is active now. ActiveSheet
                        // is late-bound, so its SelectionChange event is reached through dynamic.
                        dynamic CurrentWorksheet = Application.ActiveSheet;
                        CurrentWorksheet.SelectionChange -= SelectionEvent;
                    }

                    CancelSelectionEvent?.Invoke();
                }
            }
            else
            {
                QuickLogger.LogError($"Workbook '{Application.ActiveWindow.Hwnd}' was not tracked");
            }
        }

        /// <summary>
        /// Protected View is checked before the active window is looked up, so that case returns
        /// false without touching the pane map; an untracked window also gives false.
        /// </summary>
        public bool GetEInvoicePaneVisibility()
        {
            if (!IsProtectedView())
            {
                if (EInvoicePanes.TryGetValue(Application.ActiveWindow.Hwnd, out var PaneHelper))
                {
                    return PaneHelper.Pane.Visible;
                }
                else
                {
                    QuickLogger.LogError($"Workbook '{Application.ActiveWindow.Hwnd}' was not tracked");
                    return false;
                }
            }
            else
            {
                QuickLogger.LogError("Requested feature is not available in Protected View!");
                return false;
            }
        }

        /// <summary>
        /// StrArray is parsed as a JSON array before the window lookup. ReportingErrors stays true
        /// from here until the wizard calls the completion callback below.
        /// </summary>
        public void ReportEInvoiceErrors(Action ReAttempt, string StrArray)
        {
            var Array = JSONNode.Parse(StrArray).AsArray;

            if (EInvoicePanes.TryGetValue(Application.ActiveWindow.Hwnd, out var Helper))
            {
                Helper.ReportingErrors = true;

                Dispatcher.Invoke(() =>
                {
                    // The ribbon is invalidated so its controls are queried again and can reflect
                    // ReportingErrors.
                    Ribbon.InvalidateAll();

                    // The wizard gets the retry action, a completion callback that clears
                    // ReportingErrors and invalidates the ribbon again, and the parsed error
                    // array.
                    Helper.Wizard.ReportEInvoiceErrors(ReAttempt, () =>
                    {
                        Helper.ReportingErrors = false;

                        Dispatcher.Invoke(() => { Ribbon.InvalidateAll(); });
                    }, Array);
                });
            }
            else
            {
                QuickLogger.LogError($"Workbook '{Application.ActiveWindow.Hwnd}' was not tracked");
            }
        }

        /// <summary>
        /// Hides the pane, clears ReportingErrors and refreshes the ribbon. Unlike
        /// SetEInvoicePaneVisibility, it does not detach the selection handler or invoke
        /// CancelSelectionEvent.
        /// </summary>
        public void StopEInvoiceWorkflow()
        {
            if (EInvoicePanes.TryGetValue(Application.ActiveWindow.Hwnd, out var PaneHelper))
            {
                if (PaneHelper.Pane.Visible == true)
                {
                    PaneHelper.Pane.Visible = false;
                }
                PaneHelper.ReportingErrors = false;
                Ribbon.InvalidateAll();
            }
            else
            {
                QuickLogger.LogError($"Workbook '{Application.ActiveWindow.Hwnd}' was not tracked");
            }
        }

        public EInvoiceFormat GetCurrentEInvoiceFormat()
        {
            // An untracked window reports the default BrewerSettings.InvoiceType instead of a pane
            // format.
            return (!EInvoicePanes.TryGetValue(Application.ActiveWindow.Hwnd, out var PaneHelper)) ? BrewerSettings.InvoiceType : PaneHelper.Format;
        }

        public void SetCurrentEInvoiceFormat(EInvoiceFormat Format, int Hwnd, string wb, string shName)
        {
            Globals.ThisAddIn.Application.RemoveEditingMode();

            Workbook Workbook;
            Worksheet Worksheet;

            // Hwnd 0 means the active window, its workbook and that workbook's active sheet; any
            // other Hwnd uses wb and shName as names to look up the workbook and worksheet.
            if (Hwnd==0)
            {
                Hwnd = Application.ActiveWindow.Hwnd;
                Workbook = Application.ActiveWorkbook;
                Worksheet = (Worksheet)Application.ActiveWorkbook.ActiveSheet;
            }
            else
            {
                Workbook = Application.Workbooks[wb];
                Worksheet = (Worksheet)Application.Workbooks[wb].Worksheets[shName];
            }


            if (EInvoicePanes.TryGetValue(Hwnd, out var PaneHelper))
            {
                // Format is stored before the wizard call, so it stays changed even when that call
                // throws.
                PaneHelper.Format = Format;

                try
                {
                    // The callback binds ColorMatcher to the workbook and sheet chosen above, so
                    // the wizard supplies only the colour map.
                    PaneHelper.Wizard.ChangeEInvoice(Format, ColorMap => ColorMatcher(Workbook, Worksheet, ColorMap));
                }
                catch (COMException Ex)
                {
                    QuickLogger.LogError($"Excel could not paste E-Invoice mode due to a COM Exception. Details: {Ex}");

                    Dispatcher.Invoke(() =>
                    {
                        CustomizedErrorMsgBox UnableToPinpoint = new CustomizedErrorMsgBox(Ribbon.ResourceManager.GetString(nameof(ValbeVio.Properties.Strings.EInvoiceCellUnableToPinpoint)), Ribbon.ResourceManager);
                        RibbonUtils.CenterOnOwner(UnableToPinpoint, (IntPtr)Application.ActiveWindow.Hwnd, Application.ActiveWindow.WindowState == XlWindowState.xlMaximized);
                        _ = UnableToPinpoint.ShowDialog();
                    });

                    // Rethrowing with the dialog's message leaves the ribbon invalidation at the
                    // end undone on this path. Other exceptions below are logged and swallowed, so
                    // the method then goes on to refresh the ribbon.
                    throw new InvalidOperationException(Ribbon.ResourceManager.GetString(nameof(ValbeVio.Properties.Strings.EInvoiceCellUnableToPinpoint)));
                }
                catch (Exception Ex)
                {
                    QuickLogger.LogError($"An unexpected exception occurred while changing e-invoice mode: {Ex}");
                }
            }
            else
            {
                // With no pane for this Hwnd, a new one is created with the requested format
                // instead of changing an existing one.
                CreatePane(Hwnd, Workbook, Worksheet, Format);
            }

            Ribbon.InvalidateAll();
        }

        public void ColorMatcher(Workbook Workbook, Worksheet Worksheet, Dictionary<int, EInvoiceItem> ColorMap)
        {
            // An empty map returns before any header, footer, cell or shape is read.
            if (ColorMap.Count == 0)
            {
                return;
            }

            // Colours that are not keys are ignored. A key found again only writes the same values
            // again. HasChanges is evaluated later, so it compares the key colour with the item's
            // BGR24 at that time. For example, key 255 gives false while BGR24 is still 255.
            Action<int> MapProcessColorHex = Color =>
            {
                if (ColorMap.TryGetValue(Color, out var InvoiceItem))
                {
                    InvoiceItem.Completed = true;

                    InvoiceItem.HasChanges = new Func<bool>(() =>
                        Color != Convert.ToInt64(InvoiceItem.BGR24) ? true : false);
                }
            };

            // Only text boxes are examined. A text box whose text has one font colour is recorded
            // at once; mixed or negative colours go word by word.
            Action<Shapes> MatchTextBoxColors = Shapes =>
            {
                foreach (Microsoft.Office.Interop.Excel.Shape Shape in Shapes)
                {
                    if (Shape.Type == Microsoft.Office.Core.MsoShapeType.msoTextBox)
                    {
                        // Text of more than one font colour reads as DBNull, as a part of it does
                        // below; it is then taken as -1, a colour outside 0..0xFFFFFF.
                        dynamic TextColor = Shape.TextFrame.Characters().Font.Color;
                        var FontColor = TextColor is DBNull ? (XlRgbColor)(-1) : (XlRgbColor)TextColor;

                        if ((int)FontColor > 0xFFFFFF || (int)FontColor < 0)
                        {
                            // Example: "Net Total" with "Net" at 255 and "Total" at 65280.
                            // FontColor starts at -1; "Net" differs, so -1 is recorded and 255
                            // tracked. "Total" differs, so 255 is recorded and 65280 tracked,
                            // which the call after the loop records.
                            var TextSpliter = new[] { "*", ".", "/", "(", ")", "{", "}", "[", "]", " ", "-", "_" };
                            var TextWords = Shape.TextFrame.Characters().Text.Split(TextSpliter, StringSplitOptions.RemoveEmptyEntries);

                            int Pos = 0, Index = 0;

                            foreach (var TextWord in TextWords)
                            {
                                // IndexOf is zero-based, but Characters(Start, Length) starts at
                                // 1, hence the +1. Pos moves past the word just found, so a repeated
                                // word is not found again at an earlier place.
                                Index = Shape.TextFrame.Characters().Text.IndexOf(TextWord, Pos) + 1;

                                // A word whose own range is still mixed is skipped, and the
                                // tracked colour does not change.
                                if (!Convert.IsDBNull(Shape.TextFrame.Characters(Index, TextWord.Length).Font.Color))
                                {
                                    double WordColor = Shape.TextFrame.Characters(Index, TextWord.Length).Font.Color;

                                    // When the word's colour differs from the tracked colour, the
                                    // previous colour is recorded and the tracked colour moves on.
                                    // The colour of the last run is recorded after the loop.
                                    if (WordColor >= 0 && (int)WordColor != (int)FontColor)
                                    {
                                        MapProcessColorHex((int)FontColor);
                                        FontColor = (XlRgbColor)(int)WordColor;
                                    }
                                }

                                // Pos becomes the zero-based index just past the word found, which
                                // is where the next search starts.
                                Pos = Index - 1 + TextWord.Length;
                            }
                            MapProcessColorHex((int)FontColor);
                        }
                        else
                        {
                            MapProcessColorHex((int)FontColor);
                        }
                    }
                }
            };

            // Matches two "&K" colour codes of six hex digits with text between them, e.g.
            // "&KFF0000Total&K000000". Substring(2, 6) takes the six hex digits after the first
            // "&K", so the first code gives red, 0xFF0000, which is turned into the BGR order of
            // the colour map as the cell colours are. A section is
            // used only when it holds exactly one such match.
            var GetPageBarcode = new Regex(@"&[Kk][0-9A-Fa-f]{6}[^&]*&[Kk][0-9A-Fa-f]{6}", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            // The six header and footer sections are handled alike; a null or empty section is
            // skipped.
            if (!string.IsNullOrEmpty(Worksheet.PageSetup.LeftHeader))
            {
                var MatchGroup = GetPageBarcode.Matches(Worksheet.PageSetup.LeftHeader);
                if (MatchGroup.Count == 1) { MapProcessColorHex(SharedExcel.ExcelUtils.ToBGR24(Int32.Parse(MatchGroup[0].ToString().Substring(2, 6), System.Globalization.NumberStyles.HexNumber))); }
            }
            if (!string.IsNullOrEmpty(Worksheet.PageSetup.CenterHeader))
            {
                var MatchGroup = GetPageBarcode.Matches(Worksheet.PageSetup.CenterHeader);
                if (MatchGroup.Count == 1) { MapProcessColorHex(SharedExcel.ExcelUtils.ToBGR24(Int32.Parse(MatchGroup[0].ToString().Substring(2, 6), System.Globalization.NumberStyles.HexNumber))); }
            }
            if (!string.IsNullOrEmpty(Worksheet.PageSetup.RightHeader))
            {
                var MatchGroup = GetPageBarcode.Matches(Worksheet.PageSetup.RightHeader);
                if (MatchGroup.Count == 1) { MapProcessColorHex(SharedExcel.ExcelUtils.ToBGR24(Int32.Parse(MatchGroup[0].ToString().Substring(2, 6), System.Globalization.NumberStyles.HexNumber))); }
            }
            if (!string.IsNullOrEmpty(Worksheet.PageSetup.LeftFooter))
            {
                var MatchGroup = GetPageBarcode.Matches(Worksheet.PageSetup.LeftFooter);
                if (MatchGroup.Count == 1) { MapProcessColorHex(SharedExcel.ExcelUtils.ToBGR24(Int32.Parse(MatchGroup[0].ToString().Substring(2, 6), System.Globalization.NumberStyles.HexNumber))); }
            }
            if (!string.IsNullOrEmpty(Worksheet.PageSetup.CenterFooter))
            {
                var MatchGroup = GetPageBarcode.Matches(Worksheet.PageSetup.CenterFooter);
                if (MatchGroup.Count == 1) { MapProcessColorHex(SharedExcel.ExcelUtils.ToBGR24(Int32.Parse(MatchGroup[0].ToString().Substring(2, 6), System.Globalization.NumberStyles.HexNumber))); }
            }
            if (!string.IsNullOrEmpty(Worksheet.PageSetup.RightFooter))
            {
                var MatchGroup = GetPageBarcode.Matches(Worksheet.PageSetup.RightFooter);
                if (MatchGroup.Count == 1) { MapProcessColorHex(SharedExcel.ExcelUtils.ToBGR24(Int32.Parse(MatchGroup[0].ToString().Substring(2, 6), System.Globalization.NumberStyles.HexNumber))); }
            }

            // Cell colours go through the same callback, after the headers and footers and before
            // the text boxes, and the run time is logged under this label.
            QuickLogger.LogExecutionTime(() => { OpenXMLProcessor.ProcessCellsColor(Workbook, Worksheet.Name, MapProcessColorHex); }, @"ColorMatcher - OpenXMLProcessor.ProcessCellsColor");

            MatchTextBoxColors(Worksheet.Shapes);
        }

        /// <summary>
        /// Window, sheet and workbook are read before the dispatch. A pane with the default
        /// BrewerSettings.InvoiceType is created only when this Hwnd has no entry; a tracked window
        /// is left as it is.
        /// </summary>
        public void InitPane()
        {
            Microsoft.Office.Interop.Excel.Window Window = Application.ActiveWindow;

            int CurrentHwnd = Window.Hwnd;
            Worksheet CurrentWorksheet = (Worksheet)Window.ActiveSheet;
            Workbook CurrentWorkbook = Application.ActiveWorkbook;

            if (!EInvoicePanes.ContainsKey(CurrentHwnd))
            {
                Dispatcher.Invoke(() =>
                {
                    CreatePane(CurrentHwnd, CurrentWorkbook, CurrentWorksheet, BrewerSettings.InvoiceType);
                });
            }
        }
    }
}
