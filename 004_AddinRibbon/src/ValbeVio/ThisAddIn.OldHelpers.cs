/*
 * Event handlers for an Excel add-in, covering export-area picking, settings reload, a
 * locked-validation message and an e-invoice task pane. Per-window state lives in ExportAreaCache
 * and EInvoicePaneCache, both keyed by the active window's Hwnd, so each handler acts only on the
 * window in focus. Selection handlers are attached elsewhere and detached here once their pick
 * ends or their pane hides. The nested WindowEventHandlers class reaches the add-in through Owner.
 */
using System;
using System.Management;
using System.Security.Permissions;
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace ValbeVio
{
	[StartupObject(0)]
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public sealed partial class ThisAddIn : AddInBase, IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout
	{
		private void ExportAreaSelectionChanged(Range Sel)
		{
			ThisAddIn.ExportAreaHelper exportAreaHelper;
			// Windows with no cached helper skip accumulation, but the handler is still detached
			// below.
			if (this.ExportAreaCache.TryGetValue(this.Application.ActiveWindow.Hwnd, out exportAreaHelper))
			{
				// The first pick is stored as is, because Union needs two ranges. Later picks grow
				// the area: picking A1 and then C3 gives A1,C3.
				exportAreaHelper.ExportAreaSelection = ((exportAreaHelper.ExportAreaSelection == null) ? Sel : this.Application.Union(exportAreaHelper.ExportAreaSelection, Sel, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing));
				// Collapses the visible selection to the top-left cell of the picked range.
				this.Application.ActiveSheet.Cells(Sel.Row, Sel.Column).Select();
			}
			// Unsubscribing here makes each subscription capture exactly one selection change.
			this.Application.ActiveSheet.SelectionChange -= this.ExportAreaSelectionEvent;
		}

		private void Settings_Watcher_Changed(object Sender, EventArgs Args)
		{
			QuickLogger.LogInfo(new string[]
			{
				"ThisAddIn : Changes in JSON file have been detected, reloading layout settings and invoking Ribbon update"
			});
			// The handler only calls the ribbon's SaveCachedSettings, wrapped in two log entries.
			this.Ribbon.SaveCachedSettings();
			QuickLogger.LogInfo(new string[]
			{
				"ThisAddIn : Finished to refresh Ribbon"
			});
		}

		private void LockPreExportValidation()
		{
			CustomizedErrorMsgBox customizedErrorMsgBox = new CustomizedErrorMsgBox(this.Ribbon.ResourceManager.GetString("ERR18"));
			// Centres the dialog on the active Excel window, passing whether that window is
			// maximised.
			RibbonUtils.CenterOnOwner(customizedErrorMsgBox, (IntPtr)this.Application.ActiveWindow.Hwnd, this.Application.ActiveWindow.WindowState == XlWindowState.xlMaximized);
			customizedErrorMsgBox.ShowDialog();
		}

		private void EInvoicePaneUIHider()
		{
			// The wizard is cancelled only outside Protected View, while the pane is hidden and
			// the wizard is running.
			if (!this.IsProtectedView() && !this.GetEInvoicePaneVisibility() && this.IsWizardActive())
			{
				this.CancelWizard();
			}
			// Invalidated in every case, so the ribbon re-reads the button state.
			this.Ribbon.InvalidateControl("eInvoiceButton");
		}

		public partial class EInvoicePaneHelper
		{
			public EInvoicePaneHelper()
			{

			}
		}

		public partial class ExportAreaHelper
		{
			public ExportAreaHelper()
			{

			}
		}

		public class FlagsHelper
		{
			public FlagsHelper()
			{

			}
		}

		public class SheetPageSetup
		{
			public SheetPageSetup()
			{

			}
		}

		private sealed partial class WindowEventHandlers
		{
			public WindowEventHandlers()
			{
			}

			internal void AbortPainting(object sh)
			{
				// The cancel callback and the detach happen only when a selection handler is set.
				// The sheet-change handler below is always removed.
				if (this.Owner.SelectionEvent != null)
				{
					this.Owner.CancelSelectionEvent?.Invoke();
					DocEvents_SelectionChangeEventHandler selectionEvent = this.Owner.SelectionEvent;
					this.Owner.Application.ActiveSheet.SelectionChange -= selectionEvent;
				}
				((WorkbookEvents_Event)this.Owner.Application.ActiveWorkbook).SheetSelectionChange -= this.Owner.AbortPaintingWhenChangeSheet;
			}

			internal void EInvoicePaneStateHandler(bool ProgressCompleted)
			{
				ThisAddIn.EInvoicePaneHelper eInvoicePaneHelper;
				if (this.Owner.EInvoicePaneCache.TryGetValue(this.Owner.Application.ActiveWindow.Hwnd, out eInvoicePaneHelper))
				{
					// The ribbon is refreshed only when the ready flag flips, for example false to
					// true. Passing true while it is already true just rewrites the flag.
					if (ProgressCompleted != eInvoicePaneHelper.InvoiceReady)
					{
						eInvoicePaneHelper.InvoiceReady = ProgressCompleted;
						this.Owner.Ribbon.InvalidateEInvoiceCreationButton();
						return;
					}
					eInvoicePaneHelper.InvoiceReady = ProgressCompleted;
				}
			}

			internal void RibbonControlUpdateCallBack(bool State)
			{
				this.Owner.SetEInvoicePaneVisibility(State);
			}

			internal void ThemeWatcherEventArrived(object a, EventArrivedEventArgs b)
			{
				// The theme is looked up from the running Excel version.
				EInvoiceWizard.SetTheme(ThemeUtils.GetActiveTheme(Globals.ThisAddIn.Application.Version));
			}

			internal void SheetActivatedHandler(object s, EventArgs e)
			{
				this.Owner.RibbonEInvoicePaneHandler?.Invoke();
			}

			internal void TaskPaneWindowHandleChangedHandler(object s, EventArgs e)
			{
				CustomTaskPane customTaskPane;
				// Acts only when the sender is a task pane and focus has moved to another window.
				// The cache entry is removed under the previously stored handle.
				if ((customTaskPane = (s as CustomTaskPane)) != null && this.Owner.Application.ActiveWindow.Hwnd != this.ActiveWindowHandle)
				{
					this.Owner.EInvoicePaneCache.Remove(this.ActiveWindowHandle);
					customTaskPane.Dispose();
					QuickLogger.LogWarning(new string[]
					{
						"The pane didn't close properly, forcing disposal as a fail safe."
					});
				}
			}

			internal void TaskPaneHandleVisibilityHandler(object s, EventArgs e)
			{
				ThisAddIn.EInvoicePaneHelper eInvoicePaneHelper;
				if (this.Owner.EInvoicePaneCache.TryGetValue(this.Owner.Application.ActiveWindow.Hwnd, out eInvoicePaneHelper) && !eInvoicePaneHelper.Pane.Visible)
				{
					// Unlike AbortPainting, the cancel callback below runs even when no selection
					// handler is attached.
					if (this.Owner.SelectionEvent != null)
					{
						DocEvents_SelectionChangeEventHandler selectionEvent = this.Owner.SelectionEvent;
						this.Owner.Application.ActiveSheet.SelectionChange -= selectionEvent;
					}
					this.Owner.CancelSelectionEvent?.Invoke();
				}
			}
		}
	}
}
