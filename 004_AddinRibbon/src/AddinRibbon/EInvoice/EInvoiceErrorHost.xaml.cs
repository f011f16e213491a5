/*
 * Shows one e-invoice validation problem at a time in a small owned WPF window that stays pinned
 * beside its owner. The caller sets the category, message and progress, and listens to the
 * previous, next and abort events to step through the list. The constructor loads every image and
 * text from the supplied ResourceManager, caches one translated message per error type, and
 * installs a WinEvent hook for this process. Hook callbacks reposition the window through
 * PositionWindow, either once or continuously on a background worker that runs from the start to
 * the end of a move or resize. Closing the window cancels the worker, removes the hook and
 * reactivates the owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static AddinRibbon.Utils.BitmapHelper;

namespace AddinRibbon.EInvoice
{
    /// <summary>
    /// Logique d'interaction pour EInvoiceErrorHost.xaml
    /// </summary>
    public partial class EInvoiceErrorHost : Window
    {
        /// <summary>
        /// Native handle used by SetWindowPos; it is only filled in WindowLoaded and holds
        /// IntPtr.Zero before that.
        /// </summary>
        private IntPtr WindowHandle = IntPtr.Zero;
        private ResourceManager Manager;

        /// <summary>
        /// Kept in a field so the delegate passed to SetWinEventHook stays referenced, and is not
        /// collected, for as long as the native hook can call back into it.
        /// </summary>
        private Utils.WindowsUtils.WinEventProc ListenerVar;
        /// <summary>
        /// Hook handle from SetWinEventHook; WindowClosing unhooks it and resets it to IntPtr.Zero
        /// so it is released only once.
        /// </summary>
        private IntPtr EventHook = IntPtr.Zero;
        /// <summary>
        /// Runs PositionWindow(false) in a loop while a window is moved or resized; its IsBusy
        /// state also tells the hook callback to leave positioning to that loop.
        /// </summary>
        private BackgroundWorker WindowFollower;
        /// <summary>
        /// Last point handed to SetWindowPos; unforced calls compare the fetched point with it and
        /// skip the move when nothing changed. Both start at 0, so an unforced call that fetches
        /// (0, 0) before any move does nothing.
        /// </summary>
        private int LastPositionX;
        private int LastPositionY;
        /// <summary>
        /// These flags make SetWindowPos only move the window: size and z-order are kept, it is not
        /// activated and old client content is not copied, so the zero width and height passed
        /// there are ignored.
        /// </summary>
        private Utils.WindowsUtils.SetWindowPosFlags PosFlags = Utils
          .WindowsUtils.SetWindowPosFlags.SWP_NOACTIVATE | Utils
          .WindowsUtils.SetWindowPosFlags.SWP_NOCOPYBITS | Utils.WindowsUtils
          .SetWindowPosFlags.SWP_NOSIZE | Utils.WindowsUtils
          .SetWindowPosFlags.SWP_NOZORDER;

        /// <summary>
        /// Starts as a no-op until the constructor replaces it; the argument forces a move even
        /// when the target point is unchanged.
        /// </summary>
        public Action<bool> PositionWindow = (bool Force) => { };

        /// <summary>
        /// Callback that writes the point the window should follow; X becomes the left edge and Y
        /// the vertical centre passed to SetWindowPos.
        /// </summary>
        public delegate void BottomRightPosition(out int X, out int Y);
        public BottomRightPosition PositionFetcher;

        private BitmapImage ErrorImage;
        private BitmapImage WarningImage;
        private BitmapImage ArrowNextImage;

        private string ErrorString;
        private string WarningString;
        private string UsedDefaultMessage;
        private string NextButtonEnd;
        private string NextButtonNext;
        private string GenericErrorMessage;
        private string ProblemWith;

        /// <summary>
        /// Filled once in the constructor with one translated text per error type; SetType falls
        /// back to the generic message for any type without an entry or with a blank text.
        /// </summary>
        private Dictionary<EInvoiceErrorType, string> ErrorTypeTranslationCache = new Dictionary<EInvoiceErrorType, string>();

        /// <summary>
        /// Owner is the native window this one belongs to and Manager supplies every image and
        /// string; PositionFetcher may be null, in which case PositionWindow uses X = 0 and Y = 0.
        /// </summary>
        public EInvoiceErrorHost(IntPtr Owner,
          ResourceManager Manager,
          BottomRightPosition PositionFetcher = null)
        {
            WindowInteropHelper Interop = new WindowInteropHelper(this);
            // Sets the Win32 owner before the native window is created, so this window stays above
            // its owner and is minimized and destroyed with it.
            Interop.Owner = Owner;
            // Bindings in the XAML resolve against this window itself.
            DataContext = this;

            this.Manager = Manager;
            this.PositionFetcher = PositionFetcher;

            InitializeComponent();

            // Can run on the UI thread or on the WindowFollower thread, so the fetcher and the WPF
            // Height are read inside Dispatcher.Invoke, which blocks until the UI thread has run
            // them.
            PositionWindow = (bool Force) =>
            {
                int WindowHeight = 0;
                int X = 0, Y = 0;

                Dispatcher.Invoke(() =>
                {
                    this.PositionFetcher?.Invoke(out X, out Y);
                    WindowHeight = (int)Height;
                });

                // Example: Force false, last point (300, 500), fetched (300, 500) gives no move
                // and a 1 ms sleep that keeps the follower loop from spinning a core; fetched
                // (310, 500) moves the window.
                if (Force || X != LastPositionX || Y != LastPositionY)
                {
                    // The top edge is Y minus half the height: with Y = 500 and Height 121 the
                    // integer division gives 60, so the top lands at 440.
                    Utils.WindowsUtils.SetWindowPos(WindowHandle,
                      0,
                      X,
                      Y - WindowHeight / 2, // manual vertical centering
                      0,
                      0,
                      PosFlags);

                    LastPositionX = X;
                    LastPositionY = Y;
                }
                else
                    System.Threading.Thread.Sleep(1);
            };

            // Cancellation support is needed because MOVESIZEEND and WindowClosing stop the worker
            // with CancelAsync.
            WindowFollower = new BackgroundWorker();
            WindowFollower.WorkerSupportsCancellation = true;

            // Loops until CancelAsync sets CancellationPending, so the window follows its target
            // on every pass during a drag.
            WindowFollower.DoWork += (object s, DoWorkEventArgs e) =>
            {
                BackgroundWorker Worker = (BackgroundWorker)s;
                while (!Worker.CancellationPending)
                    PositionWindow(false);
            };

            ListenerVar = new Utils.WindowsUtils.WinEventProc(WindowEventListener);

            // Hooks every event from EVENT_SYSTEM_FOREGROUND through EVENT_OBJECT_LOCATIONCHANGE,
            // only for windows of the current process and all its threads; the zero flags request
            // out-of-context delivery, so callbacks arrive on this thread through its message
            // loop.
            EventHook = Utils.WindowsUtils.SetWinEventHook(
              Utils.WindowsUtils.EventConstant.EVENT_SYSTEM_FOREGROUND,
              Utils.WindowsUtils.EventConstant
                .EVENT_OBJECT_LOCATIONCHANGE,
              IntPtr.Zero,
              ListenerVar,
              System.Diagnostics.Process.GetCurrentProcess().Id,
              0,
              0);

            // Each resource image is converted into a frozen WPF BitmapImage; the cast requires
            // the resource object to be a System.Drawing.Bitmap.
            CloseButton.Source = Utils
              .BitmapHelper.BitmapImageFactory((System.Drawing.Bitmap)
              Manager.GetObject(kt.qq.cB()));
            // Kept in a field because SetProgress removes the next arrow on the last item and
            // restores it otherwise.
            ArrowNextImage = Utils.BitmapHelper
              .BitmapImageFactory((System.Drawing.Bitmap)
              Manager.GetObject(kt.qq.cb()));
            ArrowNext.Source = ArrowNextImage;
            ArrowPrevious.Source = Utils.BitmapHelper.BitmapImageFactory(
              (System.Drawing.Bitmap)Manager.GetObject(kt
                .qq.cC()));

            // Icons, titles and next-button texts are stored for SetCategory and SetProgress to
            // swap in later; only the back-button text is set directly.
            ErrorImage = Utils.BitmapHelper.BitmapImageFactory((System
              .Drawing.Bitmap)Manager.GetObject(kt.qq.cc()));
            WarningImage = Utils.BitmapHelper.BitmapImageFactory((System
              .Drawing.Bitmap)Manager.GetObject(kt.qq.cD()));
            NextButtonEnd = Manager.GetString(kt.qq.cd());
            NextButtonNext = Manager.GetString(kt.qq.cE());
            GoBackButtonText.Text = Manager.GetString(kt.qq.ce());
            WarningString = Manager.GetString(kt.qq.cF());
            ErrorString = Manager.GetString(kt.qq.cf());
            // GenericErrorMessage and ProblemWith are templates that SetType splits at the
            // kt.qq.cO() marker to insert the field name in bold.
            GenericErrorMessage = Manager.GetString(kt.qq
              .cG());
            UsedDefaultMessage = Manager.GetString(kt.qq.cg());
            ProblemWith = Manager.GetString(kt.qq.cH());

            // Thirteen entries; Dictionary.Add would throw if a type were added twice, and types
            // not listed here get the generic message in SetType.
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidDate,
              Manager.GetString(kt.qq.ch()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidMoney,
              Manager.GetString(kt.qq.cI()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidTaxPercent,
              Manager.GetString(kt.qq.ci()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidPostCode,
              Manager.GetString(kt.qq.cJ()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidCountry,
              Manager.GetString(kt.qq.cj()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidTaxCode,
              Manager.GetString(kt.qq.cK()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidIBAN,
              Manager.GetString(kt.qq.ck()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidBIC,
              Manager.GetString(kt.qq.cL()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidLineAmount,
              Manager.GetString(kt.qq.cl()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.NotMarked,
              Manager.GetString(kt.qq.cM()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.Unknown,
              Manager.GetString(kt.qq.cm()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.NotMarkedDefaulted,
              Manager.GetString(kt.qq.cN()));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.XRechnung_BRDE13,
              Manager.GetString(kt.qq.cn()));
        }

        /// <summary>
        /// Forced because the fetched point has usually not changed, yet a new height changes the Y
        /// - Height / 2 offset.
        /// </summary>
        private void MainUCSizeChanged(object sender, EventArgs e)
        {
            PositionWindow(true); // try to maintain the vertical centering
        }

        /// <summary>
        /// Callback for the hook set in the constructor; hWnd is the window the event came from,
        /// which may be any window of this process.
        /// </summary>
        private void WindowEventListener(IntPtr hWinEventHook,
          Utils.WindowsUtils.EventConstant iEvent,
          IntPtr hWnd,
          System.Int32 idObject,
          System.Int32 idChild,
          System.Int32 dwEventThread,
          System.Int32 dwmsEventTime)
        {
            // https://msdn.microsoft.com/en-us/library/windows/desktop
            // /dd318066(v=vs.85).aspx

            switch (iEvent)
            {
                // A move or resize loop began: start continuous following unless the worker
                // already runs.
                case Utils.WindowsUtils.EventConstant
                  .EVENT_SYSTEM_MOVESIZESTART:
                {
                    if (!WindowFollower.IsBusy)
                        WindowFollower.RunWorkerAsync();

                    break;
                }
                // The move or resize ended: ask the worker to stop after its current pass.
                case Utils.WindowsUtils.EventConstant
                  .EVENT_SYSTEM_MOVESIZEEND:
                {
                    if (WindowFollower.IsBusy)
                        WindowFollower.CancelAsync();

                    break;
                }
                // One-off forced reposition when a window comes to the foreground or is minimized
                // or restored, skipped while the worker is already following.
                case Utils.WindowsUtils.EventConstant.EVENT_SYSTEM_FOREGROUND:
                case Utils.WindowsUtils.EventConstant
                  .EVENT_SYSTEM_MINIMIZESTART:
                case Utils.WindowsUtils.EventConstant
                  .EVENT_SYSTEM_MINIMIZEEND:
                {
                    if (!WindowFollower.IsBusy)
                        PositionWindow(true);

                    break;
                }
                // Location changes fire often; only a window that is now maximized triggers a
                // one-off move, while ordinary drags are left to the worker.
                case Utils.WindowsUtils.EventConstant
                  .EVENT_OBJECT_LOCATIONCHANGE:
                {
                    if (!WindowFollower.IsBusy)
                    {
                        Utils.WindowsUtils
                          .WINDOWPLACEMENT Placement;
                        Placement =
                        new Utils.WindowsUtils.WINDOWPLACEMENT();
                        // GetWindowPlacement requires the length field to hold the structure size
                        // before the call.
                        Placement.Length = Marshal.SizeOf(Placement);
                        Utils.WindowsUtils.GetWindowPlacement(hWnd,
                          ref Placement);

                        if (Placement.ShowCmd ==
                          Utils.WindowsUtils.ShowWindowCommands
                          .ShowMaximized)
                            PositionWindow(true);
                    }

                    break;
                }
                default:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the icon once the native window exists, which is why this runs on
        /// SourceInitialized.
        /// </summary>
        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            Utils.IconHelper.RemoveIcon(this);
        }

        /// <summary>
        /// The handle only exists after the native window is created; PositionWindow uses it from
        /// here on.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            WindowHandle = new WindowInteropHelper(this).Handle;
        }

        /// <summary>
        /// Cleanup runs in a fixed order: stop the follower, remove the hook so no further
        /// callbacks reach a closing window, then give activation back to the owner.
        /// </summary>
        private void WindowClosing(object sender, System.ComponentModel
          .CancelEventArgs e)
        {
            if (WindowFollower != null)
            {
                if (WindowFollower.IsBusy)
                {
                    WindowFollower.CancelAsync();
                    WindowFollower = null;
                }
            }

            if (EventHook != IntPtr.Zero)
            {
                Utils.WindowsUtils.UnhookWinEvent(EventHook);
                EventHook = IntPtr.Zero;
            }

            // Reads back the owner set in the constructor.
            WindowInteropHelper Interop = new WindowInteropHelper(this);

            if (Interop.Owner != IntPtr.Zero)
                Utils.WindowsUtils.SetActiveWindow(Interop.Owner);
        }

        /// <summary>
        /// Each event starts with an empty handler, so raising it never meets a null delegate, even
        /// with no subscriber.
        /// </summary>
        public event EventHandler PreviousErrorClick = (object e, EventArgs a)
          => { };
        public event EventHandler NextErrorClick = (object e, EventArgs a) =>
        { };
        public event EventHandler AbortClick = (object e, EventArgs a) => { };

        private void NextClick(object sender, RoutedEventArgs e)
        {
            NextErrorClick(this, new EventArgs());
        }

        private void PreviousClick(object sender, RoutedEventArgs e)
        {
            PreviousErrorClick(this, new EventArgs());
        }

        /// <summary>
        /// Raises AbortClick before Close, so subscribers hear of the abort while the window is
        /// still open; Close then runs WindowClosing.
        /// </summary>
        private void CloseButtonMouseUp(object sender, System.Windows.Input
          .MouseButtonEventArgs e)
        {
            AbortClick(this, new EventArgs());
            Close();
        }

        /// <summary>
        /// Warning shows the warning icon and title; Error and any other value show the error ones.
        /// </summary>
        public void SetCategory(EInvoiceErrorCategory Category)
        {
            switch (Category)
            {
                case EInvoiceErrorCategory.Error:
                {
                    ErrorIcon.Source = ErrorImage;
                    ProgressTitle.Text = ErrorString;
                    break;
                }
                case EInvoiceErrorCategory.Warning:
                {
                    ErrorIcon.Source = WarningImage;
                    ProgressTitle.Text = WarningString;
                    break;
                }
                default:
                {
                    ErrorIcon.Source = ErrorImage;
                    ProgressTitle.Text = ErrorString;
                    break;
                }
            }
        }

        /// <summary>
        /// Name is the field shown in bold and Content is used only for NotMarkedDefaulted. Every
        /// branch clears ProgressBody first, so each call replaces the message rather than
        /// appending to it.
        /// </summary>
        public void SetType(EInvoiceErrorType Type,
          string Name, string Content)
        {
            string Translation;
            int TextIndex;

            if (ErrorTypeTranslationCache.TryGetValue(Type,
              out Translation) && !string.IsNullOrWhiteSpace(Translation))
            {
                switch (Type)
                {
                    case EInvoiceErrorType.NotMarked:
                    {
                        ProgressBody.Inlines.Clear();

                        // The translation must contain the kt.qq.cO() marker: the text before it,
                        // the bold name, then the text from three characters past the marker's
                        // start are shown.
                        TextIndex = Translation.IndexOf(kt.qq.cO());

                        ProgressBody.Inlines.Add(new Run(Translation
                          .Substring(0, TextIndex)));
                        ProgressBody.Inlines.Add(new Run(Name)
                        { FontWeight = FontWeights.Bold });
                        ProgressBody.Inlines.Add(new Run(Translation
                          .Substring(TextIndex + 3)));
                        break;
                    }
                    // The translation is not shown here, only checked to be non-blank: the bold
                    // name is followed by UsedDefaultMessage formatted with Content.
                    case EInvoiceErrorType.NotMarkedDefaulted:
                    {
                        ProgressBody.Inlines.Clear();
                        ProgressBody.Inlines.Add(new Run(Name)
                        { FontWeight = FontWeights.Bold });
                        ProgressBody.Inlines.Add(new Run(string
                          .Format(UsedDefaultMessage, Content)));
                        break;
                    }
                    // Shows the translation alone; Name is not used.
                    case EInvoiceErrorType.XRechnung_BRDE13:
                    {
                        ProgressBody.Inlines.Clear();
                        ProgressBody.Inlines.Add(new Run(Translation));
                        break;
                    }
                    // ProblemWith split at the marker around the bold name, followed by the type's
                    // translation.
                    default:
                    {
                        ProgressBody.Inlines.Clear();

                        TextIndex = ProblemWith.IndexOf(kt.qq.cO());

                        ProgressBody.Inlines.Add(new Run(ProblemWith
                          .Substring(0, TextIndex)));
                        ProgressBody.Inlines.Add(new Run(Name)
                        { FontWeight = FontWeights.Bold });
                        ProgressBody.Inlines.Add(new Run(ProblemWith
                          .Substring(TextIndex + 3)));
                        ProgressBody.Inlines.Add(new Run(Translation));
                        break;
                    }
                }
            }
            else
            {
                // No usable translation: GenericErrorMessage split at the marker around the bold
                // name, with no type-specific text.
                ProgressBody.Inlines.Clear();

                TextIndex = GenericErrorMessage
                  .IndexOf(kt.qq.cO());

                ProgressBody.Inlines.Add(new Run(GenericErrorMessage
                  .Substring(0, TextIndex)));
                ProgressBody.Inlines.Add(new Run(Name)
                { FontWeight = FontWeights.Bold });
                ProgressBody.Inlines.Add(new Run(GenericErrorMessage
                  .Substring(TextIndex + 3)));
            }
        }

        /// <summary>
        /// Current is the 1-based position shown and Max the total. Example: 1 of 3 hides the back
        /// button and keeps the next arrow; 3 of 3 shows the back button, drops the arrow and uses
        /// the end text. Hidden keeps the button's layout space.
        /// </summary>
        public void SetProgress(int Current, int Max)
        {
            CurrentError.Text = Current.ToString();
            MaxError.Text = Max.ToString();

            if (Current <= 1)
                GoBackButton.Visibility = Visibility.Hidden;
            else
                GoBackButton.Visibility = Visibility.Visible;

            // The zero margin replaces the 8-unit gap that only separates the text from the arrow.
            if (Current == Max)
            {
                ArrowNext.Source = null;
                NextButtonText.Text = NextButtonEnd;
                NextButtonText.Margin = new Thickness(0);
            }
            else
            {
                ArrowNext.Source = ArrowNextImage;
                NextButtonText.Text = NextButtonNext;
                NextButtonText.Margin = new Thickness(0, 0, 8, 0);
            }
        }
    }
}

namespace AddinRibbon.Utils
{
    /// <summary>
    /// Two strings read once from kt.qq when the class is first used.
    /// </summary>
    internal static class StoredStrings
    {
        public static readonly string First = kt.qq.cQ();
        public static readonly string Second = kt.qq.cq();
    }
}
