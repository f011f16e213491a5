/*
 * Runs a BackgroundWorker behind a progress window and closes the window when the work ends. The
 * constructor wires the progress and completion handlers, but the worker is started only in
 * Loaded, when the window handle exists. On completion the window stays up for at least 1.5
 * seconds, then an optional success or failure message is held for another 1.5 seconds before
 * closing. Cancel, from a button or a command binding, asks the worker to stop.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AddinRibbon.Native;
using AddinRibbon.Utils;
using App.Strings;


namespace AddinRibbon.Dialogs
{
    public partial class ProgressDialog : Window
    {
        /// <summary>
        /// Lower bound for how long the window stays visible, and also how long a final result
        /// message is held.
        /// </summary>
        private const int MinimumShowMilliSeconds = 1500;
        private readonly BackgroundWorker _backgroundWorker;
        private readonly System.Resources.ResourceManager _resourceManager;
        private DateTime _startTime;
        private readonly Func<bool> _hadSuccess;
        private readonly string _successMessage;
        private readonly string _failMessage;

        /// <summary>
        /// HadSuccess is queried only after the work ends. A null delegate skips the result
        /// message, and so does a null message for the outcome it returns.
        /// </summary>
        public ProgressDialog(System.Resources.ResourceManager Manager, BackgroundWorker Worker, string Message,
            Func<bool> HadSuccess = null, string SuccessMessage = null, string FailMessage = null, bool isCancelable = false)
        {
            DataContext = this;

            _resourceManager = Manager;
            _hadSuccess = HadSuccess;
            _successMessage = SuccessMessage;
            _failMessage = FailMessage;

            _backgroundWorker = Worker;

            InitializeComponent();

            CancelButton.Visibility = isCancelable ? Visibility.Visible : Visibility.Collapsed;
            MessageTextBlock.Text = Message;
            ProgressImage.Source = BitmapConverter.ToBitmapImage((System.Drawing.Bitmap) Manager.GetObject(StringTable.dO()));
            ((Storyboard) FindResource(StringTable.@do())).Begin();

            //enable progress bar
            if (Worker.WorkerReportsProgress)
            {
                ProgressBar.Visibility = Visibility.Visible;
                // Indeterminate until the first progress report switches it to a percentage.
                ProgressBar.IsIndeterminate = true;
                Worker.ProgressChanged += Worker_ProgressChanged;
            }

            Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

            // A DialogBackgroundWorker gets this window's handle and dispatcher before its work
            // begins.
            Loaded += (s, e) =>
            {
                if (Worker is DialogBackgroundWorker dlgWorker)
                {
                    dlgWorker.DialogHwnd = new WindowInteropHelper(this).Handle;
                    dlgWorker.Dispatcher = Dispatcher;
                }

                _startTime = DateTime.Now;
                Worker.RunWorkerAsync();
            };
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                ProgressBar.IsIndeterminate = false;
                ProgressBar.Value = e.ProgressPercentage;
            }));
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If the work took 400 ms, the thread sleeps the remaining 1100 ms; at 1500 ms or more
            // it does not sleep at all.
            var showTime = DateTime.Now - _startTime;

            //wait until progress dialog is visible for at least <MinimumShowMilliSeconds>
            if (showTime.TotalMilliseconds < MinimumShowMilliSeconds)
                Thread.Sleep(MinimumShowMilliSeconds - (int) Math.Round(showTime.TotalMilliseconds));

            if (_hadSuccess != null)
            {
                bool succesfull = _hadSuccess();

                if (succesfull && _successMessage != null)
                    ShowMessage(_successMessage, StringTable.dP());
                else if (!succesfull && _failMessage != null)
                    ShowMessage(_failMessage, StringTable.Text152());
            }


            Dispatcher.Invoke(new Action(() =>
            {
                Close();
            }));
        }

        /// <summary>
        /// Swaps the animated icon and text for a result icon and message, recentres the window
        /// over its owner because the new text may change its size, then holds the thread for
        /// MinimumShowMilliSeconds.
        /// </summary>
        private void ShowMessage(string Message, string IconName)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                ((Storyboard) FindResource(StringTable.@do())).Stop();
                ProgressImage.Source = BitmapConverter.ToBitmapImage((System.Drawing.Bitmap) _resourceManager.GetObject(IconName));
                MessageTextBlock.Text = Message;

                // Forces a layout pass so the window's new size is in place before its rectangle
                // is read.
                UpdateLayout();

                //after first pass to find needed size: move window to center
                var wih = new WindowInteropHelper(this);
                WindowsUtils.RECT pRectParent, pRectChild;
                if (wih.Owner != IntPtr.Zero &&
                    WindowsUtils.GetWindowRect(wih.Owner, out pRectParent) &&
                    WindowsUtils.GetWindowRect(wih.Handle, out pRectChild))
                {
                    // Example: owner at left 100 with width 800 and a child 300 wide gives 100 +
                    // 250 = 350; a negative result is clamped to 0.
                    var newX = (int) Math.Max(0, pRectParent.Left + (pRectParent.Width - pRectChild.Width) / 2);
                    var newY = (int) Math.Max(0, pRectParent.Top + (pRectParent.Height - pRectChild.Height) / 2);
                    // Move only: size, Z order and activation are kept.
                    var uFlags = WindowsUtils.SetWindowPosFlags.SWP_NOACTIVATE |
                                 WindowsUtils.SetWindowPosFlags.SWP_NOCOPYBITS |
                                 WindowsUtils.SetWindowPosFlags.SWP_NOSIZE | WindowsUtils.SetWindowPosFlags.SWP_NOZORDER;

                    //relocate
                    WindowsUtils.SetWindowPos(wih.Handle, 0, newX, newY, 0, 0, uFlags);
                }
            }));

            // Lets the dispatcher process layout and render work so the message is drawn before
            // the thread is held.
            Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
            Thread.Sleep(MinimumShowMilliSeconds);
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CancelOperation();
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }


        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            CancelOperation();
        }

        private void CancelOperation()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // Unhooking ProgressChanged stops later reports from updating the bar after
                // cancelling.
                _backgroundWorker.ProgressChanged -= Worker_ProgressChanged;
                CancelButton.Visibility = Visibility.Collapsed;
                // The current grid width is pinned before the message changes, so the new text
                // does not resize the dialog.
                var gridWidth = ContentGrid.ActualWidth;
                MessageTextBlock.Text = _resourceManager.GetString(StringTable.dQ());
                ContentGrid.Width = gridWidth;
                // CancelAsync only requests a stop; the completion handler still runs when the
                // worker finishes and closes the window.
                _backgroundWorker.CancelAsync();
            }));
        }

    }
}
