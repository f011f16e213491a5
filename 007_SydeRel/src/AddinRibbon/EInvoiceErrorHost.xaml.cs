/*
 * Shows a borderless callout beside a host window that steps the user through invoice validation
 * findings one at a time. The owner supplies a position callback, and the window puts its left
 * edge at the returned X and centres itself vertically on the returned Y. A WinEvent hook on this
 * process repositions the window once for foreground, minimize and maximize changes; during an
 * interactive move or resize it runs a background loop that keeps polling the callback until the
 * move ends. The owner fills the content through SetCategory, SetType and SetProgress and reacts
 * to the Next, Previous and Abort events; closing removes the hook and reactivates the owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace AddinRibbon
{
    /// <summary>
    /// Interaction logic for EInvoiceErrorHost.xaml
    /// </summary>
    public partial class EInvoiceErrorHost : Window
    {
        /// <summary>
        /// Native handle captured in WindowLoaded; every SetWindowPos call in PositionWindow moves
        /// this handle.
        /// </summary>
        private IntPtr WindowHandle = IntPtr.Zero;
        
        private ResourceManager Manager;

        /// <summary>
        /// Keeps the delegate given to SetWinEventHook reachable for as long as the native hook may
        /// call it; a delegate held only in a local could be garbage collected while the hook is
        /// still registered.
        /// </summary>
        private WindowsUtils.WinEventProc ListenerVar;
        private IntPtr EventHook = IntPtr.Zero;

        /// <summary>
        /// Polling loop that runs only between the move-size start and end events handled in
        /// WindowEventListener.
        /// </summary>
        private BackgroundWorker WindowFollower;

        /// <summary>
        /// Last anchor applied, compared in PositionWindow so an unforced call with an unchanged
        /// anchor does not move the window.
        /// </summary>
        private int LastPositionX;
        private int LastPositionY;

        private BitmapImage ErrorImage;
        private BitmapImage WarningImage;
        private string ErrorString;
        private string WarningString;
        private string UsedDefaultMessage;

        private BitmapImage ArrowNextImage;
        private string NextButtonEnd;
        private string NextButtonNext;

        private string GenericErrorMessage;
        /// <summary>
        /// Filled once in the constructor; SetType falls back to GenericErrorMessage when a type is
        /// missing here or maps to a blank string.
        /// </summary>
        private Dictionary<EInvoiceErrorType, string> ErrorTypeTranslationCache = new Dictionary<EInvoiceErrorType, string>();

        /// <summary>
        /// Template containing "{0}" for the field name, placed by SetType before the type-specific
        /// text.
        /// </summary>
        private string ProblemWith;

        /// <summary>
        /// Move-only flags: keep the current size and z-order, and do not take activation away from
        /// the document window.
        /// </summary>
        private WindowsUtils.SetWindowPosFlags PosFlags = WindowsUtils.SetWindowPosFlags.SWP_NOACTIVATE
            | WindowsUtils.SetWindowPosFlags.SWP_NOCOPYBITS
            | WindowsUtils.SetWindowPosFlags.SWP_NOSIZE
            | WindowsUtils.SetWindowPosFlags.SWP_NOZORDER;
        /// <summary>
        /// A no-op until the constructor replaces it; true forces a move even when the anchor has
        /// not changed.
        /// </summary>
        public Action<bool> PositionWindow = (bool _) => { };

        public delegate void BottomRightPosition(out int X, out int Y);
        /// <summary>
        /// Reports the anchor point in screen pixels; when null, X and Y stay 0 and the window is
        /// placed from the screen origin.
        /// </summary>
        public BottomRightPosition PositionFetcher;

        public EInvoiceErrorHost(IntPtr Owner, ResourceManager Manager, BottomRightPosition PositionFetcher = null)
        {
            // Sets the Win32 owner before the native window exists, so Windows keeps this callout
            // above that owner window.
            WindowInteropHelper _helper = new WindowInteropHelper(this);
            _helper.Owner = Owner;
            DataContext = this;

            this.Manager = Manager;
            this.PositionFetcher = PositionFetcher;
            InitializeComponent();

            PositionWindow = (bool Force) =>
            {
                int WindowHeight = 0;
                int X = 0;
                int Y = 0;
                // Reads the callback and Height on the UI thread because this delegate also runs
                // on the follower's worker thread, which may not touch WPF objects directly.
                this.Dispatcher.Invoke(() =>
                {
                    this.PositionFetcher?.Invoke(out X, out Y);

                    WindowHeight = (int)this.Height;
                });

                if (Force || X != LastPositionX || Y != LastPositionY)
                {
                    // Subtracting half the height centres the window on the anchor: anchor Y 500
                    // with a height of 120 puts the top edge at 440.
                    WindowsUtils.SetWindowPos(WindowHandle, 0, X, Y - WindowHeight / 2, 0, 0, PosFlags);

                    LastPositionX = X;
                    LastPositionY = Y;
                }
                else
                {
                    // Yields briefly so the follower loop does not spin at full speed while the
                    // anchor stays still.
                    Thread.Sleep(1);
                }
            };

            WindowFollower = new BackgroundWorker();
            WindowFollower.WorkerSupportsCancellation = true;
            // Runs until CancelAsync is called from the move-size end event or from WindowClosing;
            // each pass moves the window only when the anchor changed.
            WindowFollower.DoWork += (s, e) =>
            {
                while (!WindowFollower.CancellationPending)
                    PositionWindow(false);
            };

            ListenerVar = new WindowsUtils.WinEventProc(this.WindowEventListener);
            // Subscribes to the whole range of event constants from FOREGROUND to LOCATIONCHANGE,
            // restricted to windows of the current process; the listener acts on a few of them and
            // ignores the rest.
            EventHook = WindowsUtils.SetWinEventHook(WindowsUtils.EventConstant.EVENT_SYSTEM_FOREGROUND,
                WindowsUtils.EventConstant.EVENT_OBJECT_LOCATIONCHANGE, IntPtr.Zero, ListenerVar,
                System.Diagnostics.Process.GetCurrentProcess().Id, 0, 0);

            // A missing resource, or one that is not a Bitmap, becomes null through "as", and
            // BitmapImageFactory then throws when it saves the null source.
            CloseButton.Source = BitmapImageFactory(Manager.GetObject("close") as Bitmap);
            ArrowNextImage = BitmapImageFactory(Manager.GetObject("right_arrow") as Bitmap);
            ArrowNext.Source = ArrowNextImage;
            ArrowPrevious.Source = BitmapImageFactory(Manager.GetObject("left_arrow") as Bitmap);

            //Error Category
            ErrorImage = BitmapImageFactory(Manager.GetObject("error") as Bitmap);
            WarningImage = BitmapImageFactory(Manager.GetObject("warning") as Bitmap);
            NextButtonEnd = Manager.GetString("EInvoiceErrorHostEnd");
            NextButtonNext = Manager.GetString("EInvoiceErrorHostNext");
            GoBackButtonText.Text = Manager.GetString("EInvoiceErrorHostBack");
            WarningString = Manager.GetString("ZUGFeRDErrorCategoryWarning");
            ErrorString = Manager.GetString("ZUGFeRDErrorCategoryError");
            GenericErrorMessage = Manager.GetString("ZUGFeRDErrorGeneric");
            UsedDefaultMessage = Manager.GetString("ZUGFeRDErrorUsedDefaultMessage");
            ProblemWith = Manager.GetString("ZUGFeRDErrorProblemWith");

            //TranslateCache
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidDate, Manager.GetString("ZUGFeRDErrorINVALID_DATE"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidMoney, Manager.GetString("ZUGFeRDErrorINVALID_MONEY"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidTaxPercent, Manager.GetString("ZUGFeRDErrorINVALID_TAX_PERCENT"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidPostCode, Manager.GetString("ZUGFeRDErrorINVALID_POSTCODE"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidCountry, Manager.GetString("ZUGFeRDErrorINVALID_COUNTRY"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidTaxCode, Manager.GetString("ZUGFeRDErrorINVALID_TAXCODE"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidIBAN, Manager.GetString("ZUGFeRDErrorINVALID_IBAN"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidBIC, Manager.GetString("ZUGFeRDErrorINVALID_BIC"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.InvalidLineAmount, Manager.GetString("ZUGFeRDErrorInvalidCalculatedLineAmount"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.NotMarked, Manager.GetString("ZUGFeRDErrorINVALID_EMPTY"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.Unknown, Manager.GetString("ZUGFeRDErrorINVALID_LEITWEGID"));
            ErrorTypeTranslationCache.Add(EInvoiceErrorType.NotMarkedDefaulted, Manager.GetString("ZUGFeRDErrorUSED_DEFAULT"));
        }

        private void MainUCSizeChanged(object sender, EventArgs e)
        {
            // Forced because a size change alters the half-height offset even when the anchor
            // itself stays put.
            PositionWindow(true);
        }

        /// <summary>
        /// Called through the native hook for every event in the registered range; hWnd is the
        /// window that raised the event, which may be any window of this process.
        /// </summary>
        private void WindowEventListener(IntPtr hWinEventHook, WindowsUtils.EventConstant iEvent, IntPtr hWnd, int idObject, int idChild, int dwEventThread, int dwmsEventTime)
        {
            switch (iEvent)
            {
                case WindowsUtils.EventConstant.EVENT_SYSTEM_MOVESIZESTART:
                    {
                        // Guarded because RunWorkerAsync throws InvalidOperationException when the
                        // worker is already busy.
                        if (!WindowFollower.IsBusy)
                            WindowFollower.RunWorkerAsync();
                        return;
                    }
                case WindowsUtils.EventConstant.EVENT_SYSTEM_MOVESIZEEND:
                    {
                        if (WindowFollower.IsBusy)
                            WindowFollower.CancelAsync();
                        return;
                    }
                // One-off forced moves, skipped while the follower is running because it already
                // tracks the anchor.
                case WindowsUtils.EventConstant.EVENT_SYSTEM_FOREGROUND:
                case WindowsUtils.EventConstant.EVENT_SYSTEM_MINIMIZESTART:
                case WindowsUtils.EventConstant.EVENT_SYSTEM_MINIMIZEEND:
                    {
                        if(!WindowFollower.IsBusy)
                            PositionWindow(true);
                        return;
                    }
                case WindowsUtils.EventConstant.EVENT_OBJECT_LOCATIONCHANGE:
                    {
                        // Location changes arrive very often, so the window is repositioned only
                        // when the reporting window is maximized.
                        if (!WindowFollower.IsBusy)
                        {
                            WindowsUtils.WINDOWPLACEMENT placement = new WindowsUtils.WINDOWPLACEMENT();
                            // GetWindowPlacement requires Length to hold the structure size before
                            // it fills the structure.
                            placement.Length = Marshal.SizeOf(placement);
                            WindowsUtils.GetWindowPlacement(hWnd, ref placement);
                            if (placement.ShowCmd == WindowsUtils.ShowWindowCommands.ShowMaximized)
                                PositionWindow(true);
                        }
                        return;
                    }
            }
        }

        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }

        /// <summary>
        /// Encodes the GDI+ bitmap as PNG into memory and decodes it as a WPF image. OnLoad makes
        /// decoding finish inside EndInit, so the stream can be disposed at the end of the using
        /// block; Freeze makes the image immutable and usable from any thread.
        /// </summary>
        public BitmapImage BitmapImageFactory(Bitmap Source)
        {
            BitmapImage Image = new BitmapImage();
            using (MemoryStream Stream = new MemoryStream())
            {
                Source.Save(Stream, ImageFormat.Png);
                
                // Rewinds after Save, which leaves the position at the end, so the decoder reads
                // from the first byte.
                Stream.Position = 0;
                Image.BeginInit();
                Image.StreamSource = Stream;
                Image.CacheOption = BitmapCacheOption.OnLoad;
                Image.EndInit();
                Image.Freeze();
            }
            return Image;
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // The handle exists only once the window is shown; until then WindowHandle stays
            // IntPtr.Zero.
            WindowHandle = new WindowInteropHelper(this).Handle;
        }

        /// <summary>
        /// Teardown order: stop the follower, remove the hook so no further callbacks arrive, then
        /// return activation to the owner as this window disappears.
        /// </summary>
        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (WindowFollower != null && WindowFollower.IsBusy)
            {
                WindowFollower.CancelAsync();
                // The running loop sees CancellationPending on its next pass through its captured
                // worker; only this field is cleared.
                WindowFollower = null;
            }

            if(EventHook != IntPtr.Zero)
            {
                WindowsUtils.UnhookWinEvent(EventHook);
                EventHook = IntPtr.Zero;
            }

            WindowInteropHelper _helper = new WindowInteropHelper(this);
            if(_helper.Owner != IntPtr.Zero)
            {
                WindowsUtils.SetActiveWindow(_helper.Owner);
            }
        }
        
        /// <summary>
        /// Each event starts with an empty handler so it can be raised without a null check;
        /// NextClick raises NextErrorClick and PreviousClick raises PreviousErrorClick.
        /// </summary>
        public event EventHandler PreviousErrorClick = (object e, EventArgs a) => { };
        private void NextClick(object sender, RoutedEventArgs e)
        {
            NextErrorClick(this, new EventArgs());
        }
        
        public event EventHandler NextErrorClick = (object e, EventArgs a) => { };
        private void PreviousClick(object sender, RoutedEventArgs e)
        {
            PreviousErrorClick(this, new EventArgs());
        }

        public event EventHandler AbortClick = (object e, EventArgs a) => { };
        private void CloseButtonMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Raised before Close, so subscribers still see the window open; WindowClosing then
            // runs the teardown.
            AbortClick(this, new EventArgs());
            Close();
        }
        
        public void SetCategory(EInvoiceErrorCategory Category)
        {
            // Only Warning gets the warning icon and title; Error and any other value get the
            // error presentation.
            switch (Category)
            {
                case EInvoiceErrorCategory.Warning:
                    ErrorIcon.Source = WarningImage;
                    ProgressTitle.Text = WarningString;
                    break;
                case EInvoiceErrorCategory.Error:
                default:
                    ErrorIcon.Source = ErrorImage;
                    ProgressTitle.Text = ErrorString;
                    break;
            }
        }

        /// <summary>
        /// Builds ProgressBody from runs so the field name can be bold. Each template is split at
        /// its "{0}": text before it, Name in bold, then text after, skipping the three characters
        /// of the placeholder. Templates used this way must contain "{0}", otherwise IndexOf
        /// returns -1 and Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetType(EInvoiceErrorType Type, string Name, string Content)
        {
            string FormatString;
            if (ErrorTypeTranslationCache.TryGetValue(Type, out FormatString) && !string.IsNullOrWhiteSpace(FormatString))
            {
                switch (Type)
                {
                    case EInvoiceErrorType.NotMarked:
                        ProgressBody.Inlines.Clear();
                        int FirstIndex = FormatString.IndexOf("{0}");
                        ProgressBody.Inlines.Add(new Run(FormatString.Substring(0, FirstIndex)));
                        ProgressBody.Inlines.Add(new Run(Name) { FontWeight = FontWeights.Bold });
                        ProgressBody.Inlines.Add(new Run(FormatString.Substring(FirstIndex + 3)));
                        break;
                    // Bold name followed by UsedDefaultMessage formatted with Content, the value
                    // put in its place; the type's own translation only has to be non-blank to
                    // reach this branch.
                    case EInvoiceErrorType.NotMarkedDefaulted:
                        ProgressBody.Inlines.Clear();
                        ProgressBody.Inlines.Add(new Run(Name) { FontWeight = FontWeights.Bold });
                        ProgressBody.Inlines.Add(new Run(string.Format(UsedDefaultMessage, Content)));
                        break;
                    default:
                        ProgressBody.Inlines.Clear();
                        // Example: ProblemWith "Problem with {0}: " and Name "IBAN" give "Problem
                        // with ", a bold "IBAN", ": ", and then the type's translation appended
                        // unchanged.
                        int SecondIndex = ProblemWith.IndexOf("{0}");
                        ProgressBody.Inlines.Add(new Run(ProblemWith.Substring(0, SecondIndex)));
                        ProgressBody.Inlines.Add(new Run(Name) { FontWeight = FontWeights.Bold });
                        ProgressBody.Inlines.Add(new Run(ProblemWith.Substring(SecondIndex + 3)));
                        ProgressBody.Inlines.Add(new Run(FormatString));
                        break;
                }
            }
            else
            {
                //Generic Error (Type, Name)
                ProgressBody.Inlines.Clear();
                // Reached for types without a non-blank translation; only Name is inserted into
                // the template.
                int FirstIndex = GenericErrorMessage.IndexOf("{0}");
                ProgressBody.Inlines.Add(new Run(GenericErrorMessage.Substring(0, FirstIndex)));
                ProgressBody.Inlines.Add(new Run(Name) { FontWeight = FontWeights.Bold });
                ProgressBody.Inlines.Add(new Run(GenericErrorMessage.Substring(FirstIndex + 3)));
            }
        }
        
        /// <summary>
        /// Positions are 1-based. With Current 1 and Max 3 the back button is Hidden, which keeps
        /// its space so Next does not shift, and Next shows its label and arrow. With Current 3 and
        /// Max 3 the End label replaces Next, and both the arrow and its spacing margin are
        /// removed.
        /// </summary>
        public void SetProgress(int Current, int Max)
        {
            CurrentError.Text = Current.ToString();
            MaxError.Text = Max.ToString();
            GoBackButton.Visibility = (Current <= 1 ? Visibility.Hidden : Visibility.Visible);
            if (Current == Max)
            {
                ArrowNext.Source = null;
                NextButtonText.Text = NextButtonEnd;
                NextButtonText.Margin = new Thickness();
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
