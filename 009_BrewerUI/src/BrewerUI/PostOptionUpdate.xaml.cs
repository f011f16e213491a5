/*
 * Shows the result of an update check held by a settings connector and drives the download of the
 * new version. The control binds to a view model that reads the update response properties from
 * the connector. The view model is set up either in the constructor or later through LazyLoad.
 * StartDownload runs the connector's download command on a worker task while a second task polls
 * progress every 200 ms and pushes it onto the progress widgets. The change log is turned into
 * styled runs by a small parser in which '*', '~' and '_' toggle bold, italic and underline.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Threading.Tasks;
using MahApps.Metro.Controls;
using System.Windows;

namespace BrewerUI
{
    /// <summary>
    /// Each property reads its value from the connector when it is read, so it shows what the
    /// connector holds then and is not a snapshot taken at construction.
    /// </summary>
    class PostOptionUpdateViewModel : ViewModelBase
    {
        private SettingsConnector connector_;

        public PostOptionUpdateViewModel(SettingsConnector connector)
        {
            connector_ = connector;
            connector_.getProperty("update:response:newversion");
        }

        public String NewVersion
        {
            get { return connector_.getProperty("update:response:newversion"); }
        }

        public String CurrentVersion
        {
            get { return connector_.getPlainVersion(); }
        }

        public String DownloadLink
        {
            get { return connector_.getProperty("update:response:downloadlink"); }
        }

        public String ChangeLog
        {
            // Trimmed so that whitespace around the response does not become leading or trailing
            // text in the parsed change log.
            get { return connector_.getProperty("update:response:changelog").Trim(); }
        }

        public String MSIParams
        {
            get { return connector_.getProperty("update:response:msiparams"); }
        }

        public String MessageDownloadGUI
        {
            get { return connector_.getProperty("update:response:messagedownloadgui"); }
        }

        public int DownloadSize
        {
            get { return connector_.getPropertyAsNumber("update:response:downloadsize"); }
        }
    }

    public partial class PostOptionUpdate : UserControl
    {
        private PostOptionUpdateViewModel VM;

        public PostOptionUpdate(SettingsConnector connector)
        {
            VM = new PostOptionUpdateViewModel(connector);
            // The data context is set before InitializeComponent so the bindings find the view
            // model when the markup loads.
            this.DataContext = VM;

            InitializeComponent();
        }

        /// <summary>
        /// Leaves VM unset, so SimpleRichTextConverter does nothing until LazyLoad runs.
        /// </summary>
        public PostOptionUpdate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the view model after construction for a control made with the parameterless
        /// constructor. It also collapses the title and the progress widgets, so they stay hidden
        /// until a download starts.
        /// </summary>
        public void LazyLoad(SettingsConnector connector)
        {
            this.PostOptionsUpdateTitle.Visibility = System.Windows.Visibility.Collapsed;

            VM = new PostOptionUpdateViewModel(connector);
            this.DataContext = VM;
            this.TheProgressBar.Visibility = System.Windows.Visibility.Collapsed;
            this.TheProgressLabel.Visibility = System.Windows.Visibility.Collapsed;
            this.TheDownloadSpeed.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Collapses the progress widgets at once, then sends the stop command on a worker task so
        /// the UI thread is not blocked while the connector handles it.
        /// </summary>
        public static async Task StopDownload(PostOptionUpdate UpdateControl, SettingsConnector Connector)
        {
            // Hide Progress
            UpdateControl.TheProgressBar.Visibility = System.Windows.Visibility.Collapsed;
            UpdateControl.TheProgressLabel.Visibility = System.Windows.Visibility.Collapsed;
            UpdateControl.TheDownloadSpeed.Visibility = System.Windows.Visibility.Collapsed;
            await Task.Factory.StartNew(() => Connector.execute("stopdownload"));
        }

        public static async Task StartDownload(PostOptionUpdate UpdateControl, SettingsConnector Connector)
        {
            UpdateControl.TheProgressBar.Visibility = System.Windows.Visibility.Visible;
            UpdateControl.TheProgressLabel.Visibility = System.Windows.Visibility.Visible;
            UpdateControl.TheDownloadSpeed.Visibility = System.Windows.Visibility.Visible;

            // The download command runs on a worker task, and its completion is what ends the
            // polling loop in UpdateProgressAsync.
            Task<bool> UpdateDownloadTask = Task.Factory.StartNew(() => Connector.execute("updatedownload"));
            Task UpdateProgress = Task.Run(() => UpdateProgressAsync(UpdateDownloadTask, UpdateControl, Connector));

            await Task.WhenAll(new Task[] { UpdateDownloadTask, UpdateProgress });
        }

        /// <summary>
        /// Runs off the UI thread, so every widget change is queued on the widget's dispatcher at
        /// background priority instead of being set directly.
        /// </summary>
        private static async Task UpdateProgressAsync(Task DownloadTask, PostOptionUpdate UpdateControl, SettingsConnector Connector)
        {
            while (!DownloadTask.IsCompleted)
            {
                await Task.Delay(200);
                // Values are read into locals before queueing, so each queued update shows this
                // round's reading.
                int progress = Connector.getPropertyAsNumber("update:response:downloadprogress");
                string downloadSpeed = Connector.getProperty("update:response:downloadspeed");
                UpdateControl.TheProgressBar.BeginInvoke(() => UpdateControl.TheProgressBar.Value = progress, System.Windows.Threading.DispatcherPriority.Background);
                UpdateControl.TheProgressLabel.BeginInvoke(() => UpdateControl.TheProgressLabel.Text = progress + "%", System.Windows.Threading.DispatcherPriority.Background);
                UpdateControl.TheDownloadSpeed.BeginInvoke(() => UpdateControl.TheDownloadSpeed.Text = downloadSpeed, System.Windows.Threading.DispatcherPriority.Background);
            }
            // Once the download task ends, the bar is set to 0 if the connector reports the
            // download as aborted and to 100 otherwise, and both labels are cleared.
            UpdateControl.TheProgressBar.BeginInvoke(() => UpdateControl.TheProgressBar.Value = Connector.getPropertyAsBool("update:response:downloadaborted") ? 0 : 100, System.Windows.Threading.DispatcherPriority.Background);
            UpdateControl.TheProgressLabel.BeginInvoke(() => UpdateControl.TheProgressLabel.Text = "", System.Windows.Threading.DispatcherPriority.Background);
            UpdateControl.TheDownloadSpeed.BeginInvoke(() => UpdateControl.TheDownloadSpeed.Text = "", System.Windows.Threading.DispatcherPriority.Background);
        }

        // Simple Rich Text Conversion

        Inline GetInlineString(string value, bool isBold, bool isItalic, bool isUnderlined)
        {
            var weight = isBold ? FontWeights.Bold : FontWeights.Regular;
            var style = isItalic ? FontStyles.Italic : FontStyles.Normal;
            var decoration = isUnderlined ? TextDecorations.Underline : null;

            return new Run(value)
            {
                FontWeight = weight,
                TextDecorations = decoration,
                FontStyle = style
            };
        }

        /// <summary>
        /// When c equals token, flushes the buffer as a run styled by the flags passed in, empties
        /// the buffer, flips tokenFlag and returns true. Any other character returns false and
        /// changes nothing. The style flags are passed by value before the flip, so the flushed
        /// text keeps the style it was collected under.
        /// </summary>
        bool TokenUpdate(char c, char token, ref bool tokenFlag, ref TextBlock textBlock, ref string buffer,
            bool isBold, bool isItalic, bool isUnderlined)
        {
            if (c == token)
            {
                if (tokenFlag)
                {
                    textBlock.Inlines.Add(GetInlineString(buffer, isBold, isItalic, isUnderlined));
                    buffer = "";
                    tokenFlag = false;
                }
                else
                {
                    textBlock.Inlines.Add(GetInlineString(buffer, isBold, isItalic, isUnderlined));
                    buffer = "";
                    tokenFlag = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// For "a*b*c", 'a' is flushed plain at the first '*', which turns bold on. 'b' is flushed
        /// bold at the second '*', which turns bold off. 'c' is added plain after the loop.
        /// </summary>
        public void SimpleRichTextConverter(TextBlock textBlock)
        {
            if (this.VM == null)
                return;
            var text = this.VM.ChangeLog;
            // Clears any Text value so the runs added below are the block's only content.
            textBlock.ClearValue(TextBlock.TextProperty);
            string buffer = "";
            bool bold = false;
            bool italic = false;
            bool underlined = false;

            if (!string.IsNullOrWhiteSpace(text))
            {
                //parse the string and update the bold for the particular run.

                foreach (var ch in text)
                {
                    // The && chain stops at the first matching marker, so a character is either
                    // treated as a marker or appended to the buffer, never both.
                    if (
                        !TokenUpdate(ch, '*', ref bold, ref textBlock, ref buffer, bold, italic, underlined)
                        && !TokenUpdate(ch, '~', ref italic, ref textBlock, ref buffer, bold, italic, underlined)
                        && !TokenUpdate(ch, '_', ref underlined, ref textBlock, ref buffer, bold, italic, underlined)
                        )
                    {
                        //normal char. So add it to the buffer.
                        buffer += ch;
                    }
                }

                //now add what ever is left in the buffer to the text block and flush it.
                if (!string.IsNullOrWhiteSpace(buffer))
                {
                    // Leftover text gets default styling and is skipped if it is only whitespace.
                    textBlock.Inlines.Add(new Run(buffer));
                }
            }
        }


        private void TextBlockDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        private void ChangeLogMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the change log web page through the shell when the user clicks it.
            System.Diagnostics.Process.Start("https://updates.vendor.example/pdfbrewer/redirect.php?page=changelog");
        }
    }
}
