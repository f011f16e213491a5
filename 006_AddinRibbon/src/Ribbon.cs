/*
 * Acts as the COM callback object for an Office custom ribbon and backstage. Office gets the
 * markup from GetCustomUI, hands over the IRibbonUI in RibbonLoad, and then calls the
 * get-callbacks for labels, images, tips, visibility, enabled and pressed states, each keyed by
 * control id. Click and checkbox callbacks either write toggles into the shared settings object or
 * local fields, dispatch to whichever optional host interfaces the add-in object implements, or
 * start the external converter process. Export goes through CreatePDFPress, which builds modifier
 * flags and then saves, starts a wizard, or passes everything to LaunchExport and InvoiceExporter.
 * After each state change the affected controls are invalidated so Office re-queries the
 * get-callbacks, and nothing is refreshed before RibbonLoad has stored the ribbon.
 */
using AddinRibbon.BrewerSettings;
using AddinRibbon.Dialogs;
using AddinRibbon.EInvoice;
using AddinRibbon.Interfaces;
using AddinRibbon.Native;
using AddinRibbon.Saving;
using AddinRibbon.Utils;
using AddinRibbon.WPF;
using App.Strings;
using Alvavex.Wrappers.BrewerApi;
using Microsoft.Office.Core;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Interop;
using System.Xml.Linq;

namespace AddinRibbon
{
    /// <summary>
    /// Exposed to COM because Office resolves ribbon callbacks by name on this object through
    /// IRibbonExtensibility. Any public method whose name and signature match a callback in the
    /// loaded markup can be invoked by the host, so renaming one silently breaks its binding to the
    /// XML.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Ribbon : IRibbonExtensibility
    {
        /// <summary>
        /// Assigned only in RibbonLoad and null until Office has loaded the markup.
        /// InvalidateControl and InvalidateAll check for null, but several handlers call it
        /// directly and rely on the ribbon already being loaded.
        /// </summary>
        private IRibbonUI ribbonUi;
        /// <summary>
        /// Re-entrancy guard for CreatePDFPress. While an export runs, CreatePDFGetPressed also
        /// reports it as the pressed state of the create button.
        /// </summary>
        private bool isCreatingPdf;
        /// <summary>
        /// Shared settings object taken from the add-in. The toggles are written straight into it,
        /// read back by the GetPressed callbacks, and saved through SaveCachedSettings.
        /// </summary>
        private SettingsReader settings;
        /// <summary>
        /// Mirrors the presentation-mode checkbox. It selects the image and tip returned for one
        /// control and is passed to the export as open mode.
        /// </summary>
        private bool presentationMode;
        /// <summary>
        /// Latched when toggling the e-invoice pane throws InvalidOperationException. While it is
        /// set, GetEInvoicePress reports unpressed without asking the host, and the next successful
        /// toggle clears it.
        /// </summary>
        private bool eInvoicePaneUnavailable;
        /// <summary>
        /// Held only in this instance, unlike most toggles, and passed to the export as the
        /// rich-media option.
        /// </summary>
        private bool embedVideos;
        private IAlvavexPdfBrewerAddIn addIn;
        /// <summary>
        /// Name of the custom invoice alias chosen last, starting from the stored setting. When it
        /// is null or whitespace, the built-in format mapping decides the menu checkmarks in
        /// GetEInvoiceImage.
        /// </summary>
        private string selectedInvoice;
        private bool backStageOnView;
        /// <summary>
        /// Created by SetLanguage for the chosen culture and never assigned when the constructor
        /// returns early.
        /// </summary>
        private CustomResourceManager resourceManager;
        /// <summary>
        /// Tracks whether the backstage view is open and is changed only by OnBackStageShow and
        /// OnBackStageHide.
        /// </summary>
        public bool BackStageOnView
        {
            get { return backStageOnView; }
            private set { backStageOnView = value; }
        }
        [DllImport("user32.dll")]
        public static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);
        /// <summary>
        /// Manifest resource name of the main ribbon markup read by GetCustomUI, formed by
        /// prefixing the assembly name. The constructor may overwrite it, which a readonly field
        /// permits inside a constructor.
        /// </summary>
        private readonly string backstageResourceName = Assembly.GetExecutingAssembly().GetName().Name + StringTable.GetString518();
        /// <summary>
        /// Manifest resource name of the extra markup that GetCustomUI merges in for Word hosts
        /// only.
        /// </summary>
        private readonly string wordMenuResourceName = Assembly.GetExecutingAssembly().GetName().Name + StringTable.GetString519();
        /// <summary>
        /// True shows the full groups. OnMnimizeRestoreClick changes it, GetButtonVisibility reads
        /// it on every query, and GetCustomUI passes it to FixContentGroupCreation.
        /// </summary>
        private bool controlsMaximized = true;
        /// <summary>
        /// Copies the add-in, its settings and the stored alias selection before anything else, so
        /// these three are set even on the early return. When the converter executable is missing,
        /// the backstage resource name is replaced, an error is logged, and culture, resource
        /// manager and watchers are never set up. Otherwise the thread culture and ResourceManager
        /// follow the given culture, and theme and scale-factor watchers are registered so the
        /// ribbon is re-queried when either one changes.
        /// </summary>
        public Ribbon(System.Globalization.CultureInfo Culture, IAlvavexPdfBrewerAddIn AddIn)
        {
            addIn = AddIn;
            settings = AddIn.BrewerSettings;
            selectedInvoice = settings.SelectedInvoice;
            if (!File.Exists(RibbonUtils.BrewerConverterExe))
            {
                backstageResourceName = StringTable.Text1();
                QuickLogger.LogError(StringTable.GetString520());
                return;
            }
            QuickLogger.LogInfo(StringTable.GetString521() + Culture.TwoLetterISOLanguageName + StringTable.GetString522());
            SetLanguage(Culture);
            QuickLogger.LogInfo(StringTable.GetString523());
            ThemeUtils.WatchThemeChanges(OnThemeChanged);
            MakeTextBigger.WatchScaleFactor(OnScaleFactorChanged);
        }

        /// <summary>
        /// Treats the document as coming from a hybrid source when the directory of the name
        /// returned by the add-in ends with a fixed suffix. Any exception from the lookup or the
        /// path parsing gives false. CreatePDFPress uses the result to save instead of export, and
        /// GetButtonLabel uses it to pick the create button's text.
        /// </summary>
        private bool IsOpenedFromHybridSource()
        {
            try
            {
                return Path.GetDirectoryName(addIn.GetName(StringTable.Text1())).EndsWith(StringTable.GetString524());
            }
            catch
            {
            }
            return false;
        }

        public CustomResourceManager ResourceManager
        {
            get { return resourceManager; }
            private set { resourceManager = value; }
        }
        /// <summary>
        /// Applies the culture to both formatting and UI lookups of the calling thread. It then
        /// builds the resource manager bound to that culture, through which every label, tip and
        /// image lookup in this class passes.
        /// </summary>
        private void SetLanguage(System.Globalization.CultureInfo culture)
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            ResourceManager = new CustomResourceManager(Assembly.GetExecutingAssembly(), culture);
        }
        /// <summary>
        /// Asks Office to re-query the callbacks of one fixed control only.
        /// </summary>
        public void InvalidateVellatixButton()
        {
            ribbonUi.InvalidateControl(StringTable.GetString525());
        }
        public void InvalidateEInvoiceCreationButton()
        {
            ribbonUi.InvalidateControl(StringTable.GetString526());
        }
        /// <summary>
        /// Callback for a repurposed built-in command. It refreshes the same control as the
        /// single-control invalidation above and sets Cancel to false so the built-in action still
        /// runs afterwards.
        /// </summary>
        public void HookMailingButton(IRibbonControl Control, ref bool Cancel)
        {
            ribbonUi.InvalidateControl(StringTable.GetString525());
            Cancel = false;
        }
        /// <summary>
        /// The restore and minimize controls share this handler, and the id decides the new state;
        /// an id matching neither leaves the state unchanged. The whole ribbon is invalidated
        /// because the visibility of many groups depends on controlsMaximized.
        /// </summary>
        public void OnMnimizeRestoreClick(IRibbonControl Control)
        {
            string id = Control.Id;
            if (id == StringTable.GetString527())
            {
                controlsMaximized = false;
            }
            else if (id == StringTable.GetString528())
            {
                controlsMaximized = true;
            }
            InvalidateAll();
        }
        /// <summary>
        /// Has the add-in write the document's hybrid source into a fresh temp folder, then starts
        /// the converter executable with the host window handle and that source in a formatted
        /// argument string. The temp folder is not removed here.
        /// </summary>
        public void OnShareWithBellavexClick(IRibbonControl Control)
        {
            string source = addIn.GetHybridSource(GetAddinTempFolder());
            Process.Start(RibbonUtils.BrewerConverterExe, string.Format(StringTable.GetString529(), addIn.GetHwnd(), source));
        }
        /// <summary>
        /// Button form of the create callback. It forwards as if the toggle were pressed, and
        /// CreatePDFPress never reads the Pressed value.
        /// </summary>
        public void CreatePDFAction(IRibbonControl Control)
        {
            CreatePDFPress(Control, true);
        }

        /// <summary>
        /// Runs one export request at a time. The guard is set and the control invalidated so it
        /// shows pressed, and the finally block clears the guard and refreshes again even after an
        /// early return or an exception. A second click during a run returns immediately.
        /// </summary>
        public void CreatePDFPress(IRibbonControl Control, bool Pressed)
        {
            if (this.isCreatingPdf)
            {
                return;
            }
            this.isCreatingPdf = true;
            InvalidateControl(Control.Id);
            try
            {
                // Each optional mode is added only when its setting is on and, for every mode
                // except hybrid, the add-in implements the matching interface. Example:
                // TogglePDFUA and ToggleFormFields on, with a host that is IUAAddIn but not
                // IFormFieldsHandler, gives PDFUA alone.
                Modifier modifier = Modifier.None;
                if (settings.ToggleHybridPDF)
                {
                    modifier |= Modifier.HybridPDF;
                }
                if (settings.TogglePDFUA && this.addIn is IUAAddIn)
                {
                    modifier |= Modifier.PDFUA;
                }
                if (settings.ToggleFormFields && this.addIn is IFormFieldsHandler)
                {
                    modifier |= Modifier.FormFields;
                }
                if (settings.ToggleEInvoice && this.addIn is IEInvoiceAddIn)
                {
                    modifier |= Modifier.EInvoice;
                }
                // Order matters. A document from a hybrid source is only saved, and nothing else
                // runs. When hybrid is set but the document is not from a hybrid source, the
                // PDF/UA check is still reached, so hybrid plus PDFUA goes to the wizard with both
                // flags instead of to LaunchExport.
                if (modifier.HasFlag(Modifier.HybridPDF) && this.IsOpenedFromHybridSource())
                {
                    this.addIn.SaveDocument();
                    return;
                }

                else if (modifier.HasFlag(Modifier.PDFUA))
                {
                    if (this.addIn is IUAAddIn uaaddIn)
                    {
                        uaaddIn.WizardInvoke(modifier, this.settings);
                        return;
                    }
                }
                // Only requests that did not take the save or wizard path reach this call. The
                // lower-cased control id becomes the first key of the form options.
                this.LaunchExport(modifier, Control.Id.ToLower());
            }
            finally
            {
                this.isCreatingPdf = false;
                this.InvalidateControl(Control.Id);
            }
        }

        /// <summary>
        /// Collects host state and the modifier into an ExportOptions and hands it to
        /// InvoiceExporter.RunExport. For non-sheet-book hosts the three form flags stay false and
        /// the list stays empty. Any exception is logged and swallowed, so the caller's finally
        /// block still runs normally.
        /// </summary>
        private void LaunchExport(Modifier modifier, string label)
        {
            try
            {
                bool flag = false;
                bool flag2 = false;
                bool flag3 = false;
                bool flag4 = false;
                var list = new List<Tuple<string, bool>>();
                // For sheet-book hosts, the SheetBookMenu returned by A() decides multi-input
                // mode: any value other than CurrentSheet or SelectedExportArea sets flag4. The
                // tuple list and the three booleans come from the same host.
                if (this.addIn is a.ISheetBookAddIn sheetBookAddIn)
                {
                    SheetBookMenu sheetBookMenu = sheetBookAddIn.A();
                    flag4 = (sheetBookMenu != SheetBookMenu.CurrentSheet && sheetBookMenu != SheetBookMenu.SelectedExportArea);
                    list = sheetBookAddIn.A(sheetBookMenu);
                    flag = sheetBookAddIn.d();
                    flag2 = sheetBookAddIn.E();
                    flag3 = sheetBookAddIn.e();
                }
                ExportOptions options = new ExportOptions();
                options.SetModifiers(modifier);
                options.SetResources((System.Resources.ResourceManager)this.ResourceManager);
                options.SetBrewerAddIn(this.addIn);
                options.SetWindowHandle(new IntPtr(this.addIn.GetHwnd()));
                options.SetIsInteractive(this.addIn.IsMaximized());
                options.SetHasRichMedia(this.embedVideos);
                options.SetUsesOpenMode(this.presentationMode);
                options.SetSourceName(this.settings.PaymentTypeCode.ToString());
                options.SetCopyCount(this.settings.PdfUaVersion);
                // Input files are used only for a multi-part menu choice with more than one entry.
                // Example: WholeWorkbook with three tuples sets the flag, while WholeWorkbook with
                // one tuple exports as a single input and the list is never attached.
                options.SetHasInputFile(flag4 && list.Count > 1);
                // Each switch is stored as 1 or 0. The label key is always 1 and marks which
                // control started the export.
                JSONObject formOptions = new JSONObject();
                formOptions.Add(label, 1);
                formOptions.Add(StringTable.GetString530(), flag ? 1 : 0);
                formOptions.Add(StringTable.GetString531(), flag2 ? 1 : 0);
                formOptions.Add(StringTable.GetString532(), flag3 ? 1 : 0);
                formOptions.Add(StringTable.GetString533(), modifier.HasFlag(Modifier.EInvoice) ? 1 : 0);
                options.SetFormOptions(formOptions);
                if (options.GetHasInputFile())
                {
                    options.SetInputFiles(list);
                }
                InvoiceExporter.RunExport(options);
            }
            catch (Exception ex)
            {
                QuickLogger.LogError(string.Format(StringTable.GetString534(), ex));
            }
        }

        /// <summary>
        /// Each call creates and returns a new directory named by a fresh GUID under two fixed
        /// subfolders of the user's temp path, so two calls never share a folder.
        /// Directory.CreateDirectory also creates any missing parent levels.
        /// </summary>
        public static string GetAddinTempFolder()
        {
            string text = Path.Combine(Path.GetTempPath(), StringTable.GetString535(), StringTable.GetString536(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(text);
            return text;
        }

        /// <summary>
        /// Starts the converter with a settings argument and appends the window handle when the
        /// host is not maximized. If the start fails, one retry runs with a different fixed
        /// argument, and a failure of that retry is only logged.
        /// </summary>
        public void OnSettingsButtonClick(IRibbonControl Control)
        {
            try
            {
                string text = StringTable.GetString537();
                if (!addIn.IsMaximized())
                {
                    text += string.Format(StringTable.GetString538(), addIn.GetHwnd());
                }
                Process.Start(RibbonUtils.BrewerConverterExe, text);
            }
            catch
            {
                try
                {
                    Process.Start(RibbonUtils.BrewerConverterExe, StringTable.GetString539());
                }
                catch (System.Exception ex5)
                {
                    QuickLogger.LogError(string.Format(StringTable.GetString540(), ex5));
                }
            }
        }
        /// <summary>
        /// Maps the control id to a SheetBookMenu for sheet-book hosts, and any unmatched id falls
        /// back to CurrentSheet instead of failing. The full invalidate lets GetButtonImage
        /// re-evaluate the images that compare against the current menu value.
        /// </summary>
        public void OnSheetBookMenuClick(IRibbonControl Control)
        {
            if (this.addIn is a.ISheetBookAddIn sheetBookAddIn)
            {
                string id = Control.Id;
                if (id == StringTable.GetString541())
                {
                    sheetBookAddIn.a(SheetBookMenu.CurrentSheet);
                }
                else if (id == StringTable.GetString542())
                {
                    sheetBookAddIn.a(SheetBookMenu.WholeWorkbook);
                }
                else if (id == StringTable.GetString543())
                {
                    sheetBookAddIn.a(SheetBookMenu.SelectedSheets);
                }
                else if (id == StringTable.GetString544())
                {
                    sheetBookAddIn.a(SheetBookMenu.SelectedExportArea);
                }
                else
                {
                    sheetBookAddIn.a(SheetBookMenu.CurrentSheet);
                }
                InvalidateAll();
            }
        }
        /// <summary>
        /// Adds one form-field kind per control id when the host supports form fields. Unknown ids,
        /// and hosts without form-field support, do nothing.
        /// </summary>
        public void OnAddFormClick(IRibbonControl Control)
        {
            if (this.addIn is IFormFieldsHandler formFieldsHandler)
            {
                string id = Control.Id;
                if (id == StringTable.GetString545())
                {
                    formFieldsHandler.AddFormField(FormField.CheckBox);
                }
                else if (id == StringTable.GetString546())
                {
                    formFieldsHandler.AddFormField(FormField.RadioButton);
                }
                else if (id == StringTable.GetString547())
                {
                    formFieldsHandler.AddFormField(FormField.EditBox);
                }
                else if (id == StringTable.GetString548())
                {
                    formFieldsHandler.AddFormField(FormField.Signature);
                }
            }
        }
        /// <summary>
        /// Before any export-area command, AdjustPageToSheetLayoutPress switches the page
        /// adjustment off, which also clears formula and comment detection. One of four host
        /// commands then runs by id, an unmatched id runs none, and the whole ribbon is refreshed.
        /// </summary>
        public void OnExportAreaAction(IRibbonControl Control)
        {
            if (this.addIn is a.ISheetBookAddIn sheetBookAddIn)
            {
                AdjustPageToSheetLayoutPress(Control, false);
                string id = Control.Id;
                if (id == StringTable.GetString549())
                {
                    sheetBookAddIn.a();
                }
                else if (id == StringTable.GetString550())
                {
                    sheetBookAddIn.B();
                }
                else if (id == StringTable.GetString551())
                {
                    sheetBookAddIn.C();
                }
                else if (id == StringTable.GetString552())
                {
                    sheetBookAddIn.b();
                }
                InvalidateAll();
            }
        }
        public void HowItWorksClick(IRibbonControl Control)
        {
            Process.Start(StringTable.GetString553());
        }
        /// <summary>
        /// Shows the forms dialog modally over the active Office window, centered on the screen
        /// when the host reports maximized and on its owner otherwise. The owner is set through
        /// WindowInteropHelper before ShowDialog, which ties the WPF window to the native window.
        /// The call blocks until the dialog closes.
        /// </summary>
        public void FormOptionsClick(IRibbonControl Control)
        {
            FormsDialog formsDialog = new FormsDialog(ResourceManager, settings)
            {
                WindowStartupLocation = (addIn.IsMaximized() ? System.Windows.WindowStartupLocation.CenterScreen : System.Windows.WindowStartupLocation.CenterOwner)
            };
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(formsDialog);
            windowInteropHelper.Owner = WindowsUtils.GetActiveWindow();
            formsDialog.ShowDialog();
        }
        /// <summary>
        /// Uses the same modal and owner pattern as FormOptionsClick for the e-invoice options
        /// dialog, which receives the shared settings object.
        /// </summary>
        public void EInvoiceOptionsClick(IRibbonControl Control)
        {
            EInvoiceDialog eInvoiceDialog = new EInvoiceDialog(ResourceManager, this.settings)
            {
                WindowStartupLocation = (this.addIn.IsMaximized() ? System.Windows.WindowStartupLocation.CenterScreen : System.Windows.WindowStartupLocation.CenterOwner)
            };
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(eInvoiceDialog);
            windowInteropHelper.Owner = WindowsUtils.GetActiveWindow();
            eInvoiceDialog.ShowDialog();
        }
        /// <summary>
        /// Uses the same modal pattern for the hybrid options dialog. The helper is built only to
        /// set Owner before ShowDialog.
        /// </summary>
        public void HybridOptionsClick(IRibbonControl Control)
        {

            var hybridDialog = new HybridDialog(this.ResourceManager, this.settings)
            {
                WindowStartupLocation = (this.addIn.IsMaximized() ? System.Windows.WindowStartupLocation.CenterScreen : System.Windows.WindowStartupLocation.CenterOwner)
            };
            var windowInteropHelper = new WindowInteropHelper(hybridDialog)
            {
                Owner = WindowsUtils.GetActiveWindow()
            };
            hybridDialog.ShowDialog();
        }
        /// <summary>
        /// These checkbox callbacks write straight into settings, where the GetPressed callbacks
        /// and CreatePDFPress read them on the next query or export.
        /// </summary>
        public void FormFieldsCheckboxPress(IRibbonControl Control, bool Pressed)
        {
            settings.ToggleFormFields = Pressed;
        }
        public void EInvoicesCheckboxPress(IRibbonControl Control, bool Pressed)
        {
            settings.ToggleEInvoice = Pressed;
        }
        /// <summary>
        /// Stored only in the field, so the value lasts as long as this ribbon object.
        /// </summary>
        public void EmbedVideosCheckboxPress(IRibbonControl Control, bool Pressed)
        {
            embedVideos = Pressed;
        }
        /// <summary>
        /// Coupled with the two detection toggles: unchecking this one first unchecks both, and
        /// checking either detection checks this one. The recursion ends after one level, because
        /// this method calls the detectors only with false and the detectors call it only with
        /// true. Each method refreshes the ribbon only when the passed control carries that
        /// method's own checkbox id, and nested calls pass the caller's control along.
        /// </summary>
        public void AdjustPageToSheetLayoutPress(Microsoft.Office.Core.IRibbonControl Control, bool Pressed)
        {
            if (this.addIn is a.ISheetBookAddIn sheetBookAddIn)
            {
                if (!Pressed)
                {
                    this.DetectFormulasPress(Control, Pressed);
                    this.DetectCommentsPress(Control, Pressed);
                }
                sheetBookAddIn.A(Pressed);
                this.settings.AddinAdjustPageToSheetLayout = Pressed;
                if (Control.Id == StringTable.GetString554())
                {
                    this.InvalidateAll();
                }
            }
        }

        /// <summary>
        /// Checking forces page adjustment on first, then hands the value to the host and to the
        /// settings.
        /// </summary>
        public void DetectFormulasPress(IRibbonControl Control, bool Pressed)
        {
            if (this.addIn is a.ISheetBookAddIn sheetBookAddIn)
            {
                if (Pressed)
                {
                    this.AdjustPageToSheetLayoutPress(Control, Pressed);
                }
                sheetBookAddIn.a(Pressed);
                this.settings.AddinDetectFormulas = Pressed;
                if (Control.Id == StringTable.GetString555())
                {
                    this.InvalidateAll();
                }
            }
        }
        /// <summary>
        /// Same coupling as DetectFormulasPress: checking turns page adjustment on before the host
        /// call and the settings write.
        /// </summary>
        public void DetectCommentsPress(IRibbonControl Control, bool Pressed)
        {
            if (this.addIn is a.ISheetBookAddIn sheetBookAddIn)
            {
                if (Pressed)
                {
                    this.AdjustPageToSheetLayoutPress(Control, Pressed);
                }
                sheetBookAddIn.B(Pressed);
                this.settings.AddinDetectComments = Pressed;
                if (Control.Id == StringTable.GetString556())
                {
                    this.InvalidateAll();
                }
            }
        }

        /// <summary>
        /// Only IPowerPointAddIn hosts react. For them one control is invalidated and the field and
        /// setting are updated, while other hosts leave the state unchanged.
        /// </summary>
        public void PresentationModeCheckboxPress(IRibbonControl Control, bool Pressed)
        {
            if (this.addIn is IPowerPointAddIn)
            {
                ribbonUi.InvalidateControl(StringTable.GetString557());
                presentationMode = Pressed;
                settings.AddinPresentationMode = Pressed;
            }
        }
        /// <summary>
        /// Toggles the e-invoice pane unless the host's wizard is running. An
        /// InvalidOperationException from the host sets the unavailable latch and invalidates a
        /// control so its pressed state is queried again, and a later successful toggle clears the
        /// latch.
        /// </summary>
        public void ViewEInvoicePress(IRibbonControl Control, bool Pressed)
        {
            if (this.addIn is IEInvoiceAddIn iEInvoiceAddIn && !iEInvoiceAddIn.IsWizardActive())
            {
                try
                {
                    iEInvoiceAddIn.ToggleEInvoicePaneView();
                    eInvoicePaneUnavailable = false;
                }
                catch (System.InvalidOperationException)
                {
                    eInvoicePaneUnavailable = true;
                    ribbonUi.InvalidateControl(StringTable.GetString558());
                }
            }
        }
        /// <summary>
        /// Pressed state of the pane toggle. It is false for non-e-invoice hosts, while the latch
        /// is set, and when the visibility query throws.
        /// </summary>
        public bool GetEInvoicePress(IRibbonControl Control)
        {
            try
            {
                if (this.addIn is IEInvoiceAddIn iEInvoiceAddIn && !eInvoicePaneUnavailable)
                {
                    return iEInvoiceAddIn.GetEInvoicePaneVisibility();
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// The hybrid toggle is read and written only through settings, and no host interface is
        /// checked here.
        /// </summary>
        public bool HybridPDFGetPressed(IRibbonControl Control)
        {
            return settings.ToggleHybridPDF;
        }
        public void HybridPDFPress(IRibbonControl Control, bool Pressed)
        {
            settings.ToggleHybridPDF = Pressed;
        }
        public bool RibbonFormFieldsGetPressed(IRibbonControl Control)
        {
            return settings.ToggleFormFields;
        }
        public bool RibbonEInvoicesGetPressed(IRibbonControl Control)
        {
            return settings.ToggleEInvoice;
        }
        public bool RibbonPresentationModeGetPressed(IRibbonControl Control)
        {
            return presentationMode;
        }
        public bool EmbedVideosCheckboxGetPressed(IRibbonControl Control)
        {
            return embedVideos;
        }
        /// <summary>
        /// Shows checked when any of the three host values also sent as form switches in
        /// LaunchExport is true, so turning on a detection also shows the adjustment as on.
        /// Protected view or a non-sheet-book host always gives false.
        /// </summary>
        public bool AdjustPageToSheetLayoutGetPressed(IRibbonControl Control)
        {
            if (!this.addIn.IsProtectedView() && this.addIn is a.ISheetBookAddIn sheetBookAddIn)
            {
                return sheetBookAddIn.d() || sheetBookAddIn.E() || sheetBookAddIn.e();
            }
            return false;
        }
        /// <summary>
        /// Returns the same host value that LaunchExport sends as the second form switch, and false
        /// in protected view.
        /// </summary>
        public bool DetectFormulasGetPressed(IRibbonControl Control)
        {
            if (!this.addIn.IsProtectedView() && this.addIn is a.ISheetBookAddIn sheetBookAddIn)
            {
                return sheetBookAddIn.E();
            }
            return false;
        }
        /// <summary>
        /// Returns the same host value that LaunchExport sends as the third form switch, and false
        /// in protected view.
        /// </summary>
        public bool DetectCommentsGetPressed(IRibbonControl Control)
        {
            if (!this.addIn.IsProtectedView() && this.addIn is a.ISheetBookAddIn sheetBookAddIn)
            {
                return sheetBookAddIn.e();
            }
            return false;
        }
        /// <summary>
        /// Handles three info controls. Two open fixed targets, and the third opens format-specific
        /// information for e-invoice hosts only. Any other id throws UnknownControlException with
        /// the id appended.
        /// </summary>
        public void OnInfoButtonClick(IRibbonControl Control)
        {
            string id = Control.Id;
            if (id == StringTable.GetString559())
            {
                Process.Start(StringTable.GetString390());
                return;
            }
            if (id == StringTable.GetString560())
            {
                Process.Start(StringTable.GetString562());
                return;
            }
            if (id != StringTable.GetString561())
            {
                throw new UnknownControlException(StringTable.GetString563() + Control.Id);
            }
            IEInvoiceAddIn eInvoiceAddin = this.addIn as IEInvoiceAddIn;
            if (eInvoiceAddin != null)
            {
                this.OpenEInvoiceInfo(eInvoiceAddin);
            }
        }
        /// <summary>
        /// Sorts the current e-invoice format into one of four targets. Any format not listed,
        /// including ZUGFeRD23Extended, falls through to the default target.
        /// </summary>
        private void OpenEInvoiceInfo(IEInvoiceAddIn eInvoiceAddIn)
        {
            switch (eInvoiceAddIn.GetCurrentEInvoiceFormat())
            {
                case EInvoiceFormat.ZUGFeRD10Basic:
                case EInvoiceFormat.ZUGFeRD10Comfort:
                    Process.Start(StringTable.GetString564());
                    return;
                case EInvoiceFormat.ZUGFeRD23Basic:
                case EInvoiceFormat.ZUGFeRD23Comfort:
                case EInvoiceFormat.FacturXBasic:
                case EInvoiceFormat.FacturXComfort:
                    Process.Start(StringTable.GetString565());
                    return;
                case EInvoiceFormat.XRechnung200:
                case EInvoiceFormat.XRechnung220:
                case EInvoiceFormat.XRechnung231:
                case EInvoiceFormat.XRechnung302:
                    Process.Start(StringTable.GetString566());
                    return;
                case EInvoiceFormat.FatturaPA:
                    Process.Start(StringTable.GetString567());
                    return;
                default:
                    Process.Start(StringTable.GetString568());
                    break;
            }
        }
        /// <summary>
        /// Navigates to the example for the format bound to the control id. An unknown id throws
        /// only when the host is an e-invoice host; for other hosts the click does nothing.
        /// </summary>
        public void OnEInvoiceExampleClick(IRibbonControl Control)
        {
            if (this.addIn is IEInvoiceAddIn eInvoiceAddIn)
            {
                string id = Control.Id;
                if (id == StringTable.GetString569())
                {
                    eInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD10Basic);
                }
                else if (id == StringTable.GetString571())
                {
                    eInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD10Comfort);
                }
                else if (id == StringTable.GetString570())
                {
                    eInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD23Basic);
                }
                else if (id == StringTable.GetString572())
                {
                    eInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD23Comfort);
                }
                else if (id == StringTable.GetString573())
                {
                    eInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.ZUGFeRD23Extended);
                }
                else if (id == StringTable.GetString574())
                {
                    eInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.XRechnung302);
                }
                else if (id == StringTable.GetString575())
                {
                    eInvoiceAddIn.NavigateToEInvoiceExample(EInvoiceFormat.FatturaPA);
                }
                else
                {
                    throw new UnknownControlException(StringTable.GetString563() + Control.Id);
                }
            }
        }
        /// <summary>
        /// One control id selects version 2 and every other id selects version 1, and choosing
        /// either also switches PDF/UA on. Four controls are invalidated so their labels and check
        /// images follow the new version.
        /// </summary>
        public void OnPdfUaVersionAction(IRibbonControl Control)
        {
            settings.PdfUaVersion = ((Control.Id == StringTable.GetString576()) ? 2 : 1);
            settings.TogglePDFUA = true;
            ribbonUi.InvalidateControl(StringTable.GetString577());
            ribbonUi.InvalidateControl(StringTable.GetString578());
            ribbonUi.InvalidateControl(StringTable.GetString579());
            ribbonUi.InvalidateControl(StringTable.GetString576());
        }
        /// <summary>
        /// Returns the check image only to the control that matches the stored version and null to
        /// every other control, leaving those items without an image. Example: with PdfUaVersion 2,
        /// only the version-2 control gets the image.
        /// </summary>
        public Bitmap GetPdfUaVersionImage(IRibbonControl Control)
        {
            if (Control.Id == StringTable.GetString579() && settings.PdfUaVersion == 1)
            {
                return ResourceManager.GetBitmap(StringTable.GetString580());
            }
            if (Control.Id == StringTable.GetString576() && settings.PdfUaVersion == 2)
            {
                return ResourceManager.GetBitmap(StringTable.GetString580());
            }
            return null;
        }
        /// <summary>
        /// Resets selectedInvoice, then lets every custom alias whose id equals the control id set
        /// its format and name, so with duplicate ids the last alias wins. The built-in id mapping
        /// runs only when selectedInvoice is still null or whitespace afterwards, which also covers
        /// an alias with a blank name. An unrecognised built-in id returns before anything is
        /// stored or refreshed.
        /// </summary>
        public void OnEInvoiceAction(IRibbonControl Control)
        {
            if (this.addIn is IEInvoiceAddIn iEInvoiceAddIn)
            {
                selectedInvoice = StringTable.Text1();
                foreach (EInvoiceAlias current in settings.InvoiceAliases)
                {
                    if (Control.Id == current.Id)
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(current.Format, 0, null, null);
                        selectedInvoice = current.Name;
                    }
                }
                if (string.IsNullOrWhiteSpace(selectedInvoice))
                {
                    string id = Control.Id;
                    if (id == StringTable.GetString581())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD10Basic, 0, null, null);
                    }
                    else if (id == StringTable.GetString583())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD10Comfort, 0, null, null);
                    }
                    else if (id == StringTable.GetString582())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD23Basic, 0, null, null);
                    }
                    else if (id == StringTable.GetString584())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD23Comfort, 0, null, null);
                    }
                    else if (id == StringTable.GetString585())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.ZUGFeRD23Extended, 0, null, null);
                    }
                    else if (id == StringTable.GetString586())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.XRechnung200, 0, null, null);
                    }
                    else if (id == StringTable.GetString588())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.XRechnung220, 0, null, null);
                    }
                    else if (id == StringTable.GetString589())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.XRechnung231, 0, null, null);
                    }
                    else if (id == StringTable.GetString587())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.XRechnung302, 0, null, null);
                    }
                    else if (id == StringTable.GetString590())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.FacturXBasic, 0, null, null);
                    }
                    else if (id == StringTable.GetString591())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.FacturXComfort, 0, null, null);
                    }
                    else if (id == StringTable.GetString592())
                    {
                        iEInvoiceAddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.FatturaPA, 0, null, null);
                    }
                    else
                    {
                        return;
                    }
                }
                // Stores the format read back from the host rather than the one requested, so the
                // settings follow whatever the host accepted.
                StoreEInvoiceSelection(iEInvoiceAddIn.GetCurrentEInvoiceFormat());
                InvalidateEInvoiceFormatMenu();
            }
        }
        /// <summary>
        /// Writes the format and alias name into the shared settings object only; SaveAllSettings
        /// is called separately through SaveCachedSettings.
        /// </summary>
        private void StoreEInvoiceSelection(EInvoiceFormat format)
        {
            settings.InvoiceType = format;
            settings.SelectedInvoice = selectedInvoice;
        }
        /// <summary>
        /// Supplies the check image for the e-invoice format menu. Without an alias, both the
        /// submenu control of the format's family and the exact format item are marked, and
        /// FatturaPA marks only its own item. With an alias selected, a fixed control and the alias
        /// item whose id and name both match are marked. Every other control gets null.
        /// </summary>
        public Bitmap GetEInvoiceImage(IRibbonControl Control)
        {
            if (this.addIn is IEInvoiceAddIn iEInvoiceAddIn)
            {
                if (string.IsNullOrWhiteSpace(selectedInvoice))
                {
                    bool selected;
                    // Example: when the current format is ZUGFeRD23Comfort, its family's submenu
                    // control and its own item get the image, and every other item in the menu
                    // returns null.
                    switch (iEInvoiceAddIn.GetCurrentEInvoiceFormat())
                    {
                        case EInvoiceFormat.ZUGFeRD10Basic:
                            selected = Control.Id == StringTable.GetString593() || Control.Id == StringTable.GetString581();
                            break;
                        case EInvoiceFormat.ZUGFeRD10Comfort:
                            selected = Control.Id == StringTable.GetString593() || Control.Id == StringTable.GetString583();
                            break;
                        case EInvoiceFormat.ZUGFeRD23Basic:
                            selected = Control.Id == StringTable.GetString594() || Control.Id == StringTable.GetString582();
                            break;
                        case EInvoiceFormat.ZUGFeRD23Comfort:
                            selected = Control.Id == StringTable.GetString594() || Control.Id == StringTable.GetString584();
                            break;
                        case EInvoiceFormat.ZUGFeRD23Extended:
                            selected = Control.Id == StringTable.GetString594() || Control.Id == StringTable.GetString585();
                            break;
                        case EInvoiceFormat.XRechnung200:
                            selected = Control.Id == StringTable.GetString595() || Control.Id == StringTable.GetString586();
                            break;
                        case EInvoiceFormat.XRechnung220:
                            selected = Control.Id == StringTable.GetString595() || Control.Id == StringTable.GetString588();
                            break;
                        case EInvoiceFormat.XRechnung231:
                            selected = Control.Id == StringTable.GetString595() || Control.Id == StringTable.GetString589();
                            break;
                        case EInvoiceFormat.XRechnung302:
                            selected = Control.Id == StringTable.GetString595() || Control.Id == StringTable.GetString587();
                            break;
                        case EInvoiceFormat.FacturXBasic:
                            selected = Control.Id == StringTable.GetString596() || Control.Id == StringTable.GetString590();
                            break;
                        case EInvoiceFormat.FacturXComfort:
                            selected = Control.Id == StringTable.GetString596() || Control.Id == StringTable.GetString591();
                            break;
                        case EInvoiceFormat.FatturaPA:
                            selected = Control.Id == StringTable.GetString592();
                            break;
                        default:
                            selected = false;
                            break;
                    }
                    if (selected)
                    {
                        return this.ResourceManager.GetBitmap(StringTable.GetString580());
                    }
                }
                else if (Control.Id == StringTable.GetString597() || settings.InvoiceAliases.FirstOrDefault((EInvoiceAlias e) => e.Id == Control.Id && e.Name == selectedInvoice) != null)
                {
                    return this.ResourceManager.GetBitmap(StringTable.GetString580());
                }
            }
            return null;
        }
        /// <summary>
        /// Invalidates every control whose image GetEInvoiceImage can change, including each alias
        /// item. A format or alias control missing from this list would keep its old check image
        /// after a selection.
        /// </summary>
        public void InvalidateEInvoiceFormatMenu()
        {
            ribbonUi.InvalidateControl(StringTable.GetString593());
            ribbonUi.InvalidateControl(StringTable.GetString581());
            ribbonUi.InvalidateControl(StringTable.GetString583());
            ribbonUi.InvalidateControl(StringTable.GetString594());
            ribbonUi.InvalidateControl(StringTable.GetString582());
            ribbonUi.InvalidateControl(StringTable.GetString584());
            ribbonUi.InvalidateControl(StringTable.GetString585());
            ribbonUi.InvalidateControl(StringTable.GetString595());
            ribbonUi.InvalidateControl(StringTable.GetString586());
            ribbonUi.InvalidateControl(StringTable.GetString598());
            ribbonUi.InvalidateControl(StringTable.GetString588());
            ribbonUi.InvalidateControl(StringTable.GetString589());
            ribbonUi.InvalidateControl(StringTable.GetString587());
            ribbonUi.InvalidateControl(StringTable.GetString599());
            ribbonUi.InvalidateControl(StringTable.GetString596());
            ribbonUi.InvalidateControl(StringTable.GetString590());
            ribbonUi.InvalidateControl(StringTable.GetString591());
            ribbonUi.InvalidateControl(StringTable.GetString592());
            ribbonUi.InvalidateControl(StringTable.GetString597());
            foreach (EInvoiceAlias current in this.settings.InvoiceAliases)
            {
                ribbonUi.InvalidateControl(current.Id);
            }
        }
        /// <summary>
        /// Saves all settings and tells the writer which host interfaces the add-in implements; a
        /// single host can match more than one.
        /// </summary>
        public void SaveCachedSettings()
        {
            SettingsWriter.SaveAllSettings(this.settings, this.addIn is IWordAddIn, this.addIn is a.ISheetBookAddIn, this.addIn is IPowerPointAddIn, this.addIn is IEInvoiceAddIn, false);
        }
        /// <summary>
        /// Only Word hosts run the custom mail merge, and the resource manager is passed along with
        /// the call.
        /// </summary>
        public void OnFetchLettersButtonClick(IRibbonControl Control)
        {
            if (this.addIn is IWordAddIn wordAddIn)
            {
                wordAddIn.CustomMailMerge(this.ResourceManager);
            }
        }
        /// <summary>
        /// Returns the enabled state by lower-cased id, so a table string containing upper-case
        /// letters can never match. Unknown ids and any exception give false, unlike
        /// GetButtonVisibility, which throws for unknown ids. Many controls are disabled in
        /// protected view. Some also need a Word host that reports ready or operative, an e-invoice
        /// host with no active wizard, or a sheet-book host whose c() returns false.
        /// </summary>
        public bool GetButtonEnabled(IRibbonControl Control)
        {
            try
            {
                string id = Control.Id.ToLower();
                if (id == StringTable.GetString600())
                {
                    return this.addIn is IWordAddIn && (this.addIn as IWordAddIn).IsMailMergeReady();
                }
                if (id == StringTable.GetString601() || id == StringTable.GetString604() || id == StringTable.GetString605())
                {
                    if (this.addIn is IWordAddIn)
                    {
                        return (this.addIn as IWordAddIn).IsRibbonOperative() && !this.addIn.IsProtectedView();
                    }
                    return !this.addIn.IsProtectedView();
                }
                if (id == StringTable.GetString606() || id == StringTable.GetString609() || id == StringTable.GetString612() || id == StringTable.GetString615())
                {
                    return !this.addIn.IsProtectedView() && this.addIn is IEInvoiceAddIn && !(this.addIn as IEInvoiceAddIn).IsWizardActive();
                }
                if (id == StringTable.GetString602() || id == StringTable.GetString616())
                {
                    return !this.addIn.IsProtectedView();
                }
                if (id == StringTable.GetString617())
                {
                    return !this.addIn.IsProtectedView() && this.addIn is a.ISheetBookAddIn && (this.addIn as a.ISheetBookAddIn).D() && !(this.addIn as a.ISheetBookAddIn).c();
                }
                if (id == StringTable.GetString607() || id == StringTable.GetString610() || id == StringTable.GetString618())
                {
                    return !this.addIn.IsProtectedView() && this.addIn is a.ISheetBookAddIn && !(this.addIn as a.ISheetBookAddIn).c();
                }
                if (id == StringTable.GetString614() || id == StringTable.GetString613() || id == StringTable.GetString620())
                {
                    return !this.addIn.IsProtectedView() && this.addIn is a.ISheetBookAddIn;
                }
                if (id == StringTable.GetString622() || id == StringTable.GetString621() || id == StringTable.GetString603() || id == StringTable.GetString608() || id == StringTable.GetString611() || id == StringTable.GetString619() || id == StringTable.GetString623())
                {
                    return this.addIn is IWordAddIn && (this.addIn as IWordAddIn).IsRibbonOperative();
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Activates a built-in tab by its Office id, which requires RibbonLoad to have run.
        /// </summary>
        public void ActivateTab(string ID)
        {
            ribbonUi.ActivateTabMso(ID);
        }

        /// <summary>
        /// Tries to activate the custom tab under a first qualified name and namespace pair. On any
        /// exception it retries with a second pair, and a failure of the retry propagates to the
        /// caller.
        /// </summary>
        public void ActivateTab()
        {
            bool flag = false;
            try
            {
                ribbonUi.ActivateTabQ(StringTable.GetString624(), StringTable.GetString625());
            }
            catch
            {
                flag = true;
            }
            if (flag)
            {
                ribbonUi.ActivateTabQ(StringTable.GetString626(), StringTable.GetString627());
            }
        }


        /// <summary>
        /// Returns visibility by lower-cased id. Full groups need controlsMaximized plus the
        /// fitting host type, one control shows only while minimized, and the rest follow settings
        /// flags. An unlisted id throws UnknownControlException, so every control bound to this
        /// callback needs its own branch.
        /// </summary>
        public bool GetButtonVisibility(IRibbonControl Control)
        {
            string id = Control.Id.ToLower();
            if (id == StringTable.GetString628())
            {
                return this.addIn is IEInvoiceAddIn && this.settings.InvoiceAliases.Count > 0;
            }
            if (id == StringTable.GetString631())
            {
                return !this.addIn.OnlyALVAVEXAddin();
            }
            if (id == StringTable.GetString632())
            {
                return !this.controlsMaximized;
            }
            if (id == StringTable.GetString635())
            {
                return this.addIn is a.ISheetBookAddIn && this.controlsMaximized;
            }
            if (id == StringTable.GetString636())
            {
                return this.addIn is IPowerPointAddIn && this.controlsMaximized;
            }
            if (id == StringTable.GetString637())
            {
                return this.settings.ShowHybridPDF && this.controlsMaximized;
            }
            if (id == StringTable.GetString633() || id == StringTable.GetString638())
            {
                return this.settings.ShowBackstage;
            }
            if (id == StringTable.GetString634())
            {
                return this.settings.ShowPDFUAGroup && this.addIn is IWordAddIn && this.controlsMaximized;
            }
            if (id == StringTable.GetString639())
            {
                return this.settings.ShowFormFieldsGroup && this.addIn is IWordAddIn && this.controlsMaximized;
            }
            if (id == StringTable.GetString640())
            {
                return this.settings.ShowEInvoiceGroup && this.addIn is IEInvoiceAddIn && this.controlsMaximized;
            }
            if (id == StringTable.GetString641())
            {
                return this.settings.ShowGeneralGroup && this.controlsMaximized;
            }
            if (id == StringTable.GetString629())
            {
                return this.settings.ShowBackstage && this.settings.BellavexIntegration;
            }
            if (id == StringTable.GetString630())
            {
                return this.settings.FairbriefIntegration;
            }
            if (id == StringTable.GetString642())
            {
                return this.settings.ShowHybridPDFOptions;
            }
            throw new UnknownControlException(StringTable.GetString643() + Control.Id);
        }
        /// <summary>
        /// Builds menu markup as a string: an opening part, one item per alias with its id and name
        /// passed through SecurityElement.Escape, then a closing part. Example: an alias named
        /// A&amp;B is emitted as A&amp;amp;B, which keeps the XML well formed. Non-e-invoice hosts
        /// get StringTable.Text1().
        /// </summary>
        public string GetCustomCustomers(IRibbonControl control)
        {
            if (this.addIn is IEInvoiceAddIn)
            {
                string text = StringTable.GetString644();
                foreach (EInvoiceAlias current in settings.InvoiceAliases)
                {
                    text = string.Concat(new string[]
                    {
                        text,
                        StringTable.GetString645(),
                        System.Security.SecurityElement.Escape(current.Id),
                        StringTable.GetString646(),
                        System.Security.SecurityElement.Escape(current.Name),
                        StringTable.GetString647()
                    });
                }
                text += StringTable.GetString648();
                return text;
            }
            return StringTable.Text1();
        }

        /// <summary>
        /// Resolves a base image resource name by lower-cased id. One control switches on
        /// presentationMode, and four compare the sheet-book host's A() with a menu value to pick
        /// one of two images. Unknown ids are logged and then throw UnknownControlException.
        /// </summary>
        public Bitmap GetButtonImage(IRibbonControl Control)
        {
            string text = null;
            string id = Control.Id.ToLower();
            if (id == StringTable.GetString640() || id == StringTable.GetString615())
            {
                text = StringTable.GetString667();
            }
            else if (id == StringTable.GetString600() || id == StringTable.GetString630())
            {
                text = StringTable.GetString668();
            }
            else if (id == StringTable.GetString638() || id == StringTable.GetString629() || id == StringTable.GetString649())
            {
                text = StringTable.GetString669();
            }
            else if (id == StringTable.GetString604() || id == StringTable.GetString654())
            {
                text = StringTable.GetString670();
            }
            else if (id == StringTable.GetString605() || id == StringTable.GetString658() || id == StringTable.GetString621() || id == StringTable.GetString651())
            {
                text = StringTable.GetString671();
            }
            else if (id == StringTable.GetString601())
            {
                text = StringTable.GetString672();
            }
            else if (id == StringTable.GetString623() || id == StringTable.GetString639())
            {
                text = StringTable.GetString673();
            }
            else if (id == StringTable.GetString653() || id == StringTable.GetString606())
            {
                text = StringTable.GetString674();
            }
            else if (id == StringTable.GetString660() || id == StringTable.GetString641())
            {
                text = StringTable.GetString675();
            }
            else if (id == StringTable.GetString661() || id == StringTable.GetString655() || id == StringTable.GetString664() || id == StringTable.GetString666())
            {
                text = StringTable.GetString676();
            }
            else if (id == StringTable.GetString635() || id == StringTable.GetString616())
            {
                text = StringTable.GetString677();
            }
            else if (id == StringTable.GetString612())
            {
                text = StringTable.GetString678();
            }
            else if (id == StringTable.GetString609())
            {
                text = StringTable.GetString679();
            }
            else if (id == StringTable.GetString652())
            {
                text = StringTable.GetString680();
            }
            else if (id == StringTable.GetString620())
            {
                text = StringTable.GetString681();
            }
            else if (id == StringTable.GetString613())
            {
                text = StringTable.GetString682();
            }
            else if (id == StringTable.GetString614())
            {
                text = StringTable.GetString683();
            }
            else if (id == StringTable.GetString602())
            {
                text = StringTable.GetString684();
            }
            else if (id == StringTable.GetString650())
            {
                text = StringTable.GetString685();
            }
            else if (id == StringTable.GetString618())
            {
                text = StringTable.GetString686();
            }
            else if (id == StringTable.GetString610())
            {
                text = StringTable.GetString687();
            }
            else if (id == StringTable.GetString617())
            {
                text = StringTable.GetString688();
            }
            else if (id == StringTable.GetString631())
            {
                text = StringTable.GetString689();
            }
            else if (id == StringTable.GetString656())
            {
                text = StringTable.GetString690();
            }
            else if (id == StringTable.GetString662())
            {
                text = StringTable.GetString691();
            }
            else if (id == StringTable.GetString665())
            {
                text = (this.presentationMode ? StringTable.GetString693() : StringTable.GetString692());
            }
            else if (id == StringTable.GetString657())
            {
                text = (((this.addIn as a.ISheetBookAddIn).A() == 0) ? StringTable.GetString695() : StringTable.GetString694());
            }
            else if (id == StringTable.GetString659())
            {
                text = (((this.addIn as a.ISheetBookAddIn).A() == SheetBookMenu.CurrentSheet) ? StringTable.GetString695() : StringTable.GetString694());
            }
            else if (id == StringTable.GetString663())
            {
                text = (((this.addIn as a.ISheetBookAddIn).A() == SheetBookMenu.SelectedSheets) ? StringTable.GetString695() : StringTable.GetString694());
            }
            else if (id == StringTable.GetString607())
            {
                text = (((this.addIn as a.ISheetBookAddIn).A() == SheetBookMenu.SelectedExportArea) ? StringTable.GetString695() : StringTable.GetString694());
            }
            else if (id == StringTable.GetString622())
            {
                text = StringTable.GetString696();
            }
            else
            {
                QuickLogger.LogError(StringTable.GetString697() + Control.Id);
                throw new UnknownControlException(StringTable.GetString697() + Control.Id);
            }
            // In dark theme without high contrast, a variant with a fixed suffix is tried first,
            // and a null result falls back to the base name. Example: a dark theme with no dark
            // variant in the resources still shows the base image.
            Bitmap bitmap = null;
            if (ThemeUtils.IsDarkThemeActive(ThisAddinUtils.AppVersion) && !System.Windows.SystemParameters.HighContrast)
            {
                bitmap = ResourceManager.GetBitmap(text + StringTable.GetString698());
            }
            if (bitmap == null)
            {
                bitmap = ResourceManager.GetBitmap(text);
            }
            return bitmap;
        }
        /// <summary>
        /// Returns a label by lower-cased id, mostly through a resource lookup. Any exception, and
        /// any id that is not listed, gives one fixed fallback string instead of throwing, so
        /// Office always receives text.
        /// </summary>
        public string GetButtonLabel(IRibbonControl Control)
        {
            try
            {
                string id = Control.Id.ToLower();
                if (id == StringTable.GetString699())
                {
                    return this.ResourceManager.GetString(StringTable.GetString704());
                }
                if (id == StringTable.GetString700())
                {
                    return this.ResourceManager.GetString(StringTable.GetString705());
                }
                if (id == StringTable.GetString701())
                {
                    return this.ResourceManager.GetString(StringTable.GetString706());
                }
                if (id == StringTable.GetString633())
                {
                    return this.ResourceManager.GetString(StringTable.GetString707());
                }
                if (id == StringTable.GetString600())
                {
                    return this.ResourceManager.GetString(StringTable.GetString708());
                }
                if (id == StringTable.GetString635())
                {
                    return this.ResourceManager.GetString(StringTable.GetString709());
                }
                if (id == StringTable.GetString636())
                {
                    return this.ResourceManager.GetString(StringTable.GetString710());
                }
                if (id == StringTable.GetString639())
                {
                    return this.ResourceManager.GetString(StringTable.GetString711());
                }
                if (id == StringTable.GetString641())
                {
                    return this.ResourceManager.GetString(StringTable.GetString712());
                }
                if (id == StringTable.GetString604() || id == StringTable.GetString654())
                {
                    return this.ResourceManager.GetString(StringTable.GetString713());
                }
                if (id == StringTable.GetString605() || id == StringTable.GetString658())
                {
                    return this.ResourceManager.GetString(StringTable.GetString714());
                }
                if (id == StringTable.GetString601())
                {
                    // The create button's label changes for documents from a hybrid source, which
                    // is the same test CreatePDFPress uses to save instead of export.
                    return this.ResourceManager.GetString(this.IsOpenedFromHybridSource() ? StringTable.GetString716() : StringTable.GetString715());
                }
                if (id == StringTable.GetString623())
                {
                    return this.ResourceManager.GetString(StringTable.GetString717());
                }
                if (id == StringTable.GetString653())
                {
                    return this.ResourceManager.GetString(StringTable.GetString718());
                }
                if (id == StringTable.GetString660())
                {
                    return this.ResourceManager.GetString(StringTable.GetString719());
                }
                if (id == StringTable.GetString661() || id == StringTable.GetString655() || id == StringTable.GetString666())
                {
                    return this.ResourceManager.GetString(StringTable.GetString720());
                }
                if (id == StringTable.GetString619())
                {
                    return this.ResourceManager.GetString(StringTable.GetString721());
                }
                if (id == StringTable.GetString608())
                {
                    return this.ResourceManager.GetString(StringTable.GetString722());
                }
                if (id == StringTable.GetString611())
                {
                    return this.ResourceManager.GetString(StringTable.GetString723());
                }
                if (id == StringTable.GetString603())
                {
                    return this.ResourceManager.GetString(StringTable.GetString724());
                }
                if (id == StringTable.GetString606())
                {
                    return this.ResourceManager.GetString(StringTable.GetString725());
                }
                if (id == StringTable.GetString664())
                {
                    return this.ResourceManager.GetString(StringTable.GetString726());
                }
                if (id == StringTable.GetString609())
                {
                    return this.ResourceManager.GetString(StringTable.GetString727());
                }
                if (id == StringTable.GetString615())
                {
                    return this.ResourceManager.GetString(StringTable.GetString728());
                }
                if (id == StringTable.GetString640())
                {
                    return this.ResourceManager.GetString(StringTable.GetString729());
                }
                if (id == StringTable.GetString652())
                {
                    return this.ResourceManager.GetString(StringTable.GetString730());
                }
                if (id == StringTable.GetString665())
                {
                    return this.ResourceManager.GetString(StringTable.GetString731());
                }
                if (id == StringTable.GetString612())
                {
                    // This label shows the description of the host's current e-invoice format.
                    // Protected view, a non-e-invoice host, or an exception from the host falls
                    // back to a resource text.
                    try
                    {
                        if (!this.addIn.IsProtectedView() && this.addIn is IEInvoiceAddIn eInvoiceAddIn)
                        {
                            return EnumExtensions.GetDescription<EInvoiceFormat>(eInvoiceAddIn.GetCurrentEInvoiceFormat());
                        }
                    }
                    catch
                    {
                    }
                    return this.ResourceManager.GetString(StringTable.GetString732());
                }
                if (id == StringTable.GetString628())
                {
                    return this.ResourceManager.GetString(StringTable.GetString733());
                }
                if (id == StringTable.GetString602() || id == StringTable.GetString650())
                {
                    return this.ResourceManager.GetString(StringTable.GetString734());
                }
                if (id == StringTable.GetString618())
                {
                    return this.ResourceManager.GetString(StringTable.GetString735());
                }
                if (id == StringTable.GetString610())
                {
                    return this.ResourceManager.GetString(StringTable.GetString736());
                }
                if (id == StringTable.GetString617())
                {
                    return this.ResourceManager.GetString(StringTable.GetString737());
                }
                if (id == StringTable.GetString638())
                {
                    return this.ResourceManager.GetString(StringTable.GetString738());
                }
                if (id == StringTable.GetString702())
                {
                    return this.ResourceManager.GetString(StringTable.GetString739());
                }
                if (id == StringTable.GetString616())
                {
                    return this.ResourceManager.GetString(StringTable.GetString740());
                }
                if (id == StringTable.GetString659())
                {
                    return this.ResourceManager.GetString(StringTable.GetString741());
                }
                if (id == StringTable.GetString657())
                {
                    return this.ResourceManager.GetString(StringTable.GetString742());
                }
                if (id == StringTable.GetString663())
                {
                    return this.ResourceManager.GetString(StringTable.GetString743());
                }
                if (id == StringTable.GetString607())
                {
                    return this.ResourceManager.GetString(StringTable.GetString744());
                }
                if (id == StringTable.GetString620())
                {
                    return this.ResourceManager.GetString(StringTable.GetString745());
                }
                if (id == StringTable.GetString613())
                {
                    return this.ResourceManager.GetString(StringTable.GetString746());
                }
                if (id == StringTable.GetString614())
                {
                    return this.ResourceManager.GetString(StringTable.GetString747());
                }
                if (id == StringTable.GetString631())
                {
                    return this.ResourceManager.GetString(StringTable.GetString748());
                }
                if (id == StringTable.GetString656())
                {
                    return this.ResourceManager.GetString(StringTable.GetString749());
                }
                if (id == StringTable.GetString629())
                {
                    return this.ResourceManager.GetString(StringTable.GetString750());
                }
                if (id == StringTable.GetString703())
                {
                    return this.ResourceManager.GetString(StringTable.GetString751());
                }
                if (id == StringTable.GetString662())
                {
                    return this.ResourceManager.GetString(StringTable.GetString752());
                }
                if (id == StringTable.GetString621())
                {
                    // The label is a resource format string filled with one of two texts: one for
                    // PdfUaVersion 2 and the other for any other value.
                    return string.Format(this.ResourceManager.GetString(StringTable.GetString714()), (this.settings.PdfUaVersion == 2) ? StringTable.GetString754() : StringTable.GetString753());
                }
                if (id == StringTable.GetString622())
                {
                    return this.ResourceManager.GetString(StringTable.GetString755());
                }
                if (id == StringTable.GetString649())
                {
                    return this.ResourceManager.GetString(StringTable.GetString756());
                }
                if (id == StringTable.GetString634())
                {
                    return this.ResourceManager.GetString(StringTable.GetString757());
                }
                if (id == StringTable.GetString637())
                {
                    return this.ResourceManager.GetString(StringTable.GetString758());
                }
            }
            catch
            {
            }
            return StringTable.GetString438();
        }
        /// <summary>
        /// Helper text exists for two ids only, and any other id throws UnknownControlException.
        /// </summary>
        public string GetHelperText(Microsoft.Office.Core.IRibbonControl Control)
        {
            string key = Control.Id.ToLower();
            string result;
            if (key == StringTable.GetString702())
            {
                result = this.ResourceManager.GetString(StringTable.GetString759());
            }
            else
            {
                if (!(key == StringTable.GetString703()))
                {
                    throw new UnknownControlException(StringTable.GetString761() + Control.Id);
                }
                result = this.ResourceManager.GetString(StringTable.GetString760());
            }
            return result;
        }
        /// <summary>
        /// Returns the tooltip by lower-cased id. One control's tip follows presentationMode, and
        /// unlisted ids throw UnknownControlException, as in GetButtonVisibility.
        /// </summary>
        public string GetButtonLabelTip(IRibbonControl Control)
        {
            string id = Control.Id.ToLower();
            if (id == StringTable.GetString762() || id == StringTable.GetString763() || id == StringTable.GetString642())
            {
                return this.ResourceManager.GetString(StringTable.GetString764());
            }
            if (id == StringTable.GetString604() || id == StringTable.GetString605())
            {
                return this.ResourceManager.GetString(StringTable.GetString765());
            }
            if (id == StringTable.GetString601())
            {
                return this.ResourceManager.GetString(StringTable.GetString766());
            }
            if (id == StringTable.GetString623())
            {
                return this.ResourceManager.GetString(StringTable.GetString767());
            }
            if (id == StringTable.GetString653())
            {
                return this.ResourceManager.GetString(StringTable.GetString768());
            }
            if (id == StringTable.GetString660())
            {
                return this.ResourceManager.GetString(StringTable.GetString769());
            }
            if (id == StringTable.GetString661())
            {
                return this.ResourceManager.GetString(StringTable.GetString770());
            }
            if (id == StringTable.GetString655())
            {
                return this.ResourceManager.GetString(StringTable.GetString771());
            }
            if (id == StringTable.GetString619())
            {
                return this.ResourceManager.GetString(StringTable.GetString772());
            }
            if (id == StringTable.GetString608())
            {
                return this.ResourceManager.GetString(StringTable.GetString773());
            }
            if (id == StringTable.GetString611())
            {
                return this.ResourceManager.GetString(StringTable.GetString774());
            }
            if (id == StringTable.GetString603())
            {
                return this.ResourceManager.GetString(StringTable.GetString775());
            }
            if (id == StringTable.GetString606())
            {
                return this.ResourceManager.GetString(StringTable.GetString776());
            }
            if (id == StringTable.GetString652())
            {
                return this.ResourceManager.GetString(StringTable.GetString777());
            }
            if (id == StringTable.GetString665())
            {
                if (!this.presentationMode)
                {
                    return this.ResourceManager.GetString(StringTable.GetString778());
                }
                return this.ResourceManager.GetString(StringTable.GetString779());
            }
            if (id == StringTable.GetString602())
            {
                return this.ResourceManager.GetString(StringTable.GetString780());
            }
            if (id == StringTable.GetString620())
            {
                return this.ResourceManager.GetString(StringTable.GetString781());
            }
            if (id == StringTable.GetString613())
            {
                return this.ResourceManager.GetString(StringTable.GetString782());
            }
            if (id == StringTable.GetString614())
            {
                return this.ResourceManager.GetString(StringTable.GetString783());
            }
            if (id == StringTable.GetString631())
            {
                return this.ResourceManager.GetString(StringTable.GetString748());
            }
            if (id == StringTable.GetString656())
            {
                return this.ResourceManager.GetString(StringTable.GetString749());
            }
            if (id == StringTable.GetString621())
            {
                return this.ResourceManager.GetString(StringTable.GetString784());
            }
            if (id == StringTable.GetString622())
            {
                return this.ResourceManager.GetString(StringTable.GetString785());
            }
            if (id == StringTable.GetString666())
            {
                return this.ResourceManager.GetString(StringTable.GetString786());
            }
            throw new UnknownControlException(StringTable.GetString787() + Control.Id);
        }
        /// <summary>
        /// Pressed is ignored, and each click is forwarded to the UA host's ObjectInspectorClick.
        /// </summary>
        public void OnShowInspectorClick(IRibbonControl Control, bool Pressed)
        {
            if (this.addIn is IUAAddIn iUAAddIn)
            {
                iUAAddIn.ObjectInspectorClick();
            }
        }
        public void OnUAHelpClick(IRibbonControl Control)
        {
            if (this.addIn is IUAAddIn iUAAddIn)
            {
                iUAAddIn.HelpClick();
            }
        }
        public bool PDFUAGetPressed(IRibbonControl Control)
        {
            return this.settings.TogglePDFUA;
        }

        public void PDFUAPress(IRibbonControl Control, bool Pressed)
        {
            this.settings.TogglePDFUA = Pressed;
        }

        /// <summary>
        /// Reports pressed only for UA hosts whose object inspector panel is active.
        /// </summary>
        public bool GetShowObjectInspector(IRibbonControl Control)
        {
            return this.addIn is IUAAddIn iUAAddIn && iUAAddIn.IsObjectInspectorPanelActive();
        }

        /// <summary>
        /// For UA hosts, the create button also stays pressed while the wizard panel is open, which
        /// matches the wizard path taken by CreatePDFPress.
        /// </summary>
        public bool CreatePDFGetPressed(IRibbonControl Control)
        {
            return (this.addIn is IUAAddIn iUAAddIn) ? (this.isCreatingPdf || iUAAddIn.IsWizardPanelActive()) : this.isCreatingPdf;
        }

        /// <summary>
        /// Null-guarded wrapper around the ribbon call: before RibbonLoad, the request is dropped.
        /// </summary>
        public void InvalidateControl(string ControlId)
        {
            IRibbonUI iRibbonUI = this.ribbonUi;
            if (iRibbonUI == null)
            {
                return;
            }
            iRibbonUI.InvalidateControl(ControlId);
        }

        /// <summary>
        /// Asks Office to re-query the callbacks of every control. It is skipped until RibbonLoad,
        /// which matters for the theme and scale watchers registered in the constructor, because
        /// they can fire first.
        /// </summary>
        public void InvalidateAll()
        {
            IRibbonUI iRibbonUI = this.ribbonUi;
            if (iRibbonUI == null)
            {
                return;
            }
            iRibbonUI.Invalidate();
        }

        /// <summary>
        /// Builds the ribbon markup. It reads the embedded resource, logs at most its first 16
        /// characters, parses it, adds a label and visibility to the matching groups, merges the
        /// Word-only resource for Word hosts, and renames the tab from settings. Any failure,
        /// including a missing resource, is logged and an empty string is returned.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            try
            {
                QuickLogger.LogInfo(StringTable.GetString788() + backstageResourceName + StringTable.GetString789());
                string xml = ReadEmbeddedResource(backstageResourceName);
                // Math.Min keeps Substring in range for markup shorter than 16 characters. A null
                // from ReadEmbeddedResource throws here instead and lands in the catch.
                QuickLogger.LogInfo(StringTable.GetString790() + xml.Substring(0, Math.Min(xml.Length, 16)) + StringTable.Text286());
                XDocument xDocument = XDocument.Parse(xml);
                // controlsMaximized is read only here, so the matched groups start with the
                // visibility in effect when the markup is loaded.
                FixContentGroupCreation(xDocument, ResourceManager.GetString(StringTable.GetString791()), controlsMaximized);
                if (this.addIn is IWordAddIn)
                {
                    string xml2 = ReadEmbeddedResource(wordMenuResourceName);
                    QuickLogger.LogInfo(StringTable.GetString792() + xml2.Substring(0, Math.Min(xml2.Length, 16)) + StringTable.Text286());
                    XDocument xDocument2 = XDocument.Parse(xml2);
                    XDocumentExtensions.Merge(xDocument, xDocument2);
                }
                RibbonUtils.RenameALVAVEXTab(xDocument, this.settings.TabName);
                return xDocument.ToString();
            }
            catch (Exception ex5)
            {
                QuickLogger.LogError(string.Format(StringTable.GetString793(), ex5));
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds a label and a visibility attribute to every element with the given local name in
        /// the root namespace whose chosen attribute has the given value. XElement.Add throws when
        /// an attribute with that name already exists, so matched elements must not already carry
        /// these attributes; otherwise GetCustomUI fails and returns an empty string. XAttribute
        /// writes the bool as lower-case true or false.
        /// </summary>
        public static void FixContentGroupCreation(XDocument Xml, string Label, bool Visible)
        {
            XNamespace ns = Xml.Root.Name.Namespace;
            foreach (XElement current in Xml.Descendants(ns + StringTable.GetString794()))
            {
                if (current.Attribute(StringTable.Text289()) != null && current.Attribute(StringTable.Text289()).Value == StringTable.GetString795())
                {
                    current.Add(new XAttribute(StringTable.Text288(), Label));
                    current.Add(new XAttribute(StringTable.GetString796(), Visible));
                }
            }
        }

        /// <summary>
        /// Office calls this once the markup is loaded, and from then on every invalidation reaches
        /// the ribbon.
        /// </summary>
        public void RibbonLoad(IRibbonUI RibbonUI)
        {
            this.ribbonUi = RibbonUI;
        }

        /// <summary>
        /// Finds a manifest resource by case-insensitive name and returns its full text, or null
        /// when no name matches. The using block disposes the reader, which also closes the
        /// underlying stream.
        /// </summary>
        private static string ReadEmbeddedResource(string resourceName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string[] manifestResourceNames = assembly.GetManifestResourceNames();
            for (int i = 0; i < manifestResourceNames.Length; i++)
            {
                if (string.Compare(resourceName, manifestResourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (var streamReader = new StreamReader(assembly.GetManifestResourceStream(manifestResourceNames[i])))
                    {
                        if (streamReader != null)
                        {
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Cleared when Office hides the backstage view.
        /// </summary>
        public void OnBackStageHide(object Obj)
        {
            BackStageOnView = false;
        }
        public void OnBackStageShow(object Obj)
        {
            BackStageOnView = true;
        }
        /// <summary>
        /// Invoked by the theme watcher with WMI event arguments. The full invalidate makes
        /// GetButtonImage choose between dark and normal images again.
        /// </summary>
        private void OnThemeChanged(object sender, EventArrivedEventArgs e)
        {
            InvalidateAll();
        }
        /// <summary>
        /// A scale-factor change also re-queries all images and labels through the full invalidate.
        /// </summary>
        private void OnScaleFactorChanged(object sender, EventArrivedEventArgs e)
        {
            InvalidateAll();
        }
    }
}
