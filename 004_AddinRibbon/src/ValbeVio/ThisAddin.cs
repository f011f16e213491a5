/*
 * Part of the add-in class that serves per-window Excel data and the e-invoice side pane. Layout
 * details come from ExcelLayoutCache, keyed by the active window's handle.
 * GetTextExtractionRegions turns the cached page-merge groups into a JSON array of page
 * rectangles, and the comment queries pass the same layout to ExcelComments. E-invoice panes are
 * kept per window handle in EInvoicePanes. ToggleEInvoicePaneView shows or hides an existing pane
 * or calls CreatePane, which builds the wizard through CreateWizard and registers the helper last.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Controls;
using System.Xml.Linq;

using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;

using DocumentFormat.OpenXml.Wordprocessing;
using static ValbeVio.Globals;
using System.Windows;
using System.Windows.Documents;
using Image = System.Drawing.Image;
using Color = System.Drawing.Color;
using RegionOfInterest = System.Tuple<string, double, double, double, double>;
using TooltipInfo = System.Tuple<System.Windows.Point, string, string>;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Interop;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;

using AddinRibbon.Utils;
using SharedExcel;
using AddinRibbon.Interfaces;
using SimpleJSON;
using DocumentFormat.OpenXml.Packaging;
using AddinRibbon.EInvoice;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Office.Interop.Excel;
using DialogResult = System.Windows.Forms.DialogResult;
using DataValidation = DocumentFormat.OpenXml.Spreadsheet.DataValidation;
using System.Diagnostics.Eventing.Reader;

namespace ValbeVio
{
	public sealed partial class ThisAddIn : IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout
	{

		/// <summary>
		/// Builds one rectangle per non-merged page and one per merge group, with the group's
		/// lowest page as DataId. Each box starts 2 units left of and above its sheet's overflow
		/// box, offset by the left and top margins. Each box is 4 units taller than the height it
		/// covers and takes its width from the right margin value.
		/// </summary>
		public string GetTextExtractionRegions()
		{
			// Without a cached layout for the active window, the method returns the failure text
			// instead of JSON.
			if (!ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExcelLayoutInfo XLI))
			{
				return Localization.ExceptionOccured;
			}

			List<JSONObject> Regions = new List<JSONObject>();
			Action<Rect, uint> AddRegionBox = (Rect Box, uint ID) => Regions.Add(new JSONObject
			{
				[Localization.x] = Box.X,
				[Localization.y] = Box.Y,
				[Localization.width] = Box.Width,
				[Localization.height] = Box.Height,
				[Localization.DataId] = ID.ToString(),
			});

			// A page that is not merged uses the first sheet laid out on it; a page with no sheet
			// is logged and yields no region.
			foreach (uint NM in XLI.PageMergeCache.noneMerge)
			{
				IEnumerable<KeyValuePair<string, SheetLayoutInfo>> SLIs = XLI.SheetsLayoutInfo.Where((KeyValuePair<string, SheetLayoutInfo> SLI) =>
				{
					if (SLI.Value.Page == NM)
					{
						return true;
					}

					return false;
				});

				if (SLIs != null && SLIs.Any())
				{
					KeyValuePair<string, SheetLayoutInfo> Match = SLIs.First();
					if (Match.Value != null)
					{
						Match = SLIs.First();
						SheetLayoutInfo LayoutInfo = Match.Value;

						AddRegionBox(new Rect
						{
							X = XLI.Margins.leftMargin + LayoutInfo.OverflowBox.Left - 2,
							Y = XLI.Margins.topMargin + LayoutInfo.OverflowBox.Top - 2,
							Width = XLI.Margins.rightMargin,
							Height = LayoutInfo.OverflowBox.Height + 4,
						}, NM);
						continue;
					}
				}

				QuickLogger.LogError(Localization.RegionsNoMatchingSheet);
			}

			// Horizontal groups take top and height from the last matching sheet, and X adds up
			// each matching sheet's overflow X minus 2, so sheets at X 10 and 30 give an offset of
			// 8 + 28 = 36.
			foreach (List<uint> HM in XLI.PageMergeCache.horizontalMerge)
			{
				IEnumerable<KeyValuePair<string, SheetLayoutInfo>> SLIs = XLI.SheetsLayoutInfo.Where((KeyValuePair<string, SheetLayoutInfo> SLI) => HM.Contains((uint)SLI.Value.Page));

				if (SLIs != null && SLIs.Any())
				{
					KeyValuePair<string, SheetLayoutInfo> Match = SLIs.Last();
					if (Match.Value != null)
					{
						Match = SLIs.Last();
						Rect Last = Match.Value.OverflowBox;
						double AccumulatedWidth = 0;
						foreach (KeyValuePair<string, SheetLayoutInfo> MSLI in SLIs)
						{
							AccumulatedWidth += MSLI.Value.OverflowBox.X - 2;
						}

						AddRegionBox(new Rect
						{
							X = XLI.Margins.leftMargin + AccumulatedWidth,
							Y = XLI.Margins.topMargin + Last.Top - 2,
							Width = XLI.Margins.rightMargin,
							Height = Last.Height + 4,
						}, HM.Min());
						continue;
					}
				}
				QuickLogger.LogError(Localization.RegionsNoMatchingSheet);
			}

			// Vertical groups take left and top from the first matching sheet, and the height is
			// the sum of all matching sheets' heights plus 4.
			foreach (List<uint> VM in XLI.PageMergeCache.verticalMerge)
			{
				IEnumerable<KeyValuePair<string, SheetLayoutInfo>> SLIs = XLI.SheetsLayoutInfo.Where((KeyValuePair<string, SheetLayoutInfo> SLI) => VM.Contains((uint)SLI.Value.Page));

				if (SLIs != null && SLIs.Any())
				{
					KeyValuePair<string, SheetLayoutInfo> Match = SLIs.First();
					if (Match.Value != null)
					{
						Match = SLIs.First();
						Rect First = Match.Value.OverflowBox;
						double AccumulatedHeight = 0;
						foreach (KeyValuePair<string, SheetLayoutInfo> MSLI in SLIs)
						{
							AccumulatedHeight += MSLI.Value.OverflowBox.Height;
						}

						AddRegionBox(new Rect
						{
							X = XLI.Margins.leftMargin + First.Left - 2,
							Y = XLI.Margins.topMargin + First.Top - 2,
							Width = XLI.Margins.rightMargin,
							Height = AccumulatedHeight + 4,
						}, VM.Min());
						continue;
					}
				}
				QuickLogger.LogError(Localization.RegionsNoMatchingSheet);
			}

			// A rectangle group carries its pages and a (RowStep, ColStep) pair. Width comes from
			// the sheets on the first RowStep pages and height from every ColStep-th page. The
			// region is labelled with the first row sheet's page.
			foreach (var RM in XLI.PageMergeCache.rectangleMerge)
			{
				List<uint> Pages = RM.Item1;
				Tuple<int, int> RowAndRowStep = RM.Item2;
				int RowStep = RowAndRowStep.Item1;
				int ColStep = RowAndRowStep.Item2;

				// If the group has too few pages for one row, both counts are logged and the group
				// is skipped.
				if (Pages.Count < RowStep)
				{
					QuickLogger.LogError(string.Format(Localization.TrueLimitReached, Pages.Count, RowStep));
					continue;
				}

				IEnumerable<KeyValuePair<string, SheetLayoutInfo>> RowSLIs = XLI.SheetsLayoutInfo.Where((KeyValuePair<string, SheetLayoutInfo> SLI) => Pages.Take(RowStep).Contains((uint)SLI.Value.Page));

				if (RowSLIs == null || (!RowSLIs.Any() || RowSLIs.First().Value == null))
				{
					QuickLogger.LogError(Localization.RegionsNoMatchingSheet);
					continue;
				}

				KeyValuePair<string, SheetLayoutInfo> FirstSLI = RowSLIs.First();
				SheetLayoutInfo LayoutToUse = FirstSLI.Value;

				double AccumulatedWidth = 0;
				foreach (KeyValuePair<string, SheetLayoutInfo> SLI in RowSLIs)
				{
					AccumulatedWidth += SLI.Value.OverflowBox.X - 2;
				}

				// The page list must cover the whole grid, so a step pair of 2 and 3 needs at
				// least 6 pages.
				int GroupSize = RowStep * ColStep;
				if (Pages.Count < GroupSize)
				{
					QuickLogger.LogError(string.Format(Localization.TrueLimitReached, Pages.Count, GroupSize));
					continue;
				}

				// Keeps the pages at every ColStep-th position: pages 1 to 6 with ColStep 3 keep
				// pages 3 and 6.
				IEnumerable<uint> ColPages = Pages.Where((x, i) => (i + 1) % ColStep == 0);

				if (ColPages == null || !ColPages.Any() && ColPages.Count() != ColStep)
				{
					QuickLogger.LogError(Localization.NoRegionBoundaries);
					continue;
				}

				IEnumerable<KeyValuePair<string, SheetLayoutInfo>> ColSLIs = XLI.SheetsLayoutInfo.Where((KeyValuePair<string, SheetLayoutInfo> SLI) => ColPages.Contains((uint)SLI.Value.Page));

				double AccumulatedHeight = 0;
				foreach (KeyValuePair<string, SheetLayoutInfo> SLI in ColSLIs)
				{
					AccumulatedHeight += SLI.Value.OverflowBox.Height;
				}

				AddRegionBox(new Rect
				{
					X = XLI.Margins.leftMargin + AccumulatedWidth,
					Y = XLI.Margins.topMargin + LayoutToUse.OverflowBox.Top - 2,
					Width = XLI.Margins.rightMargin,
					Height = AccumulatedHeight + 4,
				}, (uint)LayoutToUse.Page);
			}

			int RegionNumber = 0;
			JSONArray Result = new JSONArray();
			// DataId is stored as text, so it is parsed back to a number to sort regions by page;
			// ids are then numbered from 1 in that order.
			foreach (JSONObject Region in Regions.OrderBy((JSONObject R) => int.Parse(R[Localization.DataId])))
			{
				Region.Add(Localization.id, (++RegionNumber).ToString());
				Result.Add(Region);
			}

			return Result.ToString();
		}

		/// <summary>
		/// Returns the comment summary for the active window's cached layout, or the failure text
		/// when no layout is cached.
		/// </summary>
		public string CommentsInfo()
		{
			if (ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExcelLayoutInfo XLI))
			{
				return ExcelComments.CommentsInfo(XLI);
			}

			return Localization.ExceptionOccured;
		}

		/// <summary>
		/// Returns false without calling ExcelComments when no layout is cached for the active
		/// window.
		/// </summary>
		public bool ContainsComments()
		{
			return ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExcelLayoutInfo XLI) && ExcelComments.ContainsComments(XLI);
		}

		public bool ContainsThreadedComments()
		{
			return ExcelLayoutCache.TryGetValue(Application.ActiveWindow.Hwnd, out ExcelLayoutInfo XLI) && ExcelComments.ContainsThreadedComments(XLI);
		}

		
		/// <summary>
		/// Builds the e-invoice pane for one window handle, replacing any pane already registered
		/// for it, and stores the helper only after all handlers are attached.
		/// </summary>
		private void CreatePane(int WindowHwnd, Workbook Workbook, Worksheet Worksheet, EInvoiceFormat InvoiceType, bool Visibility = false)
		{
			ExcelUtils.RemoveEditingMode(Globals.ThisAddIn.Application);

			// An earlier pane for the same window is hidden and removed from the map so the new
			// helper takes its place.
			if (EInvoicePanes.TryGetValue(WindowHwnd, out EInvoicePaneHelper OldHelper))
			{
				OldHelper.Pane.Visible = false;
				EInvoicePanes.Remove(WindowHwnd);
			}

			// The wizard's color-map callback is bound to the workbook and sheet passed in here,
			// not to whichever sheet is active later.
			EInvoiceWizard Wizard = CreateWizard(Tuple.Create(InvoiceType, new Action<Dictionary<int, EInvoiceItem>>((Dictionary<int, EInvoiceItem> ColorMap) =>
			{
				ColorMatcher(Workbook, Worksheet, ColorMap);
			})));

			// Each theme change restyles the wizard with the active theme for the running Office
			// version.
			ThemeUtils.WatchThemeChanges((sender, e) =>
			{
				Wizard.SetTheme(ThemeUtils.GetActiveTheme(Globals.ThisAddIn.Application.Version));
			});

			CustomTaskPane CTP = CustomTaskPanes.Add(Wizard, Ribbon.ResourceManager.GetString(Localization.EInvoiceAssistant), Application.ActiveWindow);

			CTP.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionLeft;

			CTP.Width = 400;

			CTP.Visible = Visibility;
			CTP.VisibleChanged += new EventHandler((object s, EventArgs e) =>
			{
				Ribbon.InvalidateControl(Localization.btnDetection);
			});

			// If the pane's visibility changes while another window is active, its entry is
			// removed and the pane disposed, so the next toggle for that handle creates a new
			// pane.
			CTP.VisibleChanged += new EventHandler((object s, EventArgs e) =>
			{
				if (s is CustomTaskPane SenderPane)
				{
					if (Application.ActiveWindow.Hwnd != WindowHwnd)
					{
						EInvoicePanes.Remove(WindowHwnd);
						SenderPane.Dispose();
						QuickLogger.LogWarning(Localization.ExcelEInvoiceInvalidWindow);
					}
				}
			});

			// When the registered pane is hidden, the selection handler is detached from the
			// active sheet and the pending selection is cancelled. If the previous handler already
			// removed the entry, this lookup fails and nothing happens.
			CTP.VisibleChanged += new EventHandler((object o, EventArgs e) =>
			{
				if (EInvoicePanes.TryGetValue(WindowHwnd, out EInvoicePaneHelper PaneHelper) && !PaneHelper.Pane.Visible)
				{
					if (SelectionEvent != null)
					{
						dynamic Sheet = Application.ActiveSheet;
						Sheet.SelectionChange -= SelectionEvent;
					}

					CancelSelectionEvent?.Invoke();
				}
			});

			EInvoicePaneHelper Helper = new EInvoicePaneHelper
			{
				InvoiceReady = false,
				ReportingErrors = false,
				Format = InvoiceType,
				Wizard = Wizard,
				Pane = CTP,
			};

			EInvoicePanes[WindowHwnd] = Helper;
		}

		/// <summary>
		/// The progress callback keeps the handle of the window that was active at creation, and
		/// visibility requests go to SetEInvoicePaneVisibility.
		/// </summary>
		private EInvoiceWizard CreateWizard(Tuple<EInvoiceFormat, Action<Dictionary<int, EInvoiceItem>>> WizardSetup)
		{
			int WindowHwnd = Application.ActiveWindow.Hwnd;
			return new EInvoiceWizard((IntPtr)WindowHwnd, ThemeUtils.OfficeApplication.Excel, Ribbon.ResourceManager, Culture, PaintItem, (bool ProgressCompleted) =>
			{
				// The lookup uses the window the wizard was created for, not whichever window is
				// active when the wizard reports progress.
				if (EInvoicePanes.TryGetValue(WindowHwnd, out EInvoicePaneHelper Helper))
				{
					// The ribbon's creation button is refreshed only when readiness changes, and
					// the updated helper is written back to the map.
					if (ProgressCompleted != Helper.InvoiceReady)
					{
						Helper.InvoiceReady = ProgressCompleted;
						EInvoicePanes[WindowHwnd] = Helper;
						Ribbon.InvalidateEInvoiceCreationButton();
					} else
					{
						Helper.InvoiceReady = ProgressCompleted;
					}
				}
			}, (State) => SetEInvoicePaneVisibility(State), ThemeUtils.GetActiveTheme(Globals.ThisAddIn.Application.Version), WizardSetup);
		}

		/// <summary>
		/// Creates the pane already visible, using the invoice type from BrewerSettings, when the
		/// active window has none; any exception is logged rather than thrown.
		/// </summary>
		public void ToggleEInvoicePaneView()
		{
			try
			{
				Excel.Window ActiveWindow = Application.ActiveWindow;
				int ActiveHwnd = ActiveWindow.Hwnd;
				Worksheet ActiveWorksheet = ActiveWindow.ActiveSheet;
				Workbook ActiveWorkbook = Application.ActiveWorkbook;
				if (EInvoicePanes.TryGetValue(ActiveHwnd, out EInvoicePaneHelper Helper))
				{
					// While the helper reports errors, the toggle is ignored and the pane keeps
					// its state.
					if (Helper.ReportingErrors)
					{
						return;
					}

					Helper.Pane.Visible = !Helper.Pane.Visible;
				} else
				{
					CreatePane(ActiveHwnd, ActiveWorkbook, ActiveWorksheet, BrewerSettings.InvoiceType, true);
				}
			} catch (Exception ex)
			{
				QuickLogger.LogError(string.Format(Localization.EInvoicePaneLaunchError, ex));
			}
		}
	}
}
