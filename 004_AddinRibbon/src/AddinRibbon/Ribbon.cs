/*
 * Handles the ribbon callbacks for a PDF-creation add-in. Office gets the ribbon XML from
 * GetCustomUI, passes the IRibbonUI handle to RibbonLoad, and then calls the public getter, press
 * and action methods by name for each control. Most callbacks switch on the control id. They
 * either query the host-specific AddIn through the optional Excel, Word, PowerPoint, PDF/UA,
 * form-field or e-invoice interfaces it may implement, or they read and write the shared
 * BrewerSettings object. Actions change that state and then invalidate controls, so Office calls
 * the getters again and repaints. PDF creation starts in CreatePDFPress, which collects modifier
 * flags and then saves a hybrid document, opens the PDF/UA wizard, or builds SavingParameters for
 * CreateOutputStep.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Linq;
using AddinRibbon.BrewerSettings;
using AddinRibbon.Dialogs;
using AddinRibbon.EInvoice;
using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using AddinRibbon.Utils;
using AddinRibbon.WPF;
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;
using Microsoft.Office.Core;
using Point = System.Drawing.Point;

namespace AddinRibbon
{
	/// <summary>
	/// Exposed to COM because Office resolves the callback names in the ribbon XML on this object.
	/// Renaming or removing a public callback here leaves the matching XML attribute pointing at
	/// nothing.
	/// </summary>
	[ComVisible(true)]
	public class Ribbon : IRibbonExtensibility
	{
		[DllImport("user32.dll")]
		public static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);

		/// <summary>
		/// Set by OnBackStageShow and cleared by OnBackStageHide, so it tracks whether the
		/// backstage view is open. No member of this class reads it.
		/// </summary>
		public bool BackStageOnView { get; private set; }

		/// <summary>Line breaks in a JSON text, removed before the JSON goes into one job property.</summary>
		public const string JSON_NEWLINE_REGEX = @"\r\n?|\n";

		/// <summary>
		/// Null until RibbonLoad runs. InvalidateControl and InvalidateAll skip the call while it
		/// is null, but the methods that call RibbonUI.InvalidateControl directly need it set
		/// first.
		/// </summary>
		private IRibbonUI RibbonUI;

		/// <summary>
		/// Blocks re-entry into CreatePDFPress. CreatePDFGetPressed also reports it, so the create
		/// button shows as pressed while a PDF is being produced.
		/// </summary>
		private bool CreatePDFChecked = false;
		/// <summary>
		/// Manifest resource name of the base ribbon XML, built from the assembly name. The
		/// constructor blanks it when the converter executable is missing, and GetCustomUI then
		/// finds no resource.
		/// </summary>
		private readonly string RibbonFile =
			System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Ribbon1.xml";
		/// <summary>
		/// Extra ribbon XML that GetCustomUI merges in only when the host is Word.
		/// </summary>
		private readonly string RibbonWordFile =
			System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Ribbon1Word.xml";

		/// <summary>
		/// Shared settings object taken from the add-in. The toggle and format callbacks write
		/// straight into it, and SaveCachedSettings hands it to SettingsWriter.
		/// </summary>
		private SettingsReader BrewerSettings;
		/// <summary>
		/// Kept for this ribbon instance and copied into SavingParameters.UsePresentationMode. The
		/// press callback also mirrors it into BrewerSettings.AddinPresentationMode.
		/// </summary>
		private bool PresentationModeChecked = false;

		/// <summary>
		/// Cleared by the minimize button and set by the restore button. GetCustomUI and the group
		/// visibility getters hide the groups while it is false.
		/// </summary>
		private bool ShowRibbon = true;
		/// <summary>
		/// Set when toggling the e-invoice pane throws InvalidOperationException. While it is set,
		/// GetEInvoicePress reports the pane as not pressed.
		/// </summary>
		private bool EInvoicesPaneLoadingError = false;
		/// <summary>
		/// Passed to SavingParameters.UseEmbeddedVideos. Unlike most toggles, it is kept only in
		/// this field and is never written to BrewerSettings.
		/// </summary>
		private bool EmbedVideosChecked = false;

		/// <summary>
		/// Host-specific add-in. The optional interfaces it implements decide which features each
		/// callback acts on.
		/// </summary>
		private IAlvavexPdfBrewerAddIn AddIn;
		/// <summary>
		/// Name of the chosen custom invoice alias, or empty when a built-in format was chosen.
		/// GetEInvoiceImage uses this emptiness to decide which menu items get the selection dot.
		/// </summary>
		private string SelectedInvoice;

		/// <summary>
		/// Stores the add-in and its settings before any check, so later callbacks have them even
		/// after the early return. When BrewerConverter.exe is missing, it blanks RibbonFile and
		/// returns before loading resources, so ResourceManager stays null and no theme watchers
		/// are registered.
		/// </summary>
		public Ribbon(System.Globalization.CultureInfo Culture, IAlvavexPdfBrewerAddIn AddIn)
		{
			this.AddIn = AddIn;
			this.BrewerSettings = AddIn.BrewerSettings;

			// Starts from the saved alias name, so the alias selection dot is restored when a new
			// ribbon is created.
			SelectedInvoice = BrewerSettings.SelectedInvoice;

			if (!File.Exists(RibbonUtils.BrewerConverterExe))
			{
				RibbonFile = "";
				QuickLogger.LogError(new string[] { "BrewerConverter.exe not found. Ribbon placeholder will be used." });
				return;
			}

			QuickLogger.LogInfo(new string[] { "Culture = " + Culture.TwoLetterISOLanguageName });

			this.LoadResources(Culture);

			QuickLogger.LogInfo(new string[] { "Resources: loaded" });

			// A theme or display-scale change invalidates the whole ribbon, so GetButtonImage runs
			// again and can switch between the normal and "White" icon variants.
			ThemeUtils.WatchThemeChanges((Object a, System.Management.EventArrivedEventArgs b) => {
				this.InvalidateAll();
			});

			ThemeUtils.WatchScaleFactor((Object a, System.Management.EventArrivedEventArgs b) => {
				this.InvalidateAll();
			});
		}

		/// <summary>
		/// True when the directory of the path from AddIn.GetName ends in "hyb". Any exception,
		/// including a null directory for a bare name, gives false. In this mode the create button
		/// saves instead of exporting, and its label changes.
		/// </summary>
		private bool IsHybridEdit
		{
			get
			{
				try
				{
					return Path.GetDirectoryName(AddIn.GetName("")).EndsWith("hyb");
				}
				catch
				{
				}
				return false;
			}
		}

		public CustomResourceManager ResourceManager { get; private set; }

		/// <summary>
		/// Sets the culture of the calling thread, not only the resource manager's, so later
		/// formatting on this thread follows Culture as well.
		/// </summary>
		private void LoadResources(System.Globalization.CultureInfo Culture)
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = Culture;
			System.Threading.Thread.CurrentThread.CurrentUICulture = Culture;
			ResourceManager = new CustomResourceManager(System.Reflection.Assembly.GetExecutingAssembly(), Culture);
		}

		public void InvalidateVellatixButton()
		{
			RibbonUI.InvalidateControl("Ribbon_VellatixButton");
		}

		public void InvalidateEInvoiceCreationButton()
		{
			RibbonUI.InvalidateControl("Ribbon_CloudButton");
		}

		/// <summary>
		/// Repurposed built-in command. It refreshes the button and leaves Cancel false, so Office
		/// still runs its own command afterwards.
		/// </summary>
		public void HookMailingButton(IRibbonControl Control, ref bool Cancel)
		{
			RibbonUI.InvalidateControl("Ribbon_VellatixButton");
			Cancel = false;
		}

		/// <summary>
		/// Only the two known ids change ShowRibbon, and any other id leaves it as is. The ribbon
		/// is invalidated in every case, so the visibility getters run again.
		/// </summary>
		public void OnMnimizeRestoreClick(IRibbonControl Control)
		{
			switch (Control.Id)
			{
				case "Ribbon_MinimizeButton":
					ShowRibbon = false;
					break;
				case "Ribbon_RestoreButton":
					ShowRibbon = true;
					break;
			}
			InvalidateAll();
		}

		/// <summary>
		/// Gets the hybrid source into a fresh temporary folder, then starts the converter with a
		/// mode word, the host window handle and the quoted folder path. Process.Start does not
		/// wait for the converter to finish.
		/// </summary>
		public void OnShareWithBellavexClick(IRibbonControl Control)
		{
			string FolderPath = AddIn.GetHybridSource(GetAddinTempFolder());
			Process.Start(RibbonUtils.BrewerConverterExe, string.Format(" Bellavex {0} \"{1}\"", AddIn.GetHwnd(), FolderPath));
		}
		/// <summary>
		/// Plain button callback that reuses the toggle-button path, with Pressed set to true.
		/// </summary>
		public void CreatePDFAction(IRibbonControl Control)
		{
			this.CreatePDFPress(Control, true);
		}
		/// <summary>
		/// Returns at once if a run is already in progress. The flag is set and the button
		/// invalidated before any work starts. The finally block clears the flag and invalidates
		/// again, even after the early returns below or an exception.
		/// </summary>
		public void CreatePDFPress(IRibbonControl Control, bool Pressed)
		{
			if (CreatePDFChecked == true)
			{
				return;
			}
			CreatePDFChecked = true;
			this.InvalidateControl(Control.Id);
			try
			{
				// Each modifier needs both its setting and the matching host interface, except
				// HybridPDF, which needs only the setting. Example: ToggleEInvoice on with a host
				// that is not an IEInvoiceAddIn leaves EInvoice out of the flags.
				Modifier Modifiers = Modifier.None;
				if (BrewerSettings.ToggleHybridPDF)
				{
					Modifiers |= Modifier.HybridPDF;
				}

				if (BrewerSettings.TogglePDFUA && AddIn is IUAAddIn)
				{
					Modifiers |= Modifier.PDFUA;
				}

				if (BrewerSettings.ToggleFormFields && AddIn is IFormFieldsHandler)
				{
					Modifiers |= Modifier.FormFields;
				}

				if (BrewerSettings.ToggleEInvoice && AddIn is IEInvoiceAddIn)
				{
					Modifiers |= Modifier.EInvoice;
				}

				// In hybrid edit mode only a save happens. Neither the PDF/UA wizard nor the
				// export runs, even if those flags are also set.
				if (Modifiers.HasFlag(Modifier.HybridPDF) && IsHybridEdit)
				{
					AddIn.SaveDocument();
					return;
				}

				// Specific for the PDF/UA.
				if (Modifiers.HasFlag(Modifier.PDFUA))
				{
					// The wizard receives every collected modifier and takes over the export, so
					// CreatePDF is not called on this path.
					IUAAddIn UAAddIn = AddIn as IUAAddIn;
					if (UAAddIn != null)
					{
						UAAddIn.WizardInvoke(Modifiers, BrewerSettings);
						return;
					}
				}

				// The lower-cased control id becomes a key in the statistics object built by
				// CreatePDF.
				this.CreatePDF(Modifiers, Control.Id.ToLower());
			}
			finally
			{
				CreatePDFChecked = false;
				this.InvalidateControl(Control.Id);
			}
		}
		/// <summary>
		/// Reads the Excel-only options when the host is Excel, fills SavingParameters, attaches a
		/// usage statistics object and hands everything to CreateOutputStep. Any exception is
		/// logged and swallowed, so the caller's finally block still resets the button.
		/// </summary>
		private void CreatePDF(Modifier Modifiers, string ControlId)
		{

			try
			{
				bool AdjustPageToSheetLayout = false;
				bool DetectFormulas = false;
				bool DetectComments = false;
				bool MergeMode = false;

				List<Tuple<string, bool>> Documents = new List<Tuple<string, bool>>();
				IExcelAddIn Excel = AddIn as IExcelAddIn;
				if (Excel != null)
				{
					SheetBookMenu SheetBookMenuSource = Excel.GetSelectedSheetBookMenu();
					// Merging is considered only for the multi-sheet choices. CurrentSheet and
					// SelectedExportArea always produce one document.
					MergeMode = SheetBookMenuSource != SheetBookMenu.CurrentSheet &&
						SheetBookMenuSource != SheetBookMenu.SelectedExportArea;
					Documents = Excel.GetSheetsList(SheetBookMenuSource);
					AdjustPageToSheetLayout = Excel.GetAdjustPageToSheetLayout();
					DetectFormulas = Excel.GetDetectFormulas();
					DetectComments = Excel.GetDetectComments();
				}

				SavingParameters Parameters = new SavingParameters
				{
					Modifiers = Modifiers,
					ResourceManager = ResourceManager,
					AddIn = AddIn,
					Hwnd = new IntPtr(AddIn.GetHwnd()),
					IsMaximized = AddIn.IsMaximized(),
					UseEmbeddedVideos = EmbedVideosChecked,
					UsePresentationMode = PresentationModeChecked,
					// MergeMode can be True only if there's more than one Sheet/WorkBook.
					MergeMode = MergeMode && Documents.Count > 1,
					PaymentTypeCode = this.BrewerSettings.PaymentTypeCode.ToString(),
					PdfUaVersion = this.BrewerSettings.PdfUaVersion
				};

				// Each option is recorded as 1 or 0. The clicked control id, for example
				// "ribbon_createpdf", is recorded with the value 1.
				JSONObject Statistics = new JSONObject();
				Statistics.Add(ControlId, 1);
				Statistics.Add("usesadjusttosheetlayout", AdjustPageToSheetLayout ? 1 : 0);
				Statistics.Add("usesdetectformulas", DetectFormulas ? 1 : 0);
				Statistics.Add("usesdetectcomments", DetectComments ? 1 : 0);
				Statistics.Add("useseinvoicegeneration", Modifiers.HasFlag(Modifier.EInvoice) ? 1 : 0);
				Parameters.Statistics = Statistics;

				// Example: a whole workbook with three sheets gives MergeMode true and the three
				// entries are attached. A one-sheet workbook gives false, and Documents stays
				// unset.
				if (Parameters.MergeMode)
				{
					Parameters.Documents = Documents;
				}

				CreateOutputStep.CreateOutput(Parameters);
			}
			catch (Exception ex)
			{
				QuickLogger.LogError("CreateOutput Exception: " + ex);
			}
		}

		/// <summary>
		/// Each call creates and returns a new directory under the system temp path, named by a
		/// fresh GUID, so separate calls never share a folder. Nothing in this class deletes it.
		/// </summary>
		public static string GetAddinTempFolder()
		{
			string TempPath = Path.Combine(Path.GetTempPath(), "brewerTemp", "brewer", Guid.NewGuid().ToString());
			Directory.CreateDirectory(TempPath);

			return TempPath;
		}
		/// <summary>
		/// When the host window is not maximized, the window handle is appended as an extra
		/// argument. If that launch fails for any reason, a second attempt passes only "settings",
		/// and a failure there is logged.
		/// </summary>
		public void OnSettingsButtonClick(IRibbonControl Control)
		{
			try
			{
				string Path = "settings";
				if (!AddIn.IsMaximized())
				{
					Path += string.Format(" --glob-{0}", AddIn.GetHwnd());
				}

				Process.Start(RibbonUtils.BrewerConverterExe, Path);
			}
			catch
			{
				try
				{
					Process.Start(RibbonUtils.BrewerConverterExe, "settings");
				}
				catch (Exception ex)
				{
					QuickLogger.LogError("Error opening settings: " + ex);
				}
			}
		}

		/// <summary>
		/// Unknown ids fall back to CurrentSheet. Non-Excel hosts ignore the click and invalidate
		/// nothing.
		/// </summary>
		public void OnSheetBookMenuClick(IRibbonControl Control)
		{
			IExcelAddIn Excel = AddIn as IExcelAddIn;
			if (Excel != null)
			{
				switch (Control.Id)
				{
					case "Ribbon_SelectCurrentSheetButton":
						Excel.SelectSheetBookMenu(SheetBookMenu.CurrentSheet);
						break;
					case "Ribbon_SelectWholeWorkbook":
						Excel.SelectSheetBookMenu(SheetBookMenu.WholeWorkbook);
						break;
					case "Ribbon_SelectMultipleSheetsButton":
						Excel.SelectSheetBookMenu(SheetBookMenu.SelectedSheets);
						break;
					case "Ribbon_SelectExportAreaButton":
						Excel.SelectSheetBookMenu(SheetBookMenu.SelectedExportArea);
						break;
					default:
						Excel.SelectSheetBookMenu(SheetBookMenu.CurrentSheet);
						break;
				}
				InvalidateAll();
			}
		}

		/// <summary>
		/// Inserts the chosen field type through the form-field handler. Unknown ids, and hosts
		/// without that interface, do nothing.
		/// </summary>
		public void OnAddFormClick(IRibbonControl Control)
		{
			IFormFieldsHandler Word = AddIn as IFormFieldsHandler;
			if (Word != null)
			{
				switch (Control.Id)
				{
					case "Ribbon_CheckBoxControl":
						Word.AddFormField(FormField.CheckBox);
						break;
					case "Ribbon_RadioButtonControl":
						Word.AddFormField(FormField.RadioButton);
						break;
					case "Ribbon_EditBoxControl":
						Word.AddFormField(FormField.EditBox);
						break;
					case "Ribbon_SignatureControl":
						Word.AddFormField(FormField.Signature);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Before any export-area command, adjust-to-sheet-layout is switched off. Through
		/// AdjustPageToSheetLayoutPress, that also switches off formula and comment detection.
		/// </summary>
		public void OnExportAreaAction(IRibbonControl Control)
		{
			IExcelAddIn Excel = AddIn as IExcelAddIn;
			if (Excel != null)
			{
				this.AdjustPageToSheetLayoutPress(Control, false);

				switch (Control.Id)
				{
					case "Ribbon_SelectExportAreaControl":
						Excel.DefineExportArea();
						break;
					case "Ribbon_AddExportAreaButtonClick":
						Excel.AddExportArea();
						break;
					case "Ribbon_ShowExportAreaButtonClick":
						Excel.ShowExportArea();
						break;
					case "Ribbon_ClearExportAreaButtonClick":
						Excel.ClearExportArea();
						break;
				}
				InvalidateAll();
			}
		}

		public void HowItWorksClick(IRibbonControl Control)
		{
			Process.Start("https://help.example/go/instructions");
		}
		/// <summary>
		/// The dialog is centred on the screen when the host is maximized, and on its owner
		/// otherwise. The interop helper sets the active window as its native owner. ShowDialog
		/// blocks until the dialog closes, and the same pattern serves the e-invoice and hybrid
		/// dialogs below.
		/// </summary>
		public void FormOptionsClick(IRibbonControl Control)
		{
			FormsDialog Forms = new FormsDialog(ResourceManager, BrewerSettings)
			{
				WindowStartupLocation = AddIn.IsMaximized() ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner
			};

			WindowInteropHelper Helper = new WindowInteropHelper(Forms)
			{
				Owner = WindowsUtils.GetActiveWindow()
			};
			Forms.ShowDialog();
		}
		public void EInvoiceOptionsClick(IRibbonControl Control)
		{
			EInvoiceDialog EInvoice = new EInvoiceDialog(ResourceManager, BrewerSettings)
			{
				WindowStartupLocation = AddIn.IsMaximized() ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner
			};

			WindowInteropHelper Helper = new WindowInteropHelper(EInvoice)
			{
				Owner = WindowsUtils.GetActiveWindow()
			};
			EInvoice.ShowDialog();
		}
		public void HybridOptionsClick(IRibbonControl Control)
		{
			HybridDialog Hybrid = new HybridDialog(ResourceManager, BrewerSettings)
			{
				WindowStartupLocation = AddIn.IsMaximized() ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner
			};

			WindowInteropHelper Helper = new WindowInteropHelper(Hybrid)
			{
				Owner = WindowsUtils.GetActiveWindow()
			};
			Hybrid.ShowDialog();
		}

		/// <summary>
		/// Writes the toggle straight into settings, where CreatePDFPress reads it on the next
		/// export.
		/// </summary>
		public void FormFieldsCheckboxPress(IRibbonControl Control, bool Pressed)
		{
			this.BrewerSettings.ToggleFormFields = Pressed;
		}

		public void EInvoicesCheckboxPress(IRibbonControl Control, bool Pressed)
		{
			this.BrewerSettings.ToggleEInvoice = Pressed;
		}

		public void EmbedVideosCheckboxPress(IRibbonControl Control, bool Pressed)
		{
			EmbedVideosChecked = Pressed;
		}

		/// <summary>
		/// Keeps three Excel flags consistent: switching this off also switches off both
		/// detections, and switching a detection on switches this on. The recursion stops after one
		/// level because each side calls the other for only one direction. Example: pressing
		/// detect-formulas calls this with Pressed true, which sets the layout flag but skips
		/// InvalidateAll because the id is not its own. The outer call then repaints once.
		/// </summary>
		public void AdjustPageToSheetLayoutPress(IRibbonControl Control, bool Pressed)
		{
			IExcelAddIn Excel = AddIn as IExcelAddIn;
			if (Excel != null)
			{
				if (!Pressed)
				{
					this.DetectFormulasPress(Control, Pressed);
					this.DetectCommentsPress(Control, Pressed);
				}
				Excel.SetAdjustPageToSheetLayout(Pressed);
				BrewerSettings.AddinAdjustPageToSheetLayout = Pressed;
				// Only a direct click on this button repaints here. Nested calls from the other
				// setters pass their own control and leave the repaint to them.
				if (Control.Id == "Ribbon_AdjustToSheetLayoutButtonClick")
				{
					InvalidateAll();
				}
			}
		}
		public void DetectFormulasPress(IRibbonControl Control, bool Pressed)
		{
			IExcelAddIn Excel = AddIn as IExcelAddIn;
			if (Excel != null)
			{
				if (Pressed)
				{
					this.AdjustPageToSheetLayoutPress(Control, Pressed);
				}
				Excel.SetDetectFormulas(Pressed);
				BrewerSettings.AddinDetectFormulas = Pressed;
				if (Control.Id == "Ribbon_DetectFormulasButtonClick")
				{
					InvalidateAll();
				}
			}
		}
		public void DetectCommentsPress(IRibbonControl Control, bool Pressed)
		{
			IExcelAddIn Excel = AddIn as IExcelAddIn;
			if (Excel != null)
			{
				if (Pressed)
				{
					this.AdjustPageToSheetLayoutPress(Control, Pressed);
				}
				Excel.SetDetectComments(Pressed);
				BrewerSettings.AddinDetectComments = Pressed;
				if (Control.Id == "Ribbon_DetectCommentsButtonClick")
				{
					InvalidateAll();
				}
			}
		}
		/// <summary>
		/// Ignored for non-PowerPoint hosts. The checkbox is invalidated because its image and tip
		/// depend on PresentationModeChecked.
		/// </summary>
		public void PresentationModeCheckboxPress(IRibbonControl Control, bool Pressed)
		{
			if (AddIn is IPowerPointAddIn)
			{
				RibbonUI.InvalidateControl("Ribbon_PresentationModeCheckbox");
				PresentationModeChecked = Pressed;
				BrewerSettings.AddinPresentationMode = Pressed;
			}
		}
		/// <summary>
		/// A successful pane toggle clears the error flag. InvalidOperationException from the pane
		/// sets the flag and refreshes the view button, so it is drawn unpressed.
		/// </summary>
		public void ViewEInvoicePress(IRibbonControl Control, bool Pressed)
		{
			IEInvoiceAddIn EInvoiceAddIn = AddIn as IEInvoiceAddIn;
			// For the moment, just disable the view if the wizards are active.
			if (EInvoiceAddIn != null && EInvoiceAddIn.IsWizardActive() == false)
			{
				try
				{
					EInvoiceAddIn.ToggleEInvoicePaneView();
					EInvoicesPaneLoadingError = false;
				}
				catch (InvalidOperationException)
				{
					EInvoicesPaneLoadingError = true;
					RibbonUI.InvalidateControl("EInvoice_ViewEInvoiceButton");
				}
			}
		}

		/// <summary>
		/// Reports pane visibility only for e-invoice hosts with no recorded pane error. Any
		/// exception while asking gives false.
		/// </summary>
		public bool GetEInvoicePress(IRibbonControl Control)
		{
			try
			{
				IEInvoiceAddIn EInvoiceAddIn = AddIn as IEInvoiceAddIn;

				if (EInvoiceAddIn != null && EInvoicesPaneLoadingError == false)
				{
					return EInvoiceAddIn.GetEInvoicePaneVisibility();
				}
			}
			catch { }
			return false;
		}

		/// <summary>
		/// Backed directly by BrewerSettings.ToggleHybridPDF, the same value HybridPDFPress writes
		/// and CreatePDFPress reads.
		/// </summary>
		public bool HybridPDFGetPressed(IRibbonControl Control)
		{
			return this.BrewerSettings.ToggleHybridPDF;
		}
		public void HybridPDFPress(IRibbonControl Control, bool Pressed)
		{
			this.BrewerSettings.ToggleHybridPDF = Pressed;
		}

		public bool RibbonFormFieldsGetPressed(IRibbonControl Control)
		{
			return this.BrewerSettings.ToggleFormFields;
		}

		public bool RibbonEInvoicesGetPressed(IRibbonControl Control)
		{
			return this.BrewerSettings.ToggleEInvoice;
		}

		public bool RibbonPresentationModeGetPressed(IRibbonControl Control)
		{
			return PresentationModeChecked;
		}

		public bool EmbedVideosCheckboxGetPressed(IRibbonControl Control)
		{
			return EmbedVideosChecked;
		}

		/// <summary>
		/// In protected view, or for non-Excel hosts, all three Excel options report unpressed.
		/// Otherwise this button shows pressed if any of the three flags is on, matching the rule
		/// that detection implies layout adjustment.
		/// </summary>
		public bool AdjustPageToSheetLayoutGetPressed(IRibbonControl Control)
		{
			if (AddIn.IsProtectedView() == false)
			{
				IExcelAddIn Excel = AddIn as IExcelAddIn;

				if (Excel != null)
				{
					return Excel.GetAdjustPageToSheetLayout() || Excel.GetDetectFormulas() || Excel.GetDetectComments();
				}
			}
			return false;
		}

		public bool DetectFormulasGetPressed(IRibbonControl Control)
		{
			if (AddIn.IsProtectedView() == false)
			{
				IExcelAddIn Excel = AddIn as IExcelAddIn;

				if (Excel != null)
				{
					return Excel.GetDetectFormulas();
				}
			}
			return false;
		}

		public bool DetectCommentsGetPressed(IRibbonControl Control)
		{
			if (AddIn.IsProtectedView() == false)
			{
				IExcelAddIn Excel = AddIn as IExcelAddIn;

				if (Excel != null)
				{
					return Excel.GetDetectComments();
				}
			}
			return false;
		}

		/// <summary>
		/// Opens documentation in the default browser. The e-invoice entry depends on the current
		/// format, and an unknown id throws ExceptionLog.
		/// </summary>
		public void OnInfoButtonClick(IRibbonControl Control)
		{
			switch (Control.Id)
			{
				case "Ribbon_HelpButton":
					Process.Start("https://xeinkauf.de/xrechnung-dokumentation/");
					break;
				case "Ribbon_ShortGuideButton":
					Process.Start("https://www.ferd-net.de/standards/zugferd-2.1/dokumentation/zugferd-2p1-xml-technische-dokumentation.html");
					break;
				case "Ribbon_EInvoiceDocumentationButton":
					IEInvoiceAddIn EInvoiceAddIn = AddIn as IEInvoiceAddIn;
					if(EInvoiceAddIn != null)
					{
						this.NavigateToEInvoiceDocumentation(EInvoiceAddIn);
					}
					break;
				default:
					throw new ExceptionLog("Wrong InfoButton Id: " + Control.Id);
			}
		}

		/// <summary>
		/// Formats are grouped by standard generation. Any format not listed, such as
		/// ZUGFeRD23Extended, opens the general overview page.
		/// </summary>
		private void NavigateToEInvoiceDocumentation(IEInvoiceAddIn InvoiceAddIn)
		{
			switch (InvoiceAddIn.GetCurrentEInvoiceFormat())
			{
				case EInvoiceFormat.ZUGFeRD10Basic:
				case EInvoiceFormat.ZUGFeRD10Comfort:
					Process.Start("https://www.ferd-net.de/standards/zugferd-uebersicht/dokumentation/zugferd-1-0-xml-technische-dokumentation.html");
					break;
				case EInvoiceFormat.ZUGFeRD23Basic:
				case EInvoiceFormat.ZUGFeRD23Comfort:
				case EInvoiceFormat.FacturXBasic:
				case EInvoiceFormat.FacturXComfort:
					Process.Start("https://www.ferd-net.de/standards/zugferd-2.3/dokumentation/zugferd-2p3-xml-technische-dokumentation.html");
					break;
				case EInvoiceFormat.XRechnung200:
				case EInvoiceFormat.XRechnung220:
				case EInvoiceFormat.XRechnung231:
				case EInvoiceFormat.XRechnung302:
					Process.Start("https://xeinkauf.de/xrechnung-dokumentation/");
					break;
				case EInvoiceFormat.FatturaPA:
					Process.Start("https://www.pgidocumenti.it/sitops/wps/media/pdf/SchemaPA.pdf"); // For FatturaPA (pdf in italian).
					break;
				default:
					Process.Start("https://www.ferd-net.de/standards/zugferd-uebersicht/dokumentation/index.html");
					break;
			}
		}

		/// <summary>
		/// Unknown ids throw ExceptionLog, but only for e-invoice hosts. Other hosts ignore the
		/// click.
		/// </summary>
		public void OnEInvoiceExampleClick(IRibbonControl Control)
		{
			IEInvoiceAddIn EInvoiceAddIn = AddIn as IEInvoiceAddIn;
			if (EInvoiceAddIn != null)
			{
				switch (Control.Id)
				{
					case "Ribbon_ZUGFeRD10Basic":
						EInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD10Basic);
						break;
					case "Ribbon_ZUGFeRD10Comfort":
						EInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD10Comfort);
						break;
					case "Ribbon_ZUGFeRD23Basic":
						EInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD23Basic);
						break;
					case "Ribbon_ZUGFeRD23Comfort":
						EInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD23Comfort);
						break;
					case "Ribbon_ZUGFeRD23Extended":
						EInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD23Extended);
						break;
					case "Ribbon_XRechnung302":
						EInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.XRechnung302);
						break;
					case "Ribbon_FatturaPA":
						EInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.FatturaPA);
						break;
					default:
						throw new ExceptionLog("Wrong InfoButton Id: " + Control.Id);
				}
			}
		}

		/// <summary>
		/// Any id other than the version-2 button selects version 1, and choosing a version also
		/// turns PDF/UA on. The combo box, the toggle and both version buttons are invalidated so
		/// their state and dots refresh.
		/// </summary>
		public void OnPdfUaVersionAction(IRibbonControl Control)
		{
			this.BrewerSettings.PdfUaVersion = Control.Id == "Ribbon_PdfUaVersion2Button" ? 2 : 1;
			this.BrewerSettings.TogglePDFUA = true;
			RibbonUI.InvalidateControl("Ribbon_PDFUAComboBox");
			RibbonUI.InvalidateControl("Ribbon_PDFUAToggle");
			RibbonUI.InvalidateControl("Ribbon_PdfUaVersion1Button");
			RibbonUI.InvalidateControl("Ribbon_PdfUaVersion2Button");
		}

		/// <summary>
		/// Only the button matching the stored version gets the dot. Returning null leaves the
		/// other button without an image.
		/// </summary>
		public Bitmap GetPdfUaVersionImage(IRibbonControl Control)
		{
			if (Control.Id == "Ribbon_PdfUaVersion1Button" && this.BrewerSettings.PdfUaVersion == 1)
			{
				return ResourceManager.GetBitmap("GreenButtonDot");
			}
			else if (Control.Id == "Ribbon_PdfUaVersion2Button" && this.BrewerSettings.PdfUaVersion == 2)
			{
				return ResourceManager.GetBitmap("GreenButtonDot");
			}
			return null;
		}

		/// <summary>
		/// Custom aliases are checked first. The loop does not stop at a match, so if several
		/// aliases share an id, the last one wins. If none matched, SelectedInvoice stays empty and
		/// the id is matched against the built-in format buttons, and an unknown id returns without
		/// saving. Otherwise the format now reported by the add-in is saved, together with the
		/// alias name, and the format menu is refreshed.
		/// </summary>
		public void OnEInvoiceAction(IRibbonControl Control)
		{
			IEInvoiceAddIn EInvoiceAddIn = AddIn as IEInvoiceAddIn;
			if (EInvoiceAddIn != null)
			{
				SelectedInvoice = "";
				foreach (EInvoiceAlias Alias in BrewerSettings.InvoiceAliases)
				{
					if (Control.Id == Alias.Id)
					{
						EInvoiceAddIn.SetCurrentEInvoiceFormat(Alias.Format);
						SelectedInvoice = Alias.Name;
					}
				}

				if (String.IsNullOrWhiteSpace(SelectedInvoice))
				{
					switch (Control.Id)
					{
						case "Ribbon_EInvoiceFormatButtonZUGFeRD10BasicClick":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD10Basic);
							break;
						case "Ribbon_EInvoiceFormatButtonZUGFeRD10ComfortClick":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD10Comfort);
							break;
						case "Ribbon_EInvoiceFormatButtonZUGFeRD23BasicClick":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD23Basic);
							break;
						case "Ribbon_EInvoiceFormatButtonZUGFeRD23ComfortClick":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD23Comfort);
							break;
						case "Ribbon_EInvoiceFormatButtonZUGFeRD23ExtendedClick":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD23Extended);
							break;
						case "Ribbon_EInvoiceFormatButtonXRechnung200Click":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.XRechnung200);
							break;
						case "Ribbon_EInvoiceFormatButtonXRechnung220Click":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.XRechnung220);
							break;
						case "Ribbon_EInvoiceFormatButtonXRechnung231Click":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.XRechnung231);
							break;
						case "Ribbon_EInvoiceFormatButtonXRechnung302Click":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.XRechnung302);
							break;
						case "Ribbon_EInvoiceFormatButtonFacturXBasicClick":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.FacturXBasic);
							break;
						case "Ribbon_EInvoiceFormatButtonFacturXComfortClick":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.FacturXComfort);
							break;
						case "Ribbon_EInvoiceFormatButtonFatturaPAClick":
							EInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.FatturaPA);
							break;
						default:
							return;
					}
				}
				SaveEInvoiceFormat(EInvoiceAddIn.GetCurrentEInvoiceFormat());
				this.InvalidateEInvoiceFormatMenu();
			}
		}

		/// <summary>
		/// Writes both values into BrewerSettings. SelectedInvoice is stored empty when a built-in
		/// format was chosen.
		/// </summary>
		private void SaveEInvoiceFormat(EInvoiceFormat Format)
		{
			this.BrewerSettings.InvoiceType = Format;
			this.BrewerSettings.SelectedInvoice = SelectedInvoice;
		}

		/// <summary>
		/// Returns the selection dot for the current choice and null for every other control. With
		/// no alias selected, the dot goes on the selected format button and on the submenu that
		/// holds it. Example: XRechnung231 marks Ribbon_EInvoiceTabMenu2 and the XRechnung231
		/// button. FatturaPA has no submenu case, so only its button is marked.
		/// </summary>
		public Bitmap GetEInvoiceImage(IRibbonControl Control)
		{
			IEInvoiceAddIn EInvoiceAddIn = AddIn as IEInvoiceAddIn;
			if (EInvoiceAddIn != null)
			{
				if (String.IsNullOrWhiteSpace(SelectedInvoice))
				{
					switch (EInvoiceAddIn.GetCurrentEInvoiceFormat())
					{
						case EInvoiceFormat.ZUGFeRD10Basic:
							if (Control.Id == "Ribbon_EInvoiceTabMenu" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonZUGFeRD10BasicClick")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.ZUGFeRD10Comfort:
							if (Control.Id == "Ribbon_EInvoiceTabMenu" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonZUGFeRD10ComfortClick")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.ZUGFeRD23Basic:
							if (Control.Id == "Ribbon_EInvoiceTabMenu1" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonZUGFeRD23BasicClick")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");

							}
							break;
						case EInvoiceFormat.ZUGFeRD23Comfort:
							if (Control.Id == "Ribbon_EInvoiceTabMenu1" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonZUGFeRD23ComfortClick")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.ZUGFeRD23Extended:
							if (Control.Id == "Ribbon_EInvoiceTabMenu1" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonZUGFeRD23ExtendedClick")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.XRechnung200:
							if (Control.Id == "Ribbon_EInvoiceTabMenu2" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonXRechnung200Click")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.XRechnung220:
							if (Control.Id == "Ribbon_EInvoiceTabMenu2" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonXRechnung220Click")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.XRechnung231:
							if (Control.Id == "Ribbon_EInvoiceTabMenu2" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonXRechnung231Click")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.XRechnung302:
							if (Control.Id == "Ribbon_EInvoiceTabMenu2" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonXRechnung302Click")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.FacturXBasic:
							if (Control.Id == "Ribbon_EInvoiceTabMenu3" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonFacturXBasicClick")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.FacturXComfort:
							if (Control.Id == "Ribbon_EInvoiceTabMenu3" ||
								Control.Id == "Ribbon_EInvoiceFormatButtonFacturXComfortClick")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						case EInvoiceFormat.FatturaPA:
							if (Control.Id == "Ribbon_EInvoiceFormatButtonFatturaPAClick")
							{
								return ResourceManager.GetBitmap("GreenButtonDot");
							}
							break;
						default:
							break;
					}
				}
				else
				{
					// With an alias selected, the alias submenu is marked, along with the alias
					// button whose id and name both match.
					if (Control.Id == "Ribbon_EInvoiceTabMenu4" || this.BrewerSettings.InvoiceAliases.FirstOrDefault(A => A.Id == Control.Id && A.Name == SelectedInvoice) != null)
					{
						return ResourceManager.GetBitmap("GreenButtonDot");
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Invalidates every format item, every submenu and each alias button, so Office calls
		/// GetEInvoiceImage again for all of them after the selection changes.
		/// </summary>
		public void InvalidateEInvoiceFormatMenu()
		{
			RibbonUI.InvalidateControl("Ribbon_EInvoiceTabMenu");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonZUGFeRD10BasicClick");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonZUGFeRD10ComfortClick");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceTabMenu1");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonZUGFeRD23BasicClick");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonZUGFeRD23ComfortClick");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonZUGFeRD23ExtendedClick");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceTabMenu2");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonXRechnung200Click");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonXRechnungClick");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonXRechnung220Click");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonXRechnung231Click");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonXRechnung302Click");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonXRechnungLatestClick");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceTabMenu3");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonFacturXBasicClick");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonFacturXComfortClick");
			RibbonUI.InvalidateControl("Ribbon_EInvoiceFormatButtonFatturaPAClick");

			RibbonUI.InvalidateControl("Ribbon_EInvoiceTabMenu4");

			foreach (EInvoiceAlias Alias in BrewerSettings.InvoiceAliases)
			{
				RibbonUI.InvalidateControl(Alias.Id);
			}
		}

		/// <summary>
		/// Passes the settings object together with flags telling which host interfaces the add-in
		/// implements.
		/// </summary>
		public void SaveCachedSettings()
		{
			SettingsWriter.SaveAllSettings(BrewerSettings, AddIn is IWordAddIn, AddIn is IExcelAddIn, AddIn is IPowerPointAddIn, AddIn is IEInvoiceAddIn, false);
		}

		public void OnFetchLettersButtonClick(IRibbonControl Control)
		{
			IWordAddIn WordAddIn = AddIn as IWordAddIn;
			if(WordAddIn != null)
			{
				WordAddIn.CustomMailMerge(ResourceManager);
			}
		}

		/// <summary>
		/// Unknown ids and any exception both give false, so an id missing from this switch shows
		/// as disabled. Most entries are disabled in protected view. The Word entries also need
		/// IsRibbonOperative, and the e-invoice entries need no active wizard.
		/// </summary>
		public bool GetButtonEnabled(IRibbonControl Control)
		{
			try
			{
				switch (Control.Id.ToLower())
				{
					case "ribbon_reloadaddressesbutton":
						return AddIn is IWordAddIn && ((IWordAddIn)AddIn).IsMailMergeReady();

					case "ribbon_createpdf":
					case "ribbon_pdfuatoggle":
					case "ribbon_pdfuacombobox":
						return AddIn is IWordAddIn ?
							((IWordAddIn)AddIn).IsRibbonOperative() && AddIn.IsProtectedView() == false :
							AddIn.IsProtectedView() == false;

					case "ribbon_cloudbuttonclick":
					case "ribbon_vieweinvoicebutton":
					case "ribbon_selecttabmenu":
					case "ribbon_einvoicestoggle":
						return AddIn.IsProtectedView() == false &&
							AddIn is IEInvoiceAddIn && ((IEInvoiceAddIn)AddIn).IsWizardActive() == false;

					case "ribbon_addwatermarkbutton":
					case "ribbon_sheetselectionbutton":
						return AddIn.IsProtectedView() == false;

					// Showing needs a non-empty export area that belongs to the current sheet.
					// Select, clear and add need only a non-empty area.
					case "ribbon_showexportareabuttonclick":
						return AddIn.IsProtectedView() == false && AddIn is IExcelAddIn &&
							((IExcelAddIn)AddIn).ExportAreaBelongsToCurrentSheet() &&
							((IExcelAddIn)AddIn).IsExportAreaEmpty() == false;

					case "ribbon_selectexportareabutton":
					case "ribbon_clearexportareabuttonclick":
					case "ribbon_addexportareabuttonclick":
						return AddIn.IsProtectedView() == false && AddIn is IExcelAddIn &&
							((IExcelAddIn)AddIn).IsExportAreaEmpty() == false;

					case "ribbon_detectformulasbuttonclick":
					case "ribbon_detectcommentsbuttonclick":
					case "ribbon_adjusttosheetlayoutbuttonclick":
						return AddIn.IsProtectedView() == false && AddIn is IExcelAddIn;

					case "ribbon_fetchlettersbutton":
					case "ribbon_pdfuaclick":
						return AddIn is IWordAddIn ? ((IWordAddIn)AddIn).IsRibbonOperative() : false;

					case "ribbon_checkboxcontrol":
					case "ribbon_radiobuttoncontrol":
					case "ribbon_editboxcontrol":
					case "ribbon_signaturecontrol":
					case "ribbon_formfieldstoggle":
						return AddIn is IWordAddIn ? ((IWordAddIn)AddIn).IsRibbonOperative() : false;
					default:
						break;
				}
			}
			catch { } 
			return false;
		}

		/// <summary>
		/// Activates a built-in Office tab by its id.
		/// </summary>
		public void ActivateTab(string ID)
		{
			this.RibbonUI.ActivateTabMso(ID);
		}
		/// <summary>
		/// Tries the tab's qualified id in one namespace and, if that throws, retries with a second
		/// namespace. A failure in the retry propagates to the caller.
		/// </summary>
		public void ActivateTab()
		{
			bool HasErrors = false;
			try
			{
                 this.RibbonUI.ActivateTabQ("TabCIBPDFexpert", "http://schemas.microsoft.com/office/2009/supportability");
			}
			catch
			{
				HasErrors = true;
			}
			if (HasErrors)
			{
				this.RibbonUI.ActivateTabQ("TabCIBPDFexpert", "http://schemas.microsoft.com/office/2006/01/customui/settings");
			}
		}
		/// <summary>
		/// Unlike GetButtonEnabled, an unknown id throws ExceptionLog. Groups also follow
		/// ShowRibbon, so minimizing hides them while the restore button appears. In the PDF/UA,
		/// form-field and e-invoice cases, &amp;&amp; binds tighter than ?:, so both the setting
		/// and the host type must hold before ShowRibbon is consulted.
		/// </summary>
		public bool GetButtonVisibility(IRibbonControl Control)
		{
			switch (Control.Id.ToLower())
			{
				case "ribbon_customcustomersmenu":
					// The custom-customers menu appears only for e-invoice hosts with at least one
					// alias.
					return AddIn is IEInvoiceAddIn ? this.BrewerSettings.InvoiceAliases.Count > 0 : false;
				case "ribbon_quickgroup":
					return !AddIn.OnlyALVAVEXAddin();
				case "ribbon_restorebutton":
					return this.ShowRibbon == false;
				case "ribbon_sheetselectiongroup":
					return AddIn is IExcelAddIn ? this.ShowRibbon : false;
				case "ribbon_presentationgroup":
					return AddIn is IPowerPointAddIn ? this.ShowRibbon : false;
				case "ribbon_hybridpdfgroup":
					return this.BrewerSettings.ShowHybridPDF ? this.ShowRibbon : false;
				case "ribbon_backstagetab":
				case "ribbon_resetcustomizationsbutton":
					return this.BrewerSettings.ShowBackstage;
				case "ribbon_pdfuagroup":
					return this.BrewerSettings.ShowPDFUAGroup && AddIn is IWordAddIn ? this.ShowRibbon : false;
				case "ribbon_formfieldsgroup":
					return this.BrewerSettings.ShowFormFieldsGroup && AddIn is IWordAddIn ? this.ShowRibbon : false;
				case "ribbon_einvoicesgroup":
					return this.BrewerSettings.ShowEInvoiceGroup && AddIn is IEInvoiceAddIn ? this.ShowRibbon : false;
				case "ribbon_generaloptionsgroup":
					return this.BrewerSettings.ShowGeneralGroup ? this.ShowRibbon : false;
				case "ribbon_sharewithbellavexbutton":
					return this.BrewerSettings.ShowBackstage ? this.BrewerSettings.BellavexIntegration : false;
				case "ribbon_vellatixbutton":
					return this.BrewerSettings.FairbriefIntegration;
				case "ribbon_hybridpdfoptionsbuttonclick":
					return this.BrewerSettings.ShowHybridPDFOptions;
				default:
					break;
			}
			throw new ExceptionLog("Wrong Visibility Id: " + Control.Id);
		}

		/// <summary>
		/// Builds the dynamic menu XML from the alias list, escaping each id and name so characters
		/// such as &lt; or &amp; become entities. Every generated button calls OnEInvoiceAction.
		/// Non-e-invoice hosts get an empty string.
		/// </summary>
		public string GetCustomCustomers(IRibbonControl control)
		{
			if (AddIn is IEInvoiceAddIn)
			{
				string CustomUI = "<menu xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\">";
				foreach (EInvoiceAlias Alias in BrewerSettings.InvoiceAliases)
				{
					CustomUI += "<button id=\"" + SecurityElement.Escape(Alias.Id) + "\" label=\""  + SecurityElement.Escape(Alias.Name) + "\" onAction=\"OnEInvoiceAction\"/>";
				}
				CustomUI += "</menu>";

				return CustomUI;
			}
			return "";
		}

		/// <summary>
		/// Maps the control id to an icon name. When a dark theme is active and high contrast is
		/// off, it tries the "White" variant first and falls back to the plain name if that bitmap
		/// is missing. Unknown ids are logged and throw NotImplementedException.
		/// </summary>
		public Bitmap GetButtonImage(IRibbonControl Control)
		{
			string Name = null;

			switch (Control.Id.ToLower())
			{
				case "ribbon_einvoicesgroup":
				case "ribbon_einvoicestoggle":
					Name = "EInvoicesOptionsMenu";
					break;

				case "ribbon_reloadaddressesbutton":
				case "ribbon_vellatixbutton":
					Name = "Reload";
					break;

				case "ribbon_resetcustomizationsbutton":
				case "ribbon_sharewithbellavexbutton":
				case "ribbon_sharewithbellavexbuttonclick":
					Name = "Bellavex";
					break;

				case "ribbon_pdfuatoggle":
				case "ribbon_pdfuamenu":
					Name = "MenuPDFUA";
					break;

				case "ribbon_pdfuacombobox":
				case "ribbon_pdfuamenuclick":
				case "ribbon_pdfuaclick":
				case "ribbon_pdfuaoptions":
					Name = "CheckBox_PDFUA";
					break;

				case "ribbon_createpdf":
					Name = "MenuCreatePDF";
					break;

				case "ribbon_formfieldstoggle":
				case "ribbon_formfieldsgroup":
					Name = "FormFieldsOptionsMenu";
					break;

				case "ribbon_cloudmenu":
				case "ribbon_cloudbuttonclick":
					Name = "MenuCloud";
					break;

				case "ribbon_generaloptionsbutton":
				case "ribbon_generaloptionsgroup":
					Name = "GeneralOptionsMenu";
					break;

				case "ribbon_hybridpdfbuttonclick":
				case "ribbon_hybridpdftoggle":
				case "ribbon_hybridpdfmenu":
				case "ribbon_hybridpdfbutton":
					Name = "MenuHybridPDF";
					break;

				case "ribbon_sheetselectiongroup":
				case "ribbon_sheetselectionbutton":
					Name = "MenuSheetSelection";
					break;

				case "ribbon_selecttabmenu":
					Name = "MenuEInvoice";
					break;

				case "ribbon_vieweinvoicebutton":
					Name = "ViewEInvoice";
					break;

				case "ribbon_showinspectortoggle":
					Name = "MenuObjectInspector";
					break;

				case "ribbon_adjusttosheetlayoutbuttonclick":
					Name = "MenuAdjustToSheetLayout";
					break;

				case "ribbon_detectformulasbuttonclick":
					Name = "MenuDetectFormulas";
					break;

				case "ribbon_detectcommentsbuttonclick":
					Name = "MenuDetectComments";
					break;

				case "ribbon_addwatermarkbutton":
					Name = "MenuAddWatermark";
					break;

				case "ribbon_addwatermarkbuttonclick":
					Name = "MenuWatermark";
					break;

				case "ribbon_addexportareabuttonclick":
					Name = "MenuAddExportArea";
					break;

				case "ribbon_clearexportareabuttonclick":
					Name = "MenuClearExportArea";
					break;

				case "ribbon_showexportareabuttonclick":
					Name = "MenuShowExportArea";
					break;

				case "ribbon_quickgroup":
					Name = "QuickGroup";
					break;

				case "ribbon_infobutton":
					Name = "Manual";
					break;

				case "ribbon_accessibleexportlabelbuttonclick":
					Name = "MenuAccessibleExportLabel";
					break;

				case "ribbon_presentationmodecheckbox":
					Name = PresentationModeChecked ? "MenuPresentationModeStart" : "MenuPresentationMode";
					break;

				// Radio-style icon that shows checked only for the entry matching the stored Excel
				// sheet selection.
				case "ribbon_selectcurrentsheetbutton":
				case "ribbon_selectcurrentsheetclick":
					Name = (AddIn as IExcelAddIn).GetSelectedSheetBookMenu() == SheetBookMenu.CurrentSheet ? "MenuRadioButtonChecked" : "MenuRadioButton";
					break;

				case "ribbon_selectmultiplesheetsbutton":
					Name = (AddIn as IExcelAddIn).GetSelectedSheetBookMenu() == SheetBookMenu.SelectedSheets ? "MenuRadioButtonChecked" : "MenuRadioButton";
					break;

				case "ribbon_selectexportareabutton":
					Name = (AddIn as IExcelAddIn).GetSelectedSheetBookMenu() == SheetBookMenu.SelectedExportArea ? "MenuRadioButtonChecked" : "MenuRadioButton";
					break;

				case "ribbon_fetchlettersbutton":
					Name = "Fetch";
					break;

				default:
					QuickLogger.LogError("Control.id not found for icons: " + Control.Id);
					throw new NotImplementedException("Control.id not found for icons: " + Control.Id);
			}

			Bitmap Image = null;

			if (ThemeUtils.IsDarkThemeActive(ThisAddinUtils.AppVersion) && !System.Windows.SystemParameters.HighContrast)
			{
				Image = ResourceManager.GetBitmap(Name + "White");
			}

			if (Image == null)
			{
				Image = ResourceManager.GetBitmap(Name);
			}
			return Image;
		}

		/// <summary>
		/// Looks up localized text by control id. An unknown id, or any exception, yields the
		/// literal "Label not found".
		/// </summary>
		public string GetButtonLabel(IRibbonControl Control)
		{
			try
			{
				switch (Control.Id.ToLower())
				{
					case "ribbon_pdfuaversiondivider":
						return ResourceManager.GetString("PdfUaVersionsMenuLabel");

					case "ribbon_createpdfdivider":
						return ResourceManager.GetString("CreatePDFSubmenusLabel");

					case "ribbon_exportareadivider":
						return ResourceManager.GetString("ExportAreaLabel");

					case "ribbon_backstagetab":
						return ResourceManager.GetString("BackstageTabLabel");

					case "ribbon_reloadaddressesbutton":
						return ResourceManager.GetString("ReloadAddressesLabel");

					case "ribbon_sheetselectiongroup":
						return ResourceManager.GetString("SheetSelectionLabel");

					case "ribbon_presentationgroup":
						return ResourceManager.GetString("PresentationGroupLabel");

					case "ribbon_formfieldsgroup":
						return ResourceManager.GetString("FormFieldsOptionsLabel");

					case "ribbon_generaloptionsgroup":
						return ResourceManager.GetString("GeneralOptionsLabel");

					case "ribbon_pdfuatoggle":
					case "ribbon_pdfuamenu":
						return ResourceManager.GetString("PDFUALabel");

					case "ribbon_pdfuacombobox":
					case "ribbon_pdfuamenuclick":
						return ResourceManager.GetString("PDFUAClickLabel");

					// In hybrid edit mode the create button is labelled as an update.
					case "ribbon_createpdf":
						return ResourceManager.GetString(IsHybridEdit ? "PDFUpdateLabel" : "CreatePDFLabel");

					case "ribbon_formfieldstoggle":
						return ResourceManager.GetString("FormFieldsLabel");

					case "ribbon_cloudmenu":
						return ResourceManager.GetString("CloudMenuLabel");

					case "ribbon_generaloptionsbutton":
						return ResourceManager.GetString("GeneralOptionsButtonLabel");

					case "ribbon_hybridpdfbuttonclick":
					case "ribbon_hybridpdftoggle":
					case "ribbon_hybridpdfbutton":
						return ResourceManager.GetString("HybridPDFLabel");

					case "ribbon_signaturecontrol":
						return ResourceManager.GetString("SignatureControlLabel");

					case "ribbon_radiobuttoncontrol":
						return ResourceManager.GetString("RadioButtonControlLabel");

					case "ribbon_editboxcontrol":
						return ResourceManager.GetString("EditBoxControlLabel");

					case "ribbon_checkboxcontrol":
						return ResourceManager.GetString("CheckBoxControlLabel");

					case "ribbon_cloudbuttonclick":
						return ResourceManager.GetString("ExportCloudLabel");

					case "ribbon_hybridpdfmenu":
						return ResourceManager.GetString("HybridPDFMenuLabel");

					case "ribbon_vieweinvoicebutton":
						return ResourceManager.GetString("ViewEInvoiceLabel");

					case "ribbon_einvoicestoggle":
						return ResourceManager.GetString("EInvoicesLabel");

					case "ribbon_einvoicesgroup":
						return ResourceManager.GetString("EInvoicesOptionsLabel");

					case "ribbon_showinspectortoggle":
						return ResourceManager.GetString("ObjectInspectorLabel");

					case "ribbon_presentationmodecheckbox":
						return ResourceManager.GetString("PresentationModeLabel");

					// Outside protected view, shows the description of the current e-invoice
					// format. Otherwise, or if that lookup throws, the generic select-type label
					// is used.
					case "ribbon_selecttabmenu":
						try
						{
							if(AddIn.IsProtectedView() == false)
							{
								IEInvoiceAddIn InvoiceAddIn = AddIn as IEInvoiceAddIn;
								if(InvoiceAddIn != null)
								{
									return InvoiceAddIn.GetCurrentEInvoiceFormat().GetDescription();
								}
							}
						}
						catch
						{
							// Do nothing
						}
						return ResourceManager.GetString("SelectInvoiceTypeLabel");

					case "ribbon_customcustomersmenu":
						return ResourceManager.GetString("CustomCustomersLabel");

					case "ribbon_addwatermarkbutton":
					case "ribbon_addwatermarkbuttonclick":
						return ResourceManager.GetString("AddWatermarkLabel");

					case "ribbon_addexportareabuttonclick":
						return ResourceManager.GetString("AddExportAreaLabel");

					case "ribbon_clearexportareabuttonclick":
						return ResourceManager.GetString("ClearExportAreaLabel");

					case "ribbon_showexportareabuttonclick":
						return ResourceManager.GetString("ShowExportAreaLabel");

					case "ribbon_resetcustomizationsbutton":
						return ResourceManager.GetString("RibbonResetCustomizationsLabel");

					case "ribbon_presentationmodeoption":
						return ResourceManager.GetString("PresentationModeOptionLabel");

					case "ribbon_sheetselectionbutton":
						return ResourceManager.GetString("SheetSelectionButtonLabel");

					case "ribbon_selectcurrentsheetclick":
						return ResourceManager.GetString("CreatePDFCurrentSheetLabel");

					case "ribbon_selectcurrentsheetbutton":
						return ResourceManager.GetString("CreatePDFActiveSheetLabel");

					case "ribbon_selectmultiplesheetsbutton":
						return ResourceManager.GetString("CreatePDFSelectedSheetsLabel");

					case "ribbon_selectexportareabutton":
						return ResourceManager.GetString("CreatePDFExportAreaLabel");

					case "ribbon_adjusttosheetlayoutbuttonclick":
						return ResourceManager.GetString("AdjustToSheetLayoutLabel");

					case "ribbon_detectformulasbuttonclick":
						return ResourceManager.GetString("DetectFormulasLabel");

					case "ribbon_detectcommentsbuttonclick":
						return ResourceManager.GetString("DetectCommentsLabel");

					case "ribbon_quickgroup":
						return ResourceManager.GetString("QuickGroupLabel");

					case "ribbon_infobutton":
						return ResourceManager.GetString("StandardInfoLabel");

					case "ribbon_sharewithbellavexbutton":
						return ResourceManager.GetString("ShareWithBellavexLabel");

					case "ribbon_embedvideoscheckbox":
						return ResourceManager.GetString("EmbedVideosLabel");

					case "ribbon_accessibleexportlabelbuttonclick":
						return ResourceManager.GetString("AccessibleExportLabelLabel");

					// The resource is a format string whose placeholder receives "2.0" or "1.0",
					// based on the stored version.
					case "ribbon_pdfuaclick":
						return string.Format(ResourceManager.GetString("PDFUAClickLabel"), BrewerSettings.PdfUaVersion == 2 ? "2.0" : "1.0");

					case "ribbon_fetchlettersbutton":
						return ResourceManager.GetString("FetchLettersLabel");

					case "ribbon_sharewithbellavexbuttonclick":
						return ResourceManager.GetString("ShareWithBellavexClickLabel");

					case "ribbon_pdfuagroup":
						return ResourceManager.GetString("PDFUAOptionsLabel");

					case "ribbon_hybridpdfgroup":
						return ResourceManager.GetString("HybridPDFGroupLabel");
					default:
						break;
				}
			}
			catch
			{
				// Do nothing
			}
			return "Label not found";
		}

		/// <summary>
		/// Only two ids have helper text; any other id throws ExceptionLog.
		/// </summary>
		public string GetHelperText(IRibbonControl Control)
		{
			switch (Control.Id.ToLower())
			{
				case "ribbon_presentationmodeoption":
					return ResourceManager.GetString("PresentationModeOptionTip");

				case "ribbon_embedvideoscheckbox":
					return ResourceManager.GetString("EmbedVideosTip");
				default:
					break;
			}
			throw new ExceptionLog("Wrong helper text Id: " + Control.Id);
		}

		/// <summary>
		/// Unknown ids throw ExceptionLog. The presentation-mode tip changes with
		/// PresentationModeChecked.
		/// </summary>
		public string GetButtonLabelTip(IRibbonControl Control)
		{
			switch (Control.Id.ToLower())
			{
				case "ribbon_hybridpdfoptionsbutton":
				case "ribbon_hybridpdfoptionsmenu":
				case "ribbon_hybridpdfoptionsbuttonclick":
					return ResourceManager.GetString("HybridPDFOptionsTip");

				case "ribbon_pdfuatoggle":
				case "ribbon_pdfuacombobox":
					return ResourceManager.GetString("PDFUATip");

				case "ribbon_createpdf":
					return ResourceManager.GetString("CreatePDFTip");

				case "ribbon_formfieldstoggle":
					return ResourceManager.GetString("FormFieldsTip");

				case "ribbon_cloudmenu":
					return ResourceManager.GetString("CloudMenuTip");

				case "ribbon_generaloptionsbutton":
					return ResourceManager.GetString("GeneralOptionsTip");

				case "ribbon_hybridpdfbuttonclick":
					return ResourceManager.GetString("HybridPDFTip");

				case "ribbon_hybridpdftoggle":
					return ResourceManager.GetString("HybridPDFLockTip");

				case "ribbon_signaturecontrol":
					return ResourceManager.GetString("SignatureControlTip");

				case "ribbon_radiobuttoncontrol":
					return ResourceManager.GetString("RadioButtonControlTip");

				case "ribbon_editboxcontrol":
					return ResourceManager.GetString("EditBoxControlTip");

				case "ribbon_checkboxcontrol":
					return ResourceManager.GetString("CheckBoxControlTip");

				case "ribbon_cloudbuttonclick":
					return ResourceManager.GetString("ExportCloudTip");

				case "ribbon_showinspectortoggle":
					return ResourceManager.GetString("ObjectInspectorTip");

				case "ribbon_presentationmodecheckbox":
					if (PresentationModeChecked == false)
					{
						return ResourceManager.GetString("PresentationModeTip");
					}
					return ResourceManager.GetString("PresentationModeRunTip");

				case "ribbon_addwatermarkbutton":
					return ResourceManager.GetString("AddWatermarkTip");

				case "ribbon_adjusttosheetlayoutbuttonclick":
					return ResourceManager.GetString("AdjustToSheetLayoutTip");

				case "ribbon_detectformulasbuttonclick":
					return ResourceManager.GetString("DetectFormulasTip");

				case "ribbon_detectcommentsbuttonclick":
					return ResourceManager.GetString("DetectCommentsTip");

				case "ribbon_quickgroup":
					return ResourceManager.GetString("QuickGroupLabel");

				case "ribbon_infobutton":
					return ResourceManager.GetString("StandardInfoLabel");

				case "ribbon_pdfuaclick":
					return ResourceManager.GetString("PDFUAClickTip");

				case "ribbon_fetchlettersbutton":
					return ResourceManager.GetString("FetchLettersTip");

				case "ribbon_hybridpdfbutton":
					return ResourceManager.GetString("HybridPDFButtonTip");

				default:
					break;
			}
			throw new ExceptionLog("Wrong label tip Id: " + Control.Id);
		}

		/// <summary>
		/// The panel is toggled by the PDF/UA add-in. GetShowObjectInspector then reads its actual
		/// state back instead of relying on Pressed.
		/// </summary>
		public void OnShowInspectorClick(IRibbonControl Control, bool Pressed)
		{
			IUAAddIn UAAddIn = AddIn as IUAAddIn;
			if (UAAddIn != null)
			{
				UAAddIn.ObjectInspectorClick();
			}
		}

		public void OnUAHelpClick(IRibbonControl Control)
		{
			IUAAddIn UAAddIn = AddIn as IUAAddIn;
			if (UAAddIn != null)
			{
				UAAddIn.HelpClick();
			}
		}

		/// <summary>
		/// Backed directly by BrewerSettings.TogglePDFUA, which OnPdfUaVersionAction also sets to
		/// true.
		/// </summary>
		public bool PDFUAGetPressed(IRibbonControl Control)
		{
			return this.BrewerSettings.TogglePDFUA;
		}
		public void PDFUAPress(IRibbonControl Control, bool Pressed)
		{
			this.BrewerSettings.TogglePDFUA = Pressed;
		}
		public bool GetShowObjectInspector(IRibbonControl Control)
		{
			IUAAddIn UAAddIn = AddIn as IUAAddIn;
			return UAAddIn != null ? UAAddIn.IsObjectInspectorPanelActive() : false;
		}

		/// <summary>
		/// For PDF/UA hosts, the button also shows pressed while the wizard panel is open.
		/// </summary>
		public bool CreatePDFGetPressed(IRibbonControl Control)
		{
			IUAAddIn UAAddIn = AddIn as IUAAddIn;
			if (UAAddIn != null)
			{
				return CreatePDFChecked || UAAddIn.IsWizardPanelActive();
			}
			return CreatePDFChecked;
		}

		/// <summary>
		/// Null-checked so callbacks that run before RibbonLoad do nothing instead of throwing.
		/// </summary>
		public void InvalidateControl(string ControlId)
		{
			if (this.RibbonUI != null)
			{
				this.RibbonUI.InvalidateControl(ControlId);
			}
		}

		public void InvalidateAll()
		{
			if (this.RibbonUI != null)
			{
				this.RibbonUI.Invalidate();
			}
		}

		/// <summary>
		/// Loads the base ribbon XML, sets the create group's label and visibility, merges in the
		/// Word XML for Word hosts and applies the tab name from settings. Any exception returns an
		/// empty string. That includes the missing-converter case: RibbonFile is blank,
		/// GetResourceText returns null, and reading its Length throws.
		/// </summary>
		public string GetCustomUI(string ribbonID)
		{
			try
			{
				QuickLogger.LogInfo("ribbonID = " + RibbonFile);
				string ribbonXMLText = GetResourceText(RibbonFile);
				// Logs only the first 16 characters, or fewer when the text is shorter.
				QuickLogger.LogInfo("ribbonXMLText.Substring = " + ribbonXMLText.Substring(0, Math.Min(ribbonXMLText.Length, 16)) + "...");
				XDocument ribbonXML = XDocument.Parse(ribbonXMLText);

				FixContentGroupCreation(ribbonXML, ResourceManager.GetString("ExportPDFLabel"), ShowRibbon);

				if (AddIn is IWordAddIn)
				{
					string ribbonText = GetResourceText(RibbonWordFile);
					QuickLogger.LogInfo("ribbonText.Substring = " + ribbonText.Substring(0, Math.Min(ribbonText.Length, 16)) + "...");
					XDocument ribbonXMLWord = XDocument.Parse(ribbonText);

					ribbonXML.Merge(ribbonXMLWord);
				}

				RibbonUtils.RenameALVAVEXTab(ribbonXML, BrewerSettings.TabName);

				return ribbonXML.ToString();
			}
			catch (System.Exception ex)
			{
				QuickLogger.LogError("Catch the exception: " + ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Adds label and visible attributes to each group with id GroupCreatePDF in the root's
		/// namespace, writing the bool as "true" or "false". The group must not already carry these
		/// attributes, because adding a duplicate attribute throws.
		/// </summary>
		public static void FixContentGroupCreation(XDocument Xml, string Label, bool Visible)
		{
			XNamespace Namespace = Xml.Root.Name.Namespace;
			foreach (XElement Group in Xml.Descendants(Namespace + "group"))
			{
				if (Group.Attribute("id") != null && Group.Attribute("id").Value == "GroupCreatePDF")
				{
					Group.Add(new XAttribute("label", Label));
					Group.Add(new XAttribute("visible", Visible));
				}
			}
		}

		/// <summary>
		/// Matches manifest resource names case-insensitively and reads the first match to the end.
		/// Returns null when no name matches.
		/// </summary>
		private static string GetResourceText(string resourceName)
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			string[] resourceNames = asm.GetManifestResourceNames();
			for (int i = 0; i < resourceNames.Length; ++i)
			{
				if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
				{
					using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
					{
						if (resourceReader != null)
						{
							return resourceReader.ReadToEnd();
						}
					}
				}
			}
			return null;
		}

		public void OnBackStageHide(object Obj)
		{
			BackStageOnView = false;
		}

		public void OnBackStageShow(object Obj)
		{
			BackStageOnView = true;
		}

		#region IRibbonExtensibility Members

		/// <summary>
		/// Stores the handle that all invalidation goes through. Until this runs, the null-checked
		/// helpers do nothing.
		/// </summary>
		public void RibbonLoad(IRibbonUI RibbonUI)
		{
			this.RibbonUI = RibbonUI;
		}
		#endregion
	}
}
