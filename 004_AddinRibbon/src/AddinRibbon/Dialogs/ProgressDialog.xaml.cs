/*
 * Shows a window with a spinning gear, an optional progress bar and an optional cancel button, and
 * starts a BackgroundWorker once that window has loaded. The constructor hooks the worker's
 * events. The Loaded handler records the start time and runs the worker. When the worker
 * completes, the window stays up for at least 1.5 seconds. It may then show a success or failure
 * message with its own icon for another 1.5 seconds before closing. Cancelling only requests
 * cancellation; the completion handler still does the closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AddinRibbon.Utils;

namespace AddinRibbon.Dialogs
{
    /// <summary>
    /// Takes in a BackgroundWorker and a text sting, displays a progress dialog while the worker is executing.
    /// </summary>
    public partial class ProgressDialog : Window
    {
        /// <summary>
        /// Minimum time in milliseconds the window stays up after the worker starts, and also how
        /// long a result message stays visible.
        /// </summary>
        private const int MinDisplayTimeMillis = 1500;
        private readonly BackgroundWorker Worker;
        private readonly ResourceManager Manager;
        /// <summary>
        /// Set in Loaded just before RunWorkerAsync; WorkerCompleted measures the elapsed display
        /// time from it.
        /// </summary>
        private DateTime StartTime;
        /// <summary>
        /// Optional check run after the worker finishes; when null, neither SuccessMessage nor
        /// FailMessage is ever shown.
        /// </summary>
        private readonly Func<bool> HadSuccess;
        private readonly string SuccessMessage;
        private readonly string FailMessage;

        public ProgressDialog(ResourceManager Manager, BackgroundWorker Worker, string Message, Func<bool> HadSuccess = null, string SuccessMessage = null, string FailMessage = null, bool isCancelable = false)
        {
            DataContext = this;
            this.Manager = Manager;
            this.HadSuccess = HadSuccess;
            this.SuccessMessage = SuccessMessage;
            this.FailMessage = FailMessage;
            this.Worker = Worker;
            InitializeComponent();
            ButtonCancel.Visibility = isCancelable ? Visibility.Visible : Visibility.Collapsed;
            ProgressMessage.Text = Message;
            GearImage.Source = BitmapHelper.BitmapImageFactory((Bitmap)Manager.GetObject("GearImageIcon"));
            ((System.Windows.Media.Animation.Storyboard)FindResource("RotateAnimation")).Begin();
            // The bar starts indeterminate and turns into a percentage bar on the first
            // ProgressChanged report.
            if (Worker.WorkerReportsProgress)
            {
                TheProgress.Visibility = Visibility.Visible;
                TheProgress.IsIndeterminate = true;
                Worker.ProgressChanged += WorkerProgressChanged;
            }
            // Subscribed before Loaded starts the worker, so completion cannot be raised before
            // this handler is attached.
            Worker.RunWorkerCompleted += WorkerCompleted;
            // Work starts only after the window is loaded, so the native handle exists for
            // WindowInteropHelper and the dialog is already on screen.
            Loaded += (a, b) =>
            {
                DialogBackgroundWorker workerAsDialogWorker = Worker as DialogBackgroundWorker;
                if (workerAsDialogWorker != null)
                {
                    // A DialogBackgroundWorker gets the dialog's native handle and dispatcher
                    // before it runs.
                    workerAsDialogWorker.DialogHwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                    workerAsDialogWorker.Dispatcher = Dispatcher;
                }
                StartTime = DateTime.Now;
                Worker.RunWorkerAsync();
            };
        }

        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Invoke runs the update on the window's thread whichever thread raised the report.
            Dispatcher.Invoke(() =>
            {
                TheProgress.IsIndeterminate = false;
                TheProgress.Value = e.ProgressPercentage;
            });
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            TimeSpan timeSpan = DateTime.Now - StartTime;
            if (timeSpan.TotalMilliseconds < MinDisplayTimeMillis)
            {
                // Example: a worker that finishes in 400 ms leaves the window up another 1100 ms.
                HoldOnScreen(MinDisplayTimeMillis - (int)Math.Round(timeSpan.TotalMilliseconds));
            }
            if (HadSuccess != null)
            {
                // HadSuccess is called once. A success with no SuccessMessage, or a failure with
                // no FailMessage, adds no extra display time.
                bool wasSuccessful = HadSuccess();
                if (wasSuccessful && SuccessMessage != null)
                {
                    DisplayResult(SuccessMessage, "CheckMarkIcon");
                }
                else if (!wasSuccessful && FailMessage != null)
                {
                    DisplayResult(FailMessage, "XOutlineIcon");
                }
            }
            // Close goes through the Dispatcher so it runs on the window's thread.
            Dispatcher.Invoke(() =>
            {
                Close();
            });
        }

        private void DisplayResult(string Message, string ImageResource)
        {
            // Stops the gear, swaps in the result icon and text, then re-centres the window on its
            // owner.
            Dispatcher.Invoke(() =>
            {
                ((System.Windows.Media.Animation.Storyboard)FindResource("RotateAnimation")).Stop();
                GearImage.Source = BitmapHelper.BitmapImageFactory((Bitmap)Manager.GetObject(ImageResource));
                ProgressMessage.Text = Message;
                // Forces layout of the new message so the window rectangle read below reflects it.
                UpdateLayout();
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
                WindowsUtils.RECT parent;
                WindowsUtils.RECT me;
                if ((helper.Owner != IntPtr.Zero)
                    && WindowsUtils.GetWindowRect(helper.Owner, out parent)
                    && WindowsUtils.GetWindowRect(helper.Handle, out me))
                {
                    // Center this window on the parent window, clamping the upper-left corner to the screen.
                    int x = Math.Max(0, parent.Left + ((parent.Width - me.Width) / 2));
                    // Example: parent Top 50 and Height 600 with a dialog Height 200 gives y = 50
                    // + 200 = 250; a dialog taller than a parent at the top of the screen clamps
                    // to 0.
                    int y = Math.Max(0, parent.Top + ((parent.Height - me.Height) / 2));
                    const WindowsUtils.SetWindowPosFlags flags = WindowsUtils.SetWindowPosFlags.SWP_NOACTIVATE |
                                                                 WindowsUtils.SetWindowPosFlags.SWP_NOCOPYBITS |
                                                                 WindowsUtils.SetWindowPosFlags.SWP_NOSIZE |
                                                                 WindowsUtils.SetWindowPosFlags.SWP_NOZORDER;
                    // The flags make this call only move the window, keeping its size, z-order and
                    // activation unchanged.
                    WindowsUtils.SetWindowPos(helper.Handle, IntPtr.Zero, x, y, 0, 0, flags);
                }
            });
            // The result stays up for the full minimum time before WorkerCompleted goes on to
            // close the window.
            HoldOnScreen(MinDisplayTimeMillis);
        }

        /// <summary>
        /// On the dialog's thread (where RunWorkerCompleted is raised when the worker was started
        /// from Loaded) this waits in a nested frame, so the window goes on rendering; elsewhere it
        /// sleeps.
        /// </summary>
        private void HoldOnScreen(int Millis)
        {
            // Off the window's thread, sleeping blocks only that thread.
            if (!Dispatcher.CheckAccess())
            {
                Thread.Sleep(Millis);
                return;
            }
            // The frame runs until the timer callback clears Continue, and the timer stops itself
            // so it fires once.
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(Millis), System.Windows.Threading.DispatcherPriority.Normal, (s, a) =>
            {
                ((System.Windows.Threading.DispatcherTimer)s).Stop();
                frame.Continue = false;
            }, Dispatcher);
            // Returns only after the timer fires, pumping messages meanwhile so the window keeps
            // drawing.
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            Cancel();
        }

        private void CloseCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Only requests cancellation; the window closes later in WorkerCompleted when the worker
        /// actually ends.
        /// </summary>
        private void Cancel()
        {
            Dispatcher.Invoke(() =>
            {
                // Later progress reports no longer move the bar while cancellation is pending.
                Worker.ProgressChanged -= WorkerProgressChanged;
                ButtonCancel.Visibility = Visibility.Collapsed;
                double width = GridContent.ActualWidth;
                ProgressMessage.Text = Manager.GetString("Canceling");
                GridContent.Width = width; // Hold width constant so there is no layout change on small text change
                Worker.CancelAsync();
            });
        }

        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            // Runs once the native window exists, which is when the icon can be removed.
            IconHelper.RemoveIcon(this);
        }
    }
}
