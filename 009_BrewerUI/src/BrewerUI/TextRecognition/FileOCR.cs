/*
 * Runs text recognition on a batch of files. FileOCRViewModel exposes OCR options whose getters
 * and setters go straight to SettingsConnector properties, so the checkboxes and the embedded
 * OCRSettings control edit shared settings, which the click then persists with saveGlobalConfig.
 * FileOCR proposes an output name, opens each file through the password overlay, asks about signed
 * documents and queues one OCRJobEntry per accepted file. Each job passes its file, output name
 * and password to the connector as named properties and runs the recognition command. It reads
 * back the result path or error code from one property and its progress as JSON from another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using BrewerUI.BatchProgress;
using BrewerUI.Feedback;
using BrewerUI.Localization;
using BrewerUI.Utils;
using Alvavex.UI.Neo;
using SimpleJSON;

namespace BrewerUI.TextRecognition
{
    internal class FileOCRViewModel : ViewModelBase
    {
        public const String TitleKey = "ProfileOCRTitle";

        public SettingsConnector Connector { get; internal set; }
        private OCRSettings OCRSettingsControl;
        public FileOCRViewModel(SettingsConnector Connector)
        {
            this.Connector = Connector;
            OCRSettingsControl = new OCRSettings(OCRDeepERVisibility, DoxiviewVisibility, true);
            // The control's bindings point at this view model, so they reach the same
            // connector-backed properties.
            OCRSettingsControl.DataContext = this;
        }
        /// <summary>
        /// There are no backing fields: every read fetches the current connector value and every
        /// write stores it at once.
        /// </summary>
        public bool Overwrite { get { return Connector.getPropertyAsBool("ocr.overwrite"); } set { Connector.setProperty("ocr.overwrite", value); } }
        public bool OpenAfterwards { get { return Connector.getPropertyAsBool("ocr.openafterwards"); } set { Connector.setProperty("ocr.openafterwards", value); } }
        public OCRSettings OCRSettings { get { return OCRSettingsControl; } set { OCRSettingsControl = value; OnPropertyChanged("OCRSettings"); } }
        public bool OCROnlyOnImagePages { get { return Connector.getPropertyAsBool("doocr.onlyonimagepages"); } set { Connector.setProperty("doocr.onlyonimagepages", value); } }
        /// <summary>
        /// Also raises a change for TrainOCRVisibility, so bindings that depend on it refresh.
        /// </summary>
        public bool LaunchDoXiviewToCorrectOCR { get { return Connector.getPropertyAsBool("doocr.launchdoxiview"); } set { Connector.setProperty("doocr.launchdoxiview", value); OnPropertyChanged("TrainOCRVisibility"); } }
        /// <summary>
        /// Writes and raises DeepERSettingsEnabled only when the value actually changes.
        /// </summary>
        public bool DeepERActive { get { return Connector.getPropertyAsBool("doocr.deeper.active"); } set { if (DeepERActive != value) { Connector.setProperty("doocr.deeper.active", value); OnPropertyChanged("DeepERSettingsEnabled"); } } }
        public bool TesseractActive { get => !DeepERActive; set => DeepERActive = !value; }
        public bool OCRDeepERVisibility { get { return Connector.getPropertyAsBool("doocr.deeper.enabled"); } }
        public bool DoxiviewVisibility { get { return Connector.getPropertyAsBool("general.doxiview.enabled"); } }
    }
    /// <summary>
    /// One recognition run for one file, driven by the batch window through the BatchJobEntry
    /// overrides.
    /// </summary>
    internal class OCRJobEntry : BatchJobEntry
    {
        private SettingsConnector Connector;
        private String FileName;
        private String Format;
        private String Password;
        private Boolean OpenAfterwards;
        /// <summary>
        /// Null until the recognition command reports success. ItemAction relies on this to choose
        /// between selecting the result and opening the folder.
        /// </summary>
        private String OutputFileName;
        public Boolean RunAsUtility;
        public OCRJobEntry(SettingsConnector Connector, String FileName, String Format, Boolean OpenAfterwards, String Password, Boolean RunAsUtility)
        {
            this.Connector = Connector;
            this.FileName = FileName;
            this.Format = Format;
            this.OpenAfterwards = OpenAfterwards;
            // A null password becomes an empty string, since it is written as a connector
            // property.
            this.Password = Password ?? "";
            this.RunAsUtility = RunAsUtility;
            // Format is the output name pattern. For example, scan_x gets .pdf appended, while
            // a.PDF is left as it is because the check ignores case.
            if (!this.Format.ToLower().EndsWith(".pdf")) this.Format += ".pdf";
        }
        public String ResultGUID = "";
        public override String Name { get { return Path.GetFileName(FileName); } }
        public override void CancelExecutor()
        {
            Connector.execute("C&IB:GUI&INTF/Cancel.Call");
        }
        public override void AfterExecution()
        {
            // Only a finished job with the viewer option opens its result. Path.Combine returns
            // OutputFileName unchanged when it is a rooted path.
            if (Status == BatchJobStatus.Completed && OpenAfterwards)
            {
                Process.Start(Path.Combine(Path.GetDirectoryName(FileName), OutputFileName));
            }
        }
        public override Boolean Executor()
        {
            if (File.Exists(FileName))
            {
                // The command reads its inputs from these properties, so they must be set before
                // execute. Each job overwrites the previous job's values.
                Connector.setProperty("pdfprocess_File_nm", FileName);
                Connector.setProperty("frmt_name2", Format);
                Connector.setProperty("pdf_sec_used_str", Password);
                if (Connector.execute("GUI_D&IALOGS:PDF_TEXTERKENNUNG:SAVE/call"))
                {
                    // On success this property carries the output path; on failure it carries the
                    // result code read below.
                    String Output = Connector.getProperty("scop.context._context.data91");

                    if (File.Exists(Output))
                    {
                        OutputFileName = Output;
                        if (this.RunAsUtility)
                        {
                            // In utility mode each result path is written to standard output.
                            Console.WriteLine(OutputFileName);
                        }

                        return true;
                    }
                }
            }
            // Every failure lands here, including a missing input file and a reported output that
            // does not exist.
            String Result = Connector.getProperty("scop.context._context.data91");
            // A result containing this marker sets the job to Canceled and returns true, so it is
            // not reported as a failure.
            if (Result.Contains("Abbruch"))
            {
                ChangeState(BatchJobStatus.Canceled);
                return true;
            }
            int ParsedResult;
            // Numeric results are error codes. 20011 and 20044 get the localized locked_error and
            // signed_error messages, read on the UI thread through Dispatcher.Invoke. Any other
            // number, such as 5, gives "Failed with error code 5".
            if (Int32.TryParse(Result, out ParsedResult))
            {
                switch (ParsedResult)
                {
                    case 20011:
                        Application.Current.Dispatcher.Invoke(() => { return JobErrorMessage = (string)PublicVoidProxyElements.Peek("locked_error"); });
                        break;
                    case 20044:
                        Application.Current.Dispatcher.Invoke(() => { return JobErrorMessage = (string)PublicVoidProxyElements.Peek("signed_error"); });
                        break;
                    default:
                        JobErrorMessage = "Failed with error code " + ParsedResult;
                        break;
                }
                return false;
            }
            JobErrorMessage = "An unknown error happened.";
            return false;
        }
        public override int GetProgress()
        {
            try
            {
                // Progress is a JSON object with total and current; current 3 of total 8 gives
                // 37.5, rounded up to 38. Blank values give 0, and any parse exception is caught
                // and also gives 0.
                JSONObject Json = JSON.Parse(Connector.getProperty("scop.context._context.data02")).AsObject;
                String Total = Json["total"].Value;
                String Current = Json["current"].Value;
                if (String.IsNullOrWhiteSpace(Total) ||
                    String.IsNullOrWhiteSpace(Current)) return 0;
                return (int)Math.Ceiling((Double.Parse(Current) / Double.Parse(Total)) * 100);
            }
            catch
            {
                return 0;
            }
        }
        public override void ItemAction()
        {
            String Directory = Path.GetDirectoryName(FileName);
            if (OutputFileName != null)
            {
                // With a known result, Explorer opens with that file selected. Otherwise only the
                // source folder opens.
                Process.Start("explorer.exe", @"/select,""" + Path.Combine(Directory, OutputFileName) + @"""");
            }
            else
            {
                Process.Start(Directory);
            }
        }
    }
    public partial class FileOCR : WindowNeo
    {
        private FileOCRViewModel VM;
        private ProxyFrameworkElement WindowTitleHandler;
        private SettingsConnector Connector;
        private List<String> Files;
        /// <summary>
        /// In utility mode the jobs print their result paths, and the batch window is created with
        /// 0 instead of 10.
        /// </summary>
        private Boolean RunAsUtility;
        private Boolean WaitingClickResolution = false;
        public String Result { get { return MacroBlock.Text; } }
        public void UpdateTitle()
        {
            Title = Connector.getProperty("pdfprocess_ProductName") + (String)PublicVoidProxyElements.Peek("general_deviders_windowtitle") + WindowTitleHandler.Content;
        }
        /// <summary>
        /// Stays true unless the click reaches the batch stage, which lets the caller tell a Cancel
        /// close from a run.
        /// </summary>
        public Boolean CanceledByUser = true;
        public FileOCR(SettingsConnector Connector, String Files, Boolean RunAsUtility)
        {
            this.Connector = Connector;
            this.Files = new List<string>(Files.Split('|'));
            this.RunAsUtility = RunAsUtility;
            InitializeComponent();
            VM = new FileOCRViewModel(Connector);
            DataContext = VM;
            MacroBlock.SetupPredefinedMacroBlock(MyMacroBlockType.OCR, Connector);
            ProxyFrameworkElement.Builder(ref WindowTitleHandler, "ProfileOCRTitle", new Action(UpdateTitle), true);
            if (this.Files.Count > 1)
            {
                MacroBlock.Text = "[$MULTIPLE]." + (String)PublicVoidProxyElements.Peek("ProfileOCRDialogTitle") + ".pdf";
            }
            else
            {
                // For one file, the extension becomes _<localized dialog title>.pdf, so scan.tiff
                // becomes scan_<title>.pdf. Non-PDF inputs therefore also get a PDF name.
                MacroBlock.Text = Path.GetFileNameWithoutExtension(this.Files[0]) + "_" + (String)PublicVoidProxyElements.Peek("ProfileOCRDialogTitle") + ".pdf";
            }
            // With the badge link off, the logo loses its hand cursor and its click handler.
            if (!Connector.getPropertyAsBool("badge_link_enabled"))
            {
                Logo.Cursor = null;
                Logo.MouseUp -= VisitBrewerMouseUp;
            }
        }
        private async void FileOCRClick(object sender, RoutedEventArgs e)
        {
            if (FeedbackUtils.FreewareFeedbackNeeded(Connector))
            {
                await ScreenOverlay.ShowScreen(this, new FreewareFeedback(new SettingsModel(Connector, "")));
            }
            // Blocks a second click while the loop awaits the password and signature overlays. The
            // finally block clears it.
            if (WaitingClickResolution) return;
            try
            {
                WaitingClickResolution = true;
                BatchProgressWindow Batch = RunAsUtility ? new BatchProgressWindow(0) : new BatchProgressWindow(10);

                foreach (String File in Files)
                {
                    String Password = null;
                    using (PasswordOverlaysUtil.DocumentResult Result = await PasswordOverlaysUtil.CreateDocumentJob(this, File))
                    {
                        if (Result.Job != null)
                        {
                            // A signed document is skipped when the user answers with Button2. A
                            // file without a job is skipped silently.
                            if (Result.Job.IsSigned() &&
                                (await DialogOverlay.ShowInformationMessage(this, String.Format((String)PublicVoidProxyElements.Peek("renew_output_signature"), Path.GetFileName(File)), (String)PublicVoidProxyElements.Peek("Yes_Re_Sign"), (String)PublicVoidProxyElements.Peek("zotero_no_btn"))) == DialogOverlayResult.Button2)
                            {
                                continue;
                            }
                            Password = Result.Password;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    Batch.AddJob(new OCRJobEntry(Connector, File, MacroBlock.Text, FileOCROpenInViewer.IsChecked ?? false, Password, RunAsUtility));

                }
                // Saving here also persists the options changed through the view model's
                // connector-backed properties. The batch runs modally only if a job was queued,
                // and the dialog closes either way.
                Visibility = Visibility.Hidden;
                CanceledByUser = false;
                ShowInTaskbar = false;
                Connector.saveGlobalConfig();
                if (Batch.RegisteredJobs > 0)
                {
                    Batch.ShowDialog();
                }
                Close();
            }
            finally
            {
                WaitingClickResolution = false;
            }
        }
        private void LaunchWeb(String token)
        {
            // A blank token opens nothing; any other token is appended to a fixed web address.
            if (!String.IsNullOrWhiteSpace(token))
            {
                Process.Start("https://www.pdfproduct.example/pdf/ocr-pdf-text-recognition/?source=PDFBrewer" + token);
            }
        }
        private void VisitBrewerMouseUp(object sender, MouseButtonEventArgs e)
        {
            LaunchWeb("webocrinfopdf");
        }
        private void OCRSettingsExpanded(object sender, RoutedEventArgs e)
        {
            // Handles both Expanded and Collapsed. It grows the fixed-height window to 600 to fit
            // the settings and returns it to the XAML height of 490.
            if (sender is System.Windows.Controls.Expander Expander)
            {
                Height = Expander.IsExpanded ? 600 : 490;
            }
        }
        /// <summary>
        /// Returns a lookup from a localization key to its string through
        /// PublicVoidProxyElements.Peek.
        /// </summary>
        public Func<String, String> TranslatorProxy
        {
            get
            {
                return (proxyFuncParam) =>
                {
                    return (String)PublicVoidProxyElements.Peek(proxyFuncParam);
                };
            }
        }
    }
}
