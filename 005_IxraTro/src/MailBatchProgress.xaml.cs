/*
 * Shows a background batch's progress: it starts the worker once the window has loaded, shows the
 * counts SetProgress is given, and closes when the worker completes or cancel is pressed.
 */
using AddinRibbon.Utils;
using System.ComponentModel;
using System.Resources;
using System.Windows;

namespace IxraTro
{
    public partial class MailBatchProgress : Window
    {
        private readonly BackgroundWorker Worker;
        private readonly string MessageFormat;

        public bool WindowClosed { get; internal set; }

        public MailBatchProgress(ResourceManager Manager, BackgroundWorker Worker)
        {
            this.Worker = Worker;
            // Falls back to a built-in format if the resource is missing; {0} takes the current
            // count and {1} the total.
            MessageFormat = Manager.GetString("MailBatchProgressProgressLabel") ?? "Processing key {0} of {1}";

            InitializeComponent();

            ButtonCancel.Content = Manager.GetString("MailBatchProgressCancel");
            Worker.RunWorkerCompleted += WorkerCompleted;
            Loaded += (a, b) => Worker.RunWorkerAsync();
        }

        public void SetProgress(int Current, int Total)
        {
            // With 3 and 10, the fallback label reads Processing key 3 of 10 and the bar fills
            // three tenths.
            ProgressLabel.Text = string.Format(MessageFormat, Current, Total);
            ProgressBar.Maximum = Total;
            ProgressBar.Value = Current;
            ProgressBarStep.Visibility = Visibility.Visible;
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.Invoke(() => Close());
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // Unhooking first stops a later completion from calling Close on a window that is
            // already closing; WindowClosed then tells the caller the window is gone.
            Worker.RunWorkerCompleted -= WorkerCompleted;
            WindowClosed = true;
        }

        private void WindowSourceInitialized(object sender, System.EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }
    }
}
