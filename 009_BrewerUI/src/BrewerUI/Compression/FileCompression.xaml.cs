/*
 * Turns a '|'-separated list of PDF paths into a batch of compression jobs. The constructor splits
 * the list, sets up the view model and the output-name macro block, and proposes a name. The
 * compress click opens each file through the password overlay, asks about signed ones, and queues
 * one CompressionJobEntry per accepted file with the shared name pattern and viewer choice. It
 * then saves the settings and shows the batch window modally before closing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using System.Windows.Threading;
using BrewerUI.BatchProgress;
using BrewerUI.EditorPages;
using BrewerUI.Feedback;
using BrewerUI.Localization;
using BrewerUI.Utils;
using Alvavex.UI.Neo;

namespace BrewerUI.Compression
{
    /// <summary>
    /// Interaction logic for FileCompression.xaml
    /// </summary>
    public partial class FileCompression : WindowNeo
    {
        private FileCompressionViewModel VM;
        private ProxyFrameworkElement WindowTitleHandler;
        private SettingsConnector Connector;
        private List<String> Files;
        /// <summary>
        /// The output name pattern as typed in the macro block. For several files it starts with
        /// the [$MULTIPLE] token set in the constructor.
        /// </summary>
        public String Result { get { return MacroBlock.Text; } }
        /// <summary>
        /// An unset three-state checkbox counts as false.
        /// </summary>
        public bool CompressFileOverwrite { get { return FileCompressionOverwrite.IsChecked ?? false; } }
        /// <summary>
        /// Passed as the callback when the title handler is built in the constructor.
        /// </summary>
        public void UpdateTitle()
        {
            Title = Connector.getProperty("pdfprocess_ProductName") + (String)PublicVoidProxyElements.Peek("general_deviders_windowtitle") + WindowTitleHandler.Content;
        }

        /// <summary>
        /// Stays set for the whole compress click, so a second click while overlays are awaited
        /// returns at once. The finally block resets it.
        /// </summary>
        private bool WaitingClickResolution = false;
        /// <summary>
        /// Starts true and is cleared only once a click has queued the batch and hidden the window,
        /// so closing with Cancel leaves it true.
        /// </summary>
        public bool CanceledByUser = true;

        public FileCompression(SettingsConnector Connector, String Files)
        {
            InitializeComponent();
            VM = new FileCompressionViewModel(Connector);
            DataContext = VM;
            MacroBlock.SetupPredefinedMacroBlock(MyMacroBlockType.Compression, Connector);
            this.Connector = Connector;
            this.Files = new List<string>(Files.Split('|'));
            ProxyFrameworkElement.Builder(ref WindowTitleHandler, "ProfilePDFCompressTitle", new Action(UpdateTitle), true);
            if (this.Files.Count > 1)
            {
                MacroBlock.Text = "[$MULTIPLE]." + (String)PublicVoidProxyElements.Peek("ProfilePDFCompressTitle") + ".pdf";
            }
            else
            {
                // For one file, report.pdf becomes report_<localized title>.pdf. Only the
                // extension is replaced.
                MacroBlock.Text = Path.GetFileNameWithoutExtension(this.Files[0]) + "_" + (String)PublicVoidProxyElements.Peek("ProfilePDFCompressTitle") + ".pdf";
            }
            // With the badge link off, the logo loses its hand cursor and its click handler, so it
            // no longer opens a web page.
            if (!Connector.getPropertyAsBool("badge_link_enabled"))
            {
                Logo.Cursor = null;
                Logo.MouseUp -= VisitBrewerMouseUp;
            }
        }
        private async void FileCompressionCompressClick(object sender, RoutedEventArgs e)
        {
            if (FeedbackUtils.FreewareFeedbackNeeded(Connector))
            {
                await ScreenOverlay.ShowScreen(this, new FreewareFeedback(new SettingsModel(Connector, "")));
            }
            if (WaitingClickResolution) return;
            try
            {
                WaitingClickResolution = true;
                BatchProgressWindow Batch = new BatchProgressWindow(10);
                foreach (String File in Files)
                {
                    String Password = null;
                    using (PasswordOverlaysUtil.DocumentResult Result = await PasswordOverlaysUtil.CreateDocumentJob(this, File))
                    {
                        if (Result.Job != null)
                        {
                            // A signed document is skipped when the user picks Button2, the no
                            // answer. A file for which the overlay yields no job is skipped as
                            // well.
                            if (Result.Job.IsSigned() &&
                                (await DialogOverlay.ShowInformationMessage(this, String.Format((string)PublicVoidProxyElements.Peek("confirm_company_overwrite"), Path.GetFileName(File)), (String)PublicVoidProxyElements.Peek("Yes_Re_Sign"), (String)PublicVoidProxyElements.Peek("zotero_no_btn"))) == DialogOverlayResult.Button2)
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
                    Batch.AddJob(new CompressionJobEntry(Connector, File, MacroBlock.Text, FileCompressionOpenInViewer.IsChecked ?? false, Password));
                }
                // The dialog hides and closes even if every file was skipped. The batch window
                // opens only when at least one job was queued.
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
        private void VisitBrewerMouseUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("https://www.pdfproduct.example/report?source=PDFBrewer");
        }
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            CompressionProfile PageSize;
            String Key;
            // Maps the snapped slider position (0 to 5) to a profile and then to its display
            // string. If either lookup misses, the accessible name stays unchanged.
            if (CompressionDict.SliderToCompression.TryGetValue((uint)e.NewValue, out PageSize) &&
                CompressionDict.CompressionToString.TryGetValue(PageSize, out Key))
            {
                AutomationProperties.SetName(SliderCompress, PdfCompressExpertTitleLabel.Text + ", " + Key);
                SliderCompress.Focus();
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
