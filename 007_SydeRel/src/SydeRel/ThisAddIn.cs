/*
 * The Word add-in: what Word's VSTO runtime starts. It hands the one AddinRibbon Ribbon the Word
 * side of the add-in interfaces: PDF export and document facts (IAlvavexPdfBrewerAddIn), form
 * fields, mail merge and the e-invoice pane (IWordAddIn), and the PDF/UA wizard and object
 * inspector (IUAAddIn), each over the SydeRel classes that do the work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using AddinRibbon;
using AddinRibbon.BrewerSettings;
using AddinRibbon.Dialogs;
using AddinRibbon.EInvoice;
using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using AddinRibbon.UA;
using AddinRibbon.Utils;
using Alvavex.Wrappers.BrewerApi;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using SimpleJSON;
using SydeRel.FormFields;
using SydeRel.UA;
using SydeRel.UA.ObjectInspector;
using SydeRel.UA.Objects;
using SydeRel.Utils;
using FormField = AddinRibbon.FormField;
using Dispatcher = System.Windows.Threading.Dispatcher;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SydeRel.Tests")]

namespace SydeRel
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObject(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : AddInBase, IAlvavexPdfBrewerAddIn, IWordAddIn, IUAAddIn
    {
        /// <summary>
        /// The e-invoice pane of one Word window and the state of its workflow.
        /// </summary>
        private class EInvoicePane
        {
            public EInvoiceWizard Wizard;
            public CustomTaskPane Pane;
            public Document Document;
            public EInvoiceFormat Format;
            public bool Ready;
            public bool ReportingErrors;
        }

        public SettingsReader BrewerSettings { get; set; }

        internal AddinRibbon.Ribbon Ribbon { get; private set; }
        private CultureInfo UICulture;
        private Dispatcher Dispatcher;
        private readonly Dictionary<int, EInvoicePane> EInvoicePanes = new Dictionary<int, EInvoicePane>();
        private readonly Dictionary<int, CustomTaskPane> WizardPanes = new Dictionary<int, CustomTaskPane>();
        private readonly Dictionary<int, CustomTaskPane> InspectorPanes = new Dictionary<int, CustomTaskPane>();

        // The e-invoice field being painted: the document, the colour, and the wizard's callbacks
        // for a finished and for a cancelled painting (AbortPainting is null when none waits).
        private Document PaintedDocument;
        private System.Drawing.Color PaintColor;
        private EInvoiceWizard.CompletePaintingFn CompletePainting;
        private Action AbortPainting;

        /// <summary>
        /// The example invoice of each format: its key on the examples' share and its file name.
        /// The Word documents' keys are not known here: placeholders named after the format, as
        /// the Excel add-in's are.
        /// </summary>
        private static readonly Dictionary<EInvoiceFormat, Tuple<string, string>> EInvoiceExamples = new Dictionary<EInvoiceFormat, Tuple<string, string>>
        {
            [EInvoiceFormat.ZUGFeRD10Basic] = Tuple.Create("ZUGFeRD10BasicWord", "ZUGFeRD 1.0 Basic example"),
            [EInvoiceFormat.ZUGFeRD10Comfort] = Tuple.Create("ZUGFeRD10ComfortWord", "ZUGFeRD 1.0 Comfort example"),
            [EInvoiceFormat.ZUGFeRD23Basic] = Tuple.Create("ZUGFeRD23BasicWord", "ZUGFeRD 2.3 Basic example"),
            [EInvoiceFormat.ZUGFeRD23Comfort] = Tuple.Create("ZUGFeRD23ComfortWord", "ZUGFeRD 2.3 Comfort example"),
            [EInvoiceFormat.ZUGFeRD23Extended] = Tuple.Create("ZUGFeRD23ExtendedWord", "ZUGFeRD 2.3 Extended example"),
            [EInvoiceFormat.XRechnung200] = Tuple.Create("XRechnungWord", "XRechnung example"),
            [EInvoiceFormat.XRechnung220] = Tuple.Create("XRechnungWord", "XRechnung example"),
            [EInvoiceFormat.XRechnung231] = Tuple.Create("XRechnungWord", "XRechnung example"),
            [EInvoiceFormat.XRechnung302] = Tuple.Create("XRechnungWord", "XRechnung example"),
            [EInvoiceFormat.FatturaPA] = Tuple.Create("FatturaPAWord", "FatturaPA example"),
        };
        private const string EInvoiceExamplesAddress = "https://share.example/index.php/s/";

        private void InternalStartup()
        {
            this.Startup += (Sender, Args) => Dispatcher = Dispatcher.CurrentDispatcher;
            this.Shutdown += (Sender, Args) =>
            {
                QuickLogger.LogInfo("Saving settings");
                Ribbon?.SaveCachedSettings();
            };
        }

        /// <summary>The add-in's UI thread, once Word has started it.</summary>
        private Dispatcher UIDispatcher => Dispatcher ?? Dispatcher.CurrentDispatcher;

        protected override IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            try
            {
                BrewerSettings = new SettingsReaderAPI();
                UICulture = CultureInfo.GetCultureInfo(Application.LanguageSettings[MsoAppLanguageID.msoLanguageIDUI]);
                Ribbon = new AddinRibbon.Ribbon(UICulture, this);
                return Ribbon;
            }
            catch (Exception Ex)
            {
                QuickLogger.LogError($"Word ribbon not created: {Ex}");
                return null;
            }
        }

        private Document ActiveDocument => Application.ActiveDocument;

        #region IAlvavexPdfBrewerAddIn

        public void SaveDocument()
        {
            ActiveDocument.Save();
        }

        public string GetPDF(string TempPath, string documentName = "")
        {
            Directory.CreateDirectory(TempPath);
            string PDFPath = Path.Combine(TempPath, Path.GetFileNameWithoutExtension(ActiveDocument.Name) + ".pdf");
            ActiveDocument.ExportAsFixedFormat(PDFPath, WdExportFormat.wdExportFormatPDF, false, WdExportOptimizeFor.wdExportOptimizeForPrint,
                WdExportRange.wdExportAllDocument, 1, 1, WdExportItem.wdExportDocumentContent, true, true,
                WdExportCreateBookmarks.wdExportCreateHeadingBookmarks, true, true, false);
            return PDFPath;
        }

        public string GetName(string subName = "")
        {
            return ActiveDocument.FullName;
        }

        private string GetProperty(WdBuiltInProperty Property)
        {
            return ActiveDocument.BuiltInDocumentProperties[Property].Value as string ?? "";
        }

        public string GetTitle() => GetProperty(WdBuiltInProperty.wdPropertyTitle);
        public string GetAuthor() => GetProperty(WdBuiltInProperty.wdPropertyAuthor);
        public string GetKeywords() => GetProperty(WdBuiltInProperty.wdPropertyKeywords);
        public string GetSubject() => GetProperty(WdBuiltInProperty.wdPropertySubject);

        /// <summary>
        /// Word, unlike Excel and PowerPoint, raises an error for ActiveProtectedViewWindow when no
        /// protected view window is open, so the open ones are counted.
        /// </summary>
        public bool IsProtectedView()
        {
            return Application.ProtectedViewWindows.Count > 0;
        }

        /// <summary>
        /// The saved document itself, else a copy written to TempPath.
        /// </summary>
        public string GetHybridSource(string TempPath)
        {
            if (ActiveDocument.Saved && File.Exists(ActiveDocument.FullName))
                return ActiveDocument.FullName;

            string TempName = ActiveDocument.Name;
            if (string.IsNullOrWhiteSpace(Path.GetExtension(TempName)))
                TempName += ".docx";
            string TempFullName = Path.Combine(TempPath, TempName);
            PersistFile.Save(Application, TempFullName);
            return TempFullName;
        }

        public bool OnlyALVAVEXAddin()
        {
            int Count = 0;
            foreach (COMAddIn AddIn in Application.COMAddIns)
            {
                if (AddIn.Connect && (AddIn.Description ?? "").ToLower().StartsWith("alvavex"))
                    Count++;
            }
            return Count == 1;
        }

        public int GetHwnd()
        {
            return Application.ActiveWindow.Hwnd;
        }

        public bool IsMaximized()
        {
            return Application.ActiveWindow.WindowState == WdWindowState.wdWindowStateMaximize;
        }

        public string GetShapes()
        {
            return "";
        }

        #endregion

        #region IWordAddIn, IFormFieldsHandler, IMailMerger

        public bool IsRibbonOperative()
        {
            return Application.Documents.Count > 0 && !IsProtectedView();
        }

        /// <summary>
        /// The whole document as RTF, written to TempPath without touching the document. Returns
        /// the file's path: the export hands it to the engine as its input file.
        /// </summary>
        public string GetRtf(string TempPath)
        {
            Directory.CreateDirectory(TempPath);
            string RtfPath = Path.Combine(TempPath, Path.GetFileNameWithoutExtension(ActiveDocument.Name) + ".rtf");
            ActiveDocument.Content.ExportFragment(RtfPath, WdSaveFormat.wdFormatRTF);
            return RtfPath;
        }

        public bool ContainsLegacyControls()
        {
            return LegacyControl.CollectLegacyControls(ActiveDocument).Count > 0;
        }

        /// <summary>
        /// A signature field as a tagged text box; a check box, option button or text box as the
        /// inline ActiveX control that the form-field export reads back. One undo step each.
        /// </summary>
        public void AddFormField(FormField Field)
        {
            if (Field == FormField.Signature)
            {
                CustomSignatureControl.InsertSignatureField(Application.Selection, ActiveDocument, Application.UndoRecord);
                return;
            }

            string ClassType;
            switch (Field)
            {
                case FormField.CheckBox: ClassType = "Forms.CheckBox.1"; break;
                case FormField.RadioButton: ClassType = "Forms.OptionButton.1"; break;
                default: ClassType = "Forms.TextBox.1"; break;
            }
            Application.UndoRecord.StartCustomRecord(Field.ToString());
            try
            {
                ActiveDocument.InlineShapes.AddOLEControl(ClassType, Application.Selection.Range);
            }
            finally
            {
                Application.UndoRecord.EndCustomRecord();
            }
        }

        /// <summary>
        /// The form of the active window. Input (the export's temp folder) is not needed for Word.
        /// </summary>
        public Tuple<JSONObject, JSONArray> ExportFormFields(CheckBoxStyle CheckBoxStyle, string Input = null)
        {
            return FormFields.FormFields.Export(Application, Application.ActiveWindow, CheckBoxStyle);
        }

        public bool IsMailMergeReady()
        {
            return Application.Documents.Count > 0 && ActiveDocument.MailMerge.State == WdMailMergeState.wdMainAndDataSource;
        }

        /// <summary>
        /// Asks which letters to send, then prints each record of the data source to the PDF
        /// printer while the progress window shows how far it got.
        /// </summary>
        public void CustomMailMerge(ResourceManager Manager)
        {
            Document Document = ActiveDocument;
            MailMergeDataSource Source = Document.MailMerge.DataSource;
            MailingConfiguration Configuration = new MailingConfiguration(Manager, (int)Source.ActiveRecord, Source.RecordCount);
            Configuration.ShowDialog();
            if (Configuration.Canceled)
            {
                return;
            }

            MailingProgress Progress = new MailingProgress(Manager);
            Progress.Show();
            SendLetters(Document, Configuration.Start, Configuration.End, Progress.SetProgress, () =>
            {
                System.Windows.Forms.Application.DoEvents();
                return Progress.WindowClosed;
            });
            if (!Progress.WindowClosed)
            {
                Progress.Close();
            }
        }

        /// <summary>
        /// The merge loop: records First to Last, one letter each printed in the foreground to the
        /// PDF printer (Word's active printer is switched to it unless it is already selected);
        /// the active record and the printer are put back afterwards. Stops early when Cancelled
        /// says so.
        /// </summary>
        internal static void SendLetters(Document Document, int First, int Last, Action<int, int> ReportProgress, Func<bool> Cancelled)
        {
            MailMergeDataSource Source = Document.MailMerge.DataSource;
            WdMailMergeActiveRecord Original = Source.ActiveRecord;
            string PreviousPrinter = Document.Application.ActivePrinter;
            string BrewerPrinterName = AlvavexPdfbrewerApiJob.BrewerPrinterName;
            // A prefix test, as Word's ActivePrinter carries the port after the printer's name.
            if (!PreviousPrinter.StartsWith(BrewerPrinterName))
            {
                Document.Application.ActivePrinter = BrewerPrinterName;
            }
            try
            {
                for (int Letter = First; Letter <= Last; Letter++)
                {
                    if (Cancelled())
                    {
                        break;
                    }
                    Source.ActiveRecord = (WdMailMergeActiveRecord)Letter;
                    Document.PrintOut(Background: false);
                    ReportProgress(Letter - First + 1, Last - First + 1);
                }
            }
            finally
            {
                Source.ActiveRecord = Original;
                Document.Application.ActivePrinter = PreviousPrinter;
            }
        }

        #endregion

        #region IEInvoiceAddIn

        private EInvoicePane CurrentEInvoicePane
        {
            get
            {
                EInvoicePanes.TryGetValue(GetHwnd(), out EInvoicePane Pane);
                return Pane;
            }
        }

        /// <summary>
        /// Gives the active window a pane, in the format of the settings, if it has none.
        /// </summary>
        public void InitPane()
        {
            int Hwnd = GetHwnd();
            Document Document = ActiveDocument;
            if (!EInvoicePanes.ContainsKey(Hwnd))
            {
                UIDispatcher.Invoke(() => CreatePane(Hwnd, Document, BrewerSettings.InvoiceType, false));
            }
        }

        /// <summary>
        /// A new pane for the window Hwnd of Document, replacing its earlier one, as Excel's
        /// CreatePane: the wizard applies Format once it has read the formats' items, and marks
        /// those whose colours the document shows (ColorMatcher). Hiding the pane cancels a
        /// painting that is still waiting.
        /// </summary>
        private void CreatePane(int Hwnd, Document Document, EInvoiceFormat Format, bool Visible)
        {
            if (EInvoicePanes.TryGetValue(Hwnd, out EInvoicePane Old))
            {
                Old.Pane.Visible = false;
                EInvoicePanes.Remove(Hwnd);
            }

            var Helper = new EInvoicePane { Format = Format, Document = Document };
            Helper.Wizard = new EInvoiceWizard(new IntPtr(Hwnd), ThemeUtils.OfficeApplication.Word, Ribbon.ResourceManager, UICulture, PaintItem,
                State => { Helper.Ready = State; Ribbon.InvalidateAll(); },
                State => SetEInvoicePaneVisibility(State),
                ThemeUtils.GetActiveTheme(Application.Version),
                Tuple.Create(Format, new Action<Dictionary<int, EInvoiceItem>>(Items => ColorMatcher(Document, Items))));
            Helper.Pane = CustomTaskPanes.Add(Helper.Wizard, Ribbon.ResourceManager.GetString("einvoice_setup"), Document.ActiveWindow);
            Helper.Pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionLeft;
            Helper.Pane.Width = 390;
            Helper.Pane.Visible = Visible;
            Helper.Pane.VisibleChanged += (Sender, Args) =>
            {
                if (!Helper.Pane.Visible)
                {
                    CancelPainting();
                }
                Ribbon.InvalidateAll();
            };
            EInvoicePanes[Hwnd] = Helper;
        }

        /// <summary>
        /// Marks each item whose colour the document's text shows as Completed, as Excel's
        /// ColorMatcher does for a sheet; its HasChanges then tells whether the item's colour has
        /// changed since. A paragraph of mixed colours is read word by word.
        /// </summary>
        internal void ColorMatcher(Document Document, Dictionary<int, EInvoiceItem> ColorMap)
        {
            if (ColorMap.Count == 0)
            {
                return;
            }

            Action<WdColor> MatchColor = Color =>
            {
                if (ColorMap.TryGetValue((int)Color, out EInvoiceItem Item))
                {
                    Item.Completed = true;
                    Item.HasChanges = () => (int)Color != Item.BGR24;
                }
            };
            foreach (Paragraph Paragraph in Document.Paragraphs)
            {
                WdColor Color = Paragraph.Range.Font.Color;
                if (Color != WdColor.wdUndefined)
                {
                    MatchColor(Color);
                    continue;
                }
                foreach (Range WordRange in Paragraph.Range.Words)
                {
                    MatchColor(WordRange.Font.Color);
                }
            }
        }

        /// <summary>
        /// The wizard's PaintItem, as Excel's: the next text the user selects in the document is
        /// painted in Color (its font colour), then CompletePaint gets the check whether the text
        /// still shows it. A selection in another document or hiding the pane cancels the
        /// painting (AbortPaint).
        /// </summary>
        internal void PaintItem(System.Drawing.Color Color, EInvoiceWizard.CompletePaintingFn CompletePaint, Action AbortPaint)
        {
            Application.WindowSelectionChange -= PaintSelection;
            PaintedDocument = ActiveDocument;
            PaintColor = Color;
            CompletePainting = CompletePaint;
            AbortPainting = AbortPaint;
            Application.WindowSelectionChange += PaintSelection;
        }

        private void PaintSelection(Selection Selection)
        {
            if (Selection.Document != PaintedDocument)
            {
                CancelPainting();
                return;
            }
            Range Selected = Selection.Range;
            // A selection with no text keeps the painting waiting.
            if (string.IsNullOrWhiteSpace(Selected.Text))
            {
                return;
            }
            WdColor TextColor = (WdColor)(PaintColor.B << 16 | PaintColor.G << 8 | PaintColor.R);
            Selected.Font.Color = TextColor;
            Application.WindowSelectionChange -= PaintSelection;
            AbortPainting = null;
            CompletePainting(() => Selected.Font.Color != TextColor);
        }

        private void CancelPainting()
        {
            Application.WindowSelectionChange -= PaintSelection;
            Action Abort = AbortPainting;
            AbortPainting = null;
            Abort?.Invoke();
        }

        public bool IsInvoiceReady()
        {
            return CurrentEInvoicePane?.Ready ?? false;
        }

        public bool GetEInvoicePaneVisibility()
        {
            return CurrentEInvoicePane?.Pane.Visible ?? false;
        }

        public void ToggleEInvoicePaneView()
        {
            SetEInvoicePaneVisibility(!GetEInvoicePaneVisibility());
        }

        public void SetEInvoicePaneVisibility(bool State)
        {
            InitPane();
            CurrentEInvoicePane.Pane.Visible = State;
        }

        /// <summary>
        /// Opens the format's example invoice, as Excel does: downloaded (for 15 seconds at most)
        /// into the Downloads folder under a name not yet taken, opened in Word and given a pane in
        /// the format. A format with no example opens the examples' address instead.
        /// </summary>
        public void NavigateToEInvoiceExample(EInvoiceFormat Format)
        {
            try
            {
                if (!EInvoiceExamples.TryGetValue(Format, out Tuple<string, string> Example))
                {
                    Process.Start(EInvoiceExamplesAddress);
                    return;
                }

                bool Success = false;
                Document Opened = null;
                var Worker = new BackgroundWorker();
                Worker.DoWork += (Sender, Args) =>
                {
                    try
                    {
                        string Folder = FileUtils.GetDownloadPath();
                        if (!Directory.Exists(Folder))
                        {
                            Folder = Path.Combine(Path.GetTempPath(), "Temp-Brew-WD", Guid.NewGuid().ToString());
                            Directory.CreateDirectory(Folder);
                        }
                        string FileName = Path.Combine(Folder, Example.Item2 + ".docx");
                        for (int Count = 1; File.Exists(FileName); Count++)
                        {
                            FileName = Path.Combine(Folder, $"{Example.Item2}_{Count}.docx");
                        }
                        ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                        using (var Client = new TimedWebClient { Timeout = 15 })
                        {
                            Client.DownloadFile(EInvoiceExamplesAddress + Example.Item1, FileName);
                        }
                        Opened = Application.Documents.Open(FileName);
                        Success = true;
                    }
                    catch (Exception Ex)
                    {
                        QuickLogger.LogWarning($"E-invoice example not opened: {Ex}");
                    }
                };
                var Progress = new ProgressDialog(Ribbon.ResourceManager, Worker, Ribbon.ResourceManager.GetString("ProgressOpenSampleFile"), () => Success, null,
                    Ribbon.ResourceManager.GetString("ProgressCancel"), false);
                RibbonUtils.CenterOnOwner(Progress, (IntPtr)GetHwnd(), IsMaximized());
                Progress.ShowDialog();
                if (!Success)
                {
                    return;
                }

                UIDispatcher.Invoke(() =>
                {
                    CreatePane(Opened.ActiveWindow.Hwnd, Opened, Format, false);
                    Opened.ActiveWindow.Activate();
                    Ribbon.ActivateTab();
                });
            }
            catch (Exception Ex)
            {
                QuickLogger.LogError($"E-invoice example of {Format} not opened: {Ex}");
            }
        }

        /// <summary>
        /// Hwnd 0 means the active window (wb and sh name an Excel workbook and sheet). A window
        /// with no pane gets one in Format; else its wizard changes to Format, which is kept even
        /// when the change fails, as in Excel.
        /// </summary>
        public void SetCurrentEInvoiceFormat(EInvoiceFormat Format, int Hwnd = 0, string wb = null, string sh = null)
        {
            if (Hwnd == 0)
            {
                Hwnd = GetHwnd();
            }
            if (EInvoicePanes.TryGetValue(Hwnd, out EInvoicePane Helper))
            {
                Helper.Format = Format;
                Helper.Ready = false;
                try
                {
                    Helper.Wizard.ChangeEInvoice(Format, Items => ColorMatcher(Helper.Document, Items));
                }
                catch (Exception Ex)
                {
                    QuickLogger.LogError($"The e-invoice format could not be changed: {Ex}");
                }
            }
            else
            {
                CreatePane(Hwnd, Application.Windows.Cast<Window>().First(Window => Window.Hwnd == Hwnd).Document, Format, false);
            }
            Ribbon.InvalidateAll();
        }

        /// <summary>
        /// Active in protected view, and while the pane reports errors, as in Excel.
        /// </summary>
        public bool IsWizardActive()
        {
            return IsProtectedView() || (CurrentEInvoicePane?.ReportingErrors ?? false);
        }

        public void CancelWizard()
        {
            CurrentEInvoicePane?.Wizard.Cancel();
        }

        public void StopEInvoiceWorkflow()
        {
            EInvoicePane Helper = CurrentEInvoicePane;
            if (Helper != null)
            {
                Helper.Pane.Visible = false;
                Helper.ReportingErrors = false;
                Ribbon.InvalidateAll();
            }
        }

        /// <summary>
        /// Walks the user through the validator's errors (a JSON array) in the pane's error host.
        /// The export's worker thread calls it: the pane and the ribbon are driven on the UI
        /// thread, as in Excel.
        /// </summary>
        public void ReportEInvoiceErrors(Action ReAttempt, string Array)
        {
            JSONArray Errors = JSON.Parse(Array).AsArray;
            EInvoicePane Helper = CurrentEInvoicePane;
            if (Helper == null)
            {
                QuickLogger.LogError($"No e-invoice pane to report errors at window handle {GetHwnd()}");
                return;
            }
            Helper.ReportingErrors = true;
            UIDispatcher.Invoke(() =>
            {
                Ribbon.InvalidateAll();
                Helper.Wizard.ReportEInvoiceErrors(ReAttempt, () =>
                {
                    Helper.ReportingErrors = false;
                    UIDispatcher.Invoke(() => Ribbon.InvalidateAll());
                }, Errors);
            });
        }

        public EInvoiceFormat GetCurrentEInvoiceFormat()
        {
            return CurrentEInvoicePane?.Format ?? BrewerSettings.InvoiceType;
        }

        #endregion

        #region IUAAddIn

        public CollectedData GetBaseData()
        {
            return new CollectedData
            {
                Success = true,
                Pages = new List<ObjectInspectorControl>(),
                ComplementaryInformation = new JSONObject()
            };
        }

        /// <summary>
        /// The wizard's pages: welcome, document review, then each PDF/UA check that found
        /// something (form fields, tables, images, links, headings) and the colour-contrast check.
        /// </summary>
        public CollectedData FeedUAWizard(ApplicationInfo AppInfo, CollectedData Information, Action<int> ReportProgress, Func<bool> CancelationPending, Action Cancel)
        {
            Document Document = ActiveDocument;
            Window Window = Application.ActiveWindow;
            Dispatcher UIDispatcher = AppInfo.Dispatcher;
            Action ActivateOutlineView = () => Window.View.Type = WdViewType.wdOutlineView;
            var ShowWCAG = new PrimitiveWrapper<bool> { Value = AppInfo.ShowWCAGCheck };
            var Pages = Information.Pages ?? new List<ObjectInspectorControl>();
            if (Information.ComplementaryInformation == null)
                Information.ComplementaryInformation = new JSONObject();

            var Checks = new List<Func<IEnumerable<ObjectInspectorControl>>>
            {
                () => UACompliance.PrepareReview(UIDispatcher, Application, Document, Information.ComplementaryInformation),
                () => UACompliance.VerifyFormFields(UIDispatcher, Document, DocumentUtils.IsRTFOrCompatibilityMode(Application, Document)),
                () => UACompliance.VerifyTables(UIDispatcher, Document, Window),
                () => UACompliance.VerifyImages(UIDispatcher, Document, Window),
                () => UACompliance.VerifyHyperlinks(UIDispatcher, Document),
                () => UACompliance.VerifyHeadlines(UIDispatcher, Document, ActivateOutlineView),
            };

            UIDispatcher.Invoke(() => Pages.Add(new ObjectInspectorControlWelcome(AppInfo.ShowWCAGCheck, ShowWCAG)));
            for (int i = 0; i < Checks.Count; i++)
            {
                if (CancelationPending())
                {
                    Cancel();
                    Information.Success = false;
                    return Information;
                }
                Pages.AddRange(Checks[i]());
                ReportProgress((i + 1) * 100 / (Checks.Count + 1));
            }
            if (AppInfo.ShowWCAGCheck)
            {
                EInvoiceFormat? InvoiceFormat = BrewerSettings.ToggleEInvoice ? GetCurrentEInvoiceFormat() : (EInvoiceFormat?)null;
                UIDispatcher.Invoke(() => Pages.Add(new ObjectInspectorControlWCAG(Document, ShowWCAG, InvoiceFormat)));
            }
            ReportProgress(100);

            Information.Pages = Pages;
            Information.Success = true;
            return Information;
        }

        /// <summary>
        /// What the PDF engine needs beside the PDF: the layout facts of UAHelper in the
        /// complementary information, and the form fields.
        /// </summary>
        public CollectedData GatherInformation(ApplicationInfo AppInfo, CollectedData Information, Action<int> ReportProgress, Func<bool> CancelationPending, Action Cancel)
        {
            Document Document = ActiveDocument;
            JSONObject Complementary = Information.ComplementaryInformation ?? new JSONObject();

            List<List<int>> SharedParagraphs = UAHelper.ProcessSharedParagraphs(Document);
            if (SharedParagraphs.Count > 0)
            {
                var Shared = new JSONArray();
                foreach (List<int> Pages in SharedParagraphs)
                {
                    var Joint = new JSONArray();
                    Pages.ForEach(Page => Joint.Add(Page));
                    Shared.Add(Joint);
                }
                Complementary["sharedParagraphs"] = Shared;
            }
            Complementary["virtualizationInfo"] = new JSONObject
            {
                { "virtualizationGroups", new JSONArray() },
                { "ungrouped", new JSONArray() }
            };
            ReportProgress(20);

            using (var Wrapper = new WordprocessingDocumentWrapper(Application, Document))
            {
                UAHelper.ProcessMsoTables(Complementary, Document, Wrapper, AppInfo.Undos ?? new List<Action>());
                UAHelper.ProcessMsoFigureCaptions(Complementary, Document, Wrapper);
                UAHelper.ProcessTableMergedCells(Complementary, Document, Wrapper);
                UAHelper.ProcessModifiedLayoutTables(Complementary, Wrapper);
                UAHelper.ProcessTextLanguages(Complementary, Wrapper);
            }
            ReportProgress(50);
            if (CancelationPending())
            {
                Cancel();
                Information.Success = false;
                return Information;
            }

            JSONObject Listings = ListMetadata.ProcessCrossingLists(UAHelper.ProcessListings(Document), SharedParagraphs);
            if (Listings != null)
            {
                Complementary["listings"] = Listings;
            }
            var Records = UAHelper.ProcessDocumentEMF(AppInfo.Dispatcher, Document);
            if (Records != null)
            {
                UAHelper.ProcessFootnotesAndEndnotes(Complementary, Document, Records);
            }
            ReportProgress(80);

            var Form = FormFields.FormFields.Export(Application, Application.ActiveWindow, BrewerSettings.CheckBoxStyle);
            Information.FormEditor = Form.Item1;
            Information.FormEditorRedact = Form.Item2;
            Information.ComplementaryInformation = Complementary;
            Information.Success = true;
            ReportProgress(100);
            return Information;
        }

        public bool IsWizardPanelActive()
        {
            return WizardPanes.TryGetValue(GetHwnd(), out CustomTaskPane Pane) && Pane.Visible;
        }

        public bool IsObjectInspectorPanelActive()
        {
            return InspectorPanes.TryGetValue(GetHwnd(), out CustomTaskPane Pane) && Pane.Visible;
        }

        public void WizardInvoke(Modifier Modifiers, SettingsReader BrewerSettings)
        {
            int Hwnd = GetHwnd();
            Generator.Create(new ApplicationInfo
            {
                AddIn = this,
                Modifiers = Modifiers,
                AddPane = (Control, Title, Window) =>
                {
                    CustomTaskPane Pane = CustomTaskPanes.Add(Control, Title, Window);
                    Pane.Width = 390;
                    Pane.Visible = true;
                    // As the inspector's: a closed wizard's pane goes, and the create-PDF
                    // toggle, pressed while the wizard shows, is asked again.
                    Pane.VisibleChanged += (Sender, Args) =>
                    {
                        if (!Pane.Visible)
                        {
                            WizardPanes.Remove(Hwnd);
                            CustomTaskPanes.Remove(Pane);
                            Ribbon.InvalidateAll();
                        }
                    };
                    WizardPanes[Hwnd] = Pane;
                    return Pane;
                },
                InvalidateButton = () => Ribbon.InvalidateAll(),
                AssociatedWindowHwnd = new IntPtr(Hwnd),
                AssociatedWindowObject = Application.ActiveWindow,
                Manager = Ribbon.ResourceManager,
                Dispatcher = UIDispatcher,
                ShowWCAGCheck = BrewerSettings.ShowWCAGCheck,
                PaymentTypeCode = BrewerSettings.PaymentTypeCode.ToString(),
                PdfUaVersion = BrewerSettings.PdfUaVersion,
                IsMaximized = IsMaximized,
                IsBackStageOpen = () => Ribbon.BackStageOnView,
                ClearSelection = () => Application.Selection.Collapse(),
                Undos = new List<Action>()
            });
        }

        /// <summary>
        /// Shows the object inspector of the active window, or closes it when it is open.
        /// </summary>
        public void ObjectInspectorClick()
        {
            int Hwnd = GetHwnd();
            if (InspectorPanes.TryGetValue(Hwnd, out CustomTaskPane Open))
            {
                Open.Visible = false;
                return;
            }

            var Inspector = new ObjectInspectorMain(Hwnd, Application.Selection, Ribbon.ResourceManager, Application.Version);
            var Container = new UserControl();
            Container.Controls.Add(new ElementHost { Child = Inspector, Dock = DockStyle.Fill });
            CustomTaskPane Pane = CustomTaskPanes.Add(Container, Ribbon.ResourceManager.GetString("UAPaneInspectorTitle"), Application.ActiveWindow);
            Pane.Width = 390;
            Pane.VisibleChanged += (Sender, Args) =>
            {
                if (!Pane.Visible)
                {
                    Inspector.Dispose();
                    InspectorPanes.Remove(Hwnd);
                    CustomTaskPanes.Remove(Pane);
                    Ribbon.InvalidateAll();
                }
            };
            InspectorPanes[Hwnd] = Pane;
            Pane.Visible = true;
        }

        public void HelpClick()
        {
            string Link = Ribbon.ResourceManager.GetString("UAHelpLink");
            if (!string.IsNullOrEmpty(Link))
            {
                Process.Start(Link);
            }
        }

        #endregion
    }
}
