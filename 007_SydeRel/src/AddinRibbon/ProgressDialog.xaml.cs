/*
 * Shows a spinning gear and a message while a caller-supplied BackgroundWorker runs, then closes
 * itself. The constructor starts the worker, so the caller must attach DoWork beforehand and pass
 * an idle worker. When the worker completes, the dialog waits until it has been visible for at
 * least three seconds, may show a success or failure message for three more seconds, and then
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace AddinRibbon
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    public partial class ProgressDialog : Window
    {
        /// <summary>
        /// Minimum time the dialog stays visible, and also how long a result message stays shown.
        /// </summary>
        private const int MinDisplayTimeSeconds = 3;

        private ResourceManager Manager;
        private DateTime StartTime;

        /// <summary>
        /// Asked after the worker finishes to choose the result message; when null, no result is
        /// shown.
        /// </summary>
        private Func<bool> HadSuccess;
        private string SuccessMessage;
        private string FailMessage;

        public ProgressDialog(ResourceManager Manager, BackgroundWorker Worker, string Message,
            Func<bool> HadSuccess = null, string SuccessMessage = null, string FailMessage = null)
        {
            DataContext = this;
            this.Manager = Manager;
            this.HadSuccess = HadSuccess;
            this.SuccessMessage = SuccessMessage;
            this.FailMessage = FailMessage;

            InitializeComponent();
            ProgressMessage.Text = Message;
            GearImage.Source = BitmapImageFactory(Manager.GetObject("gear_progress") as Bitmap);
            
            (FindResource("SpinStoryboard") as System.Windows.Media.Animation.Storyboard).Begin();

            Worker.RunWorkerCompleted += WorkerCompleted;

            // Taken just before the worker starts, so the minimum-time check measures from launch.
            StartTime = DateTime.Now;
            Worker.RunWorkerAsync();
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            TimeSpan DisplayedTime = DateTime.Now - StartTime;
            // Example: 1.2 s elapsed rounds to 1, so it sleeps 2000 ms; 2.6 s rounds to 3, so it
            // sleeps 0 ms.
            if(DisplayedTime.TotalSeconds < MinDisplayTimeSeconds)
                System.Threading.Thread.Sleep((MinDisplayTimeSeconds - (int)Math.Round(DisplayedTime.TotalSeconds)) * 1000);

            if(HadSuccess != null)
            {
                bool Success = HadSuccess();
                // A result appears only when the matching message is non-null; otherwise the
                // dialog closes straight away.
                if (Success && SuccessMessage != null)
                {
                    DisplayResult(SuccessMessage, "success");
                }
                else if (!Success && FailMessage != null)
                {
                    DisplayResult(FailMessage, "error");
                }
            }

            this.Dispatcher.Invoke(new Action(() => Close()));
        }

        /// <summary>
        /// Replaces the spinner with a static result image and text on the UI thread, recentres the
        /// dialog, then blocks the calling thread for the minimum time so WorkerCompleted closes
        /// the dialog only afterwards.
        /// </summary>
        private void DisplayResult(string Message, string ImageResource)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                //Stop Animation
                (FindResource("SpinStoryboard") as System.Windows.Media.Animation.Storyboard).Stop();

                GearImage.Source = BitmapImageFactory(Manager.GetObject(ImageResource) as Bitmap);
                ProgressMessage.Text = Message;

                //Reposition to be centered in Parent Window

                this.UpdateLayout();
                WindowInteropHelper mywih = new WindowInteropHelper(this);
                WindowsUtils.RECT parentrect;
                WindowsUtils.RECT myrect;
                if (mywih.Owner != IntPtr.Zero && WindowsUtils.GetWindowRect(mywih.Owner, out parentrect) && WindowsUtils.GetWindowRect(mywih.Handle, out myrect))
                {
                    // Example: owner Left 100 and Width 800 with a dialog Width of 200 gives X
                    // 400; Math.Max keeps the position from going left of or above the screen
                    // origin.
                    int Xpos = (int)Math.Max(0, parentrect.Left + (parentrect.Width - myrect.Width) / 2);
                    int Ypos = (int)Math.Max(0, parentrect.Top + (parentrect.Height - myrect.Height) / 2);

                    WindowsUtils.SetWindowPosFlags flags = WindowsUtils.SetWindowPosFlags.SWP_NOACTIVATE
                        | WindowsUtils.SetWindowPosFlags.SWP_NOCOPYBITS
                        | WindowsUtils.SetWindowPosFlags.SWP_NOSIZE
                        | WindowsUtils.SetWindowPosFlags.SWP_NOZORDER;
                    WindowsUtils.SetWindowPos(mywih.Handle, 0, Xpos, Ypos, 0, 0, flags);
                }
            }));
            // Lets the dispatcher process layout and render work so the message is drawn before
            // the thread is held.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { }));
            System.Threading.Thread.Sleep(MinDisplayTimeSeconds * 1000);
        }

        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }

        public BitmapImage BitmapImageFactory(Bitmap Source)
        {
            BitmapImage Image = new BitmapImage();
            using (MemoryStream Stream = new MemoryStream())
            {
                Source.Save(Stream, ImageFormat.Png);

                Stream.Position = 0;
                Image.BeginInit();
                Image.StreamSource = Stream;
                Image.CacheOption = BitmapCacheOption.OnLoad;
                Image.EndInit();
                Image.Freeze();
            }
            return Image;
        }
    }
}
