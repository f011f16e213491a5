/*
 * The Word add-in: what Word's VSTO runtime starts. It hands the one AddinRibbon Ribbon the Word
 * side of the add-in interfaces: PDF export and document facts (IAlvavexPdfBrewerAddIn), form
 * fields, mail merge and the e-invoice pane (IWordAddIn), and the PDF/UA wizard and object
 * inspector (IUAAddIn), each over the SydeRel classes that do the work.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using AddinRibbon;
using AddinRibbon.BrewerSettings;
using AddinRibbon.EInvoice;
using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using AddinRibbon.UA;
using AddinRibbon.Utils;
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

        private void InternalStartup()
        {
            this.Startup += (Sender, Args) => Dispatcher = Dispatcher.CurrentDispatcher;
            this.Shutdown += (Sender, Args) => QuickLogger.LogInfo("Word add-in shut down");
        }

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

        public bool IsProtectedView()
        {
            return Application.ActiveProtectedViewWindow != null;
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
            MailingConfiguration Configuration = new MailingConfiguration(Manager, Source.ActiveRecord, Source.RecordCount);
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
        /// The merge loop: records First to Last, one printed letter each; the active record is
        /// put back afterwards. Stops early when Cancelled says so.
        /// </summary>
        internal static void SendLetters(Document Document, int First, int Last, Action<int, int> ReportProgress, Func<bool> Cancelled)
        {
            MailMergeDataSource Source = Document.MailMerge.DataSource;
            int Original = Source.ActiveRecord;
            try
            {
                for (int Letter = First; Letter <= Last; Letter++)
                {
                    if (Cancelled())
                    {
                        break;
                    }
                    Source.ActiveRecord = Letter;
                    Document.PrintOut();
                    ReportProgress(Letter - First + 1, Last - First + 1);
                }
            }
            finally
            {
                Source.ActiveRecord = Original;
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

        public void InitPane()
        {
            int Hwnd = GetHwnd();
            if (EInvoicePanes.ContainsKey(Hwnd))
            {
                return;
            }
            (Dispatcher ?? Dispatcher.CurrentDispatcher).Invoke(() =>
            {
                var Helper = new EInvoicePane { Format = BrewerSettings.InvoiceType };
                Helper.Wizard = new EInvoiceWizard(new IntPtr(Hwnd), ThemeUtils.OfficeApplication.Word, Ribbon.ResourceManager, UICulture, PaintItem,
                    State => { Helper.Ready = State; Ribbon.InvalidateAll(); },
                    State => Ribbon.InvalidateAll(),
                    ThemeUtils.GetActiveTheme(Application.Version), null);
                Helper.Pane = CustomTaskPanes.Add(Helper.Wizard, Ribbon.ResourceManager.GetString("einvoice_setup"), Application.ActiveWindow);
                Helper.Pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionLeft;
                Helper.Pane.Width = 390;
                Helper.Pane.Visible = false;
                Helper.Pane.VisibleChanged += (Sender, Args) => Ribbon.InvalidateAll();
                EInvoicePanes[Hwnd] = Helper;
            });
        }

        /// <summary>
        /// Marks the selected text as the invoice item being filled: it is wrapped in a content
        /// control tagged with the item's colour. Nothing selected aborts the painting.
        /// </summary>
        private void PaintItem(System.Drawing.Color Color, EInvoiceWizard.CompletePaintingFn CompletePaint, Action AbortPaint)
        {
            Range Selected = Application.Selection.Range;
            if (Selected.Start == Selected.End)
            {
                AbortPaint();
                return;
            }
            object Target = Selected;
            Microsoft.Office.Interop.Word.ContentControl Item = ActiveDocument.ContentControls.Add(WdContentControlType.wdContentControlRichText, ref Target);
            Item.Tag = System.Drawing.ColorTranslator.ToHtml(Color);
            string Painted = Item.Range.Text;
            CompletePaint(() => Item.Range.Text != Painted);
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
        /// No example documents ship for Word: the format is chosen and the pane shown.
        /// </summary>
        public void NavigateToEInvoiceExample(EInvoiceFormat Format)
        {
            SetCurrentEInvoiceFormat(Format);
            SetEInvoicePaneVisibility(true);
        }

        public void SetCurrentEInvoiceFormat(EInvoiceFormat Format, int Hwnd = 0, string wb = null, string sh = null)
        {
            if (Hwnd == 0)
            {
                InitPane();
                Hwnd = GetHwnd();
            }
            if (EInvoicePanes.TryGetValue(Hwnd, out EInvoicePane Helper))
            {
                Helper.Format = Format;
                Helper.Ready = false;
                Helper.Wizard.ChangeEInvoice(Format, Items => { });
            }
        }

        public bool IsWizardActive()
        {
            EInvoicePane Helper = CurrentEInvoicePane;
            return Helper != null && Helper.Pane.Visible && !Helper.ReportingErrors;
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
        /// </summary>
        public void ReportEInvoiceErrors(Action ReAttempt, string Array)
        {
            EInvoicePane Helper = CurrentEInvoicePane;
            if (Helper == null)
            {
                QuickLogger.LogError($"No e-invoice pane to report errors at window handle {GetHwnd()}");
                return;
            }
            Helper.ReportingErrors = true;
            Helper.Wizard.ReportEInvoiceErrors(ReAttempt, () =>
            {
                Helper.ReportingErrors = false;
                Ribbon.InvalidateAll();
            }, JSON.Parse(Array).AsArray);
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
            Action ActivateOutlineView = () => Window.View.Type = 2;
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
                    WizardPanes[Hwnd] = Pane;
                    return Pane;
                },
                InvalidateButton = () => Ribbon.InvalidateAll(),
                AssociatedWindowHwnd = new IntPtr(Hwnd),
                AssociatedWindowObject = Application.ActiveWindow,
                Manager = Ribbon.ResourceManager,
                Dispatcher = Dispatcher ?? Dispatcher.CurrentDispatcher,
                ShowWCAGCheck = BrewerSettings.ShowWCAGCheck,
                PaymentTypeCode = BrewerSettings.PaymentTypeCode.ToString(),
                PdfUaVersion = BrewerSettings.PdfUaVersion,
                IsMaximized = IsMaximized,
                IsBackStageOpen = () => false,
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
