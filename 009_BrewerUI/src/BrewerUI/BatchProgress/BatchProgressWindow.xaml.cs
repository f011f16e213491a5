/*
 * Runs a bottom-right progress window for batch jobs and decides when it closes. Entries are
 * queued in the window, then moved into the view model, whose collection change starts the next
 * waiting job. Each job status change comes back through the model's notify callback, which
 * repositions the window and, once every non-canceled job has completed or failed, shows the final
 * state. With no errors the window fades out after the delay unless the user has dragged it or
 * opened an item. When the window closes, it blocks until the cancellation tasks of removed jobs
 * finish.
 */
using BrewerUI.Localization;
using Alvavex.UI;
using Alvavex.UI.CommonStyle;
using Alvavex.UI.Neo;
using Neo = Alvavex.UI.Neo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace BrewerUI.BatchProgress
{
    public partial class BatchProgressWindow : Window
    {
        /// <summary>
        /// Seconds before a fully successful batch fades out; zero closes it at once.
        /// </summary>
        private int AutoCloseDelay = 10; //Units in seconds
        private BatchProgressViewModel Model;
        /// <summary>
        /// Cleared when the user drags the window, so positioning stops overriding where they put
        /// it.
        /// </summary>
        private bool RespectsInitialLocation = true;
        /// <summary>
        /// Checked when the auto-close timer fires; dragging or opening an item clears it and keeps
        /// the window open.
        /// </summary>
        private bool CompletedAutomaticClose = true;
        /// <summary>
        /// Entries not yet handed to the view model; they neither run nor show in the list until
        /// ExecuteJobs moves them.
        /// </summary>
        private Queue<BatchJobEntry> Jobs = new Queue<BatchJobEntry>();
        /// <summary>
        /// When true, AddJob moves each entry into the model right away, so it can start running
        /// without a separate ExecuteJobs call.
        /// </summary>
        public bool EarlyProcessing = true;
        /// <summary>
        /// Set once the completion state has been shown.
        /// </summary>
        internal bool IsReady;

        public BatchProgressWindow(int AutoCloseDelay = 10)
        {
            this.AutoCloseDelay = AutoCloseDelay;
            this.InitializeComponent();
            Model = new BatchProgressViewModel();
            Model.NotifyCallback += ModelNotifyCallback;
            DataContext = Model;
            MouseDown += WindowMouseDown;
            Icon = new Alvavex.UI.ImageColorSchemeConverter().Convert(null, null, R.ProductIcon, null) as ImageSource;
            // The icon is rebuilt on every theme change, and Dispatcher.Invoke runs the assignment
            // on the window's thread.
            Neo.Theme.ThemeChanged += ThemeChangedIcon;
            // Measured only once, so a later taskbar or resolution change is not picked up.
            this.InitTaskBarQuery();
        }

        private void ThemeChangedIcon(object sender, EventArgs e)
        {
            Dispatcher.Invoke(() => Icon = new Alvavex.UI.ImageColorSchemeConverter().Convert(null, null, R.ProductIcon, null) as ImageSource);
        }

        /// <summary>
        /// The amount of registered jobs until the moment
        /// </summary>
        public int RegisteredJobs { get { return Jobs.Count + Model.Jobs.Count; } }

        /// <summary>
        /// Adds a job; the process starts when ExecuteJobs is called, or at once if EarlyProcessing is set
        /// </summary>
        /// <param name="Job">A job entry</param>
        public void AddJob(BatchJobEntry Job)
        {
            Jobs.Enqueue(Job);
            if (EarlyProcessing)
            {
                // With early processing, every add flushes the whole queue, so ExecuteJobs never
                // sees more than this one entry.
                ExecuteJobs();
            }
        }
        public void ExecuteJobs()
        {
            // An empty queue goes straight to the completion display; for a model with no jobs
            // that ends in Close.
            if (Jobs.Count == 0)
            {
                JobsCompleted();
                return;
            }
            while (Jobs.Count > 0)
            {
                // Each Add raises the model's collection change, which subscribes to the entry and
                // runs a job check that starts a waiting job if none is in progress.
                Model.Jobs.Add(Jobs.Dequeue());
            }
        }

        public ObservableCollection<BatchJobEntry> PeekJobs()
        {
            return Model.Jobs;
        }

        private double TaskBarHeight;
        private void InitTaskBarQuery()
        {
            // PrimaryScreenHeight is in WPF units and the Forms screen bounds are in device
            // pixels; the ratio converts the taskbar height. For example, 1080 units over 1620
            // pixels gives 0.667, so a 72-pixel taskbar becomes 48 units.
            double NtVirtualX = SystemParameters.PrimaryScreenHeight;
            int RealResolution = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            double Factor = NtVirtualX / RealResolution;
            this.TaskBarHeight = RealResolution - System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
            this.TaskBarHeight = this.TaskBarHeight * Factor;
        }

        private bool FirstActivation;
        private void ModelNotifyCallback(object sender, PropertyChangedEventArgs e)
        {
            // JobsCount leaves out canceled jobs, so with 4 jobs, 1 canceled, 2 completed and 1
            // failed, 2 + 1 == 3 finishes the batch.
            if (Model.JobsCompleted + Model.JobsError == Model.JobsCount)
            {
                JobsCompleted();
            }
            // Repositions on every notification because the height can change when titles or list
            // contents change.
            SetWindowPosition();
        }

        private void JobsCompleted()
        {
            IsReady = true;
            // With no errors, the success mark appears and the list collapses; with any error, the
            // list is expanded so the failed entries stay visible.
            if (Model.JobsError == 0)
            {
                BatchProgressTitle.Text = R.Core.BatchJobsCompleted;
                BatchProgressSuccess.Visibility = Visibility.Visible;
                ShowMoreCheckBox.IsChecked = false;
            }
            else
            {
                if (Model.JobsError == Model.JobsCount)
                    BatchProgressTitle.Text = R.Core.BatchJobsAllErrors;
                else
                    BatchProgressTitle.Text = R.Core.BatchJobsSomeErrors;
                ShowMoreCheckBox.IsChecked = true;
            }
            CheckBoxExtensions.SetCloseButtonDropdown(ShowMoreCheckBox, true);
            FlashWindow.Flash(this, uint.MaxValue);
            // A batch whose jobs were all canceled or removed closes immediately, without the
            // fade.
            if (Model.JobsCount == 0)
            {
                Close();
                return;
            }
            // Only a batch with no errors closes itself; otherwise the window stays until the user
            // closes it.
            if (Model.JobsError == 0)
            {
                if (AutoCloseDelay == 0)
                {
                    CloseWindow();
                }
                else
                {
                    // The timer is local; the tick handler stops it through the sender, so it
                    // fires only once.
                    DispatcherTimer TemporalCounter = new DispatcherTimer();
                    TemporalCounter.Tick += new EventHandler(DispatcherTimerTick);
                    TemporalCounter.Interval = new TimeSpan(0, 0, AutoCloseDelay);
                    TemporalCounter.Start();
                }
            }
        }
        private void DispatcherTimerTick(object sender, EventArgs e)
        {
            (sender as DispatcherTimer).Stop();
            if (CompletedAutomaticClose)
            {
                CloseWindow();
            }
        }

        private void CloseWindow()
        {
            // Hooking the closing handler first makes this close fade out instead of vanishing.
            this.Closing += this.WindowClosingAnimation;
            Close();
        }

        private void WindowClosingAnimation(object sender, CancelEventArgs e)
        {
            // The handler unhooks itself and cancels the first close, so the Close called after
            // the one-second fade to zero opacity goes through.
            this.Closing -= this.WindowClosingAnimation;
            e.Cancel = true;
            DoubleAnimation DA = new DoubleAnimation(0, TimeSpan.FromSeconds(1));
            DA.Completed += (s, _) => { this.Close(); };
            this.BeginAnimation(OpacityProperty, DA);
        }

        private void WindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
                RespectsInitialLocation = false;
                CompletedAutomaticClose = false;
            }
        }

        /// <summary>
        /// Once all jobs are finished the checkbox acts as a close button; before that, toggling
        /// the list changes the height, so the window is re-anchored.
        /// </summary>
        private void ShowMoreCheckBoxClick(object sender, RoutedEventArgs e)
        {
            if (Model.JobsCompleted + Model.JobsError == Model.JobsCount)
            {
                Close();
            }
            else
            {
                SetWindowPosition();
            }
        }

        private void WindowActivated(object sender, EventArgs e)
        {
            // The first activation places the window because its actual size is only known then;
            // later activations just stop the taskbar flashing.
            if (!FirstActivation)
            {
                FirstActivation = true;
                SetWindowPosition();
            }
            else
            {
                FlashWindow.StopFlash(this);
            }
        }

        private void SetWindowPosition()
        {
            //As the height of the windows may change, SnapLayouts causes the window to often overlap the taskbar area
            //This method avoids that the window may get moved regardless the initial settings
            if (RespectsInitialLocation)
            {
                this.UpdateLayout();
                // Anchors the bottom edge 5 units above the taskbar. Example: 1080 − 40 − 200
                // (height) − 5 = 835. UpdateLayout just before this makes ActualHeight current.
                this.Top = SystemParameters.PrimaryScreenHeight - this.TaskBarHeight - ActualHeight - 5;
                this.Left = SystemParameters.PrimaryScreenWidth - ActualWidth - 5;
            }
        }

        private void ItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock TB = sender as TextBlock;
            if (TB != null)
            {
                // Opening an item's result cancels auto-close so the window does not fade while
                // the user works with it.
                BatchJobEntry BJE = (TB.DataContext as BatchJobEntry);
                if (BJE != null)
                {
                    CompletedAutomaticClose = false;
                    BJE.ItemAction();
                }
            }
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Blocks the UI thread until the cancellation tasks collected from removed jobs have
            // completed.
            Neo.Theme.ThemeChanged -= ThemeChangedIcon;
            Task.WaitAll(Model.PendingTasks.ToArray());
        }
    }
}
