/*
 * Borderless WPF window whose control template supplies the caption buttons, body grid and border;
 * it also fades in on load, fades out on close, hosts overlays and exchanges text with other
 * instances of the same executable. The template parts are fetched on Loaded. After that, each
 * size or state change calls RefreshState, which swaps the maximize and restore buttons and zeroes
 * the corner radius and border margin while maximized. A Win32 hook added in OnSourceInitialized
 * limits maximized size to the work area and turns WM_COPYDATA into MessageEvent calls. Overlay
 * state is counted, so each PresentOverlay needs one matching RemoveOverlay before keyboard
 * navigation comes back.
 */
using Alvavex.Libs;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using EasingMode = System.Windows.Media.Animation.EasingMode;
using GridLength = System.Windows.GridLength;
using WindowChrome = System.Windows.Shell.WindowChrome;
using WindowStyle = System.Windows.WindowStyle;

namespace Alvavex.UI.Neo
{
    /// <summary>
    /// Names of the elements the template must provide; CollectConfigureElements fetches each one
    /// by these names and uses them without null checks.
    /// </summary>
    [TemplatePart(Name = nameof(PART_MinimizeButton), Type = typeof(Button)), TemplatePart(Name = nameof(PART_RestoreButton), Type = typeof(Button)), TemplatePart(Name = nameof(PART_MaximizeButton), Type = typeof(Button))]
    [TemplatePart(Name = nameof(PART_CloseButton), Type = typeof(Button)), TemplatePart(Name = nameof(PART_WindowBody), Type = typeof(Grid))]
    [TemplatePart(Name = nameof(PART_Border), Type = typeof(Border)), TemplatePart(Name = nameof(PART_WindowContentPresenter), Type = typeof(ContentPresenter))]
    public class WindowNeo : Window
    {
        /// <summary>
        /// Accessible names for the caption buttons, keyed by the LCID of the current thread
        /// culture; GetLocalized returns the stored text for a listed LCID and the English default
        /// for any other.
        /// </summary>
        private static Dictionary<int, string> DictClose = new Dictionary<int, string>() { { 1031, "OK" },{ 1034, "Aceptar" },{ 1041, "OK" },{ 2052, "" },{ 2070, "Aceptar" } };
        private static Dictionary<int, string> DictMaximize = new Dictionary<int, string>() { { 1031, "Warming" },{ 1034, "Maximizar" },{ 1041, "Maximieren" },{ 2052, "" },{ 2070, "Maximizar" } };
        private static Dictionary<int, string> DictRestore = new Dictionary<int, string>() { { 1031, "Wiederherstellen" },{ 1034, "Restaurar" },{ 1041, " "},{ 2052, "" },{ 2070, "Restaurar" } };
        private static Dictionary<int, string> DictMinimize = new Dictionary<int, string>() { { 1031, "Minimieren" },{ 1034, "Minimizar" },{ 1041, "Minimieren" },{ 2052, ""},{ 2070, "Minimizar" } };

        /// <summary>
        /// Template parts, null until CollectConfigureElements runs on Loaded; PresentOverlay,
        /// RemoveOverlay, RefreshState and GetBodyPanel all rely on them being set.
        /// </summary>
        Button PART_MinimizeButton;
        Button PART_RestoreButton;
        Button PART_MaximizeButton;
        Button PART_CloseButton;
        Grid PART_WindowBody;
        Border PART_Border;
        ContentPresenter PART_WindowContentPresenter;
        /// <summary>
        /// Set once the parts are fetched; the SizeChanged and StateChanged handlers skip
        /// RefreshState until then, since those events can fire before Loaded.
        /// </summary>
        bool ElementsInitialized;

        [Bindable(true)] public static readonly DependencyProperty ShowMaxButtonProperty = DependencyProperty.Register(nameof(ShowMaxButton), typeof(bool), typeof(WindowNeo));
        [Bindable(true)] public static readonly DependencyProperty ShowMinButtonProperty = DependencyProperty.Register(nameof(ShowMinButton), typeof(bool), typeof(WindowNeo));
        /// <summary>
        /// The default comes from SystemUtils.SystemWindowCornerRadius once, when the static field
        /// is initialized, and is shared by every instance that does not set its own value.
        /// </summary>
        [Bindable(true)] public static readonly DependencyProperty WindowCornerRadiusProperty = DependencyProperty.Register(nameof(WindowCornerRadius), typeof(CornerRadius), typeof(WindowNeo), new PropertyMetadata(new CornerRadius(SystemUtils.SystemWindowCornerRadius())));
        /// <summary>
        /// Both default to 32; this class itself never reads them.
        /// </summary>
        [Bindable(true)] public static readonly DependencyProperty ChromeHeightProperty = DependencyProperty.Register(nameof(ChromeHeight), typeof(int), typeof(WindowNeo), new PropertyMetadata(32));
        [Bindable(true)] public static readonly DependencyProperty TitleBarHeightProperty = DependencyProperty.Register(nameof(TitleBarHeight), typeof(int), typeof(WindowNeo), new PropertyMetadata(32));
        [Bindable(true)] public static readonly DependencyProperty ShowIconOnTitleBarProperty = DependencyProperty.Register(nameof(ShowIconOnTitleBar), typeof(bool), typeof(WindowNeo));
        [Bindable(true)] public static readonly DependencyProperty LeftTitleBarControlProperty = DependencyProperty.Register(nameof(LeftTitleBarControl), typeof(FrameworkElement), typeof(WindowNeo));

        /// <summary>
        /// Navigation modes of the content presenter and the focused element from before the first
        /// overlay opened; they are put back when OverlayCount returns to zero.
        /// </summary>
        KeyboardNavigationMode CachedTabNavigation;
        KeyboardNavigationMode CachedDirNavigation;
        IInputElement CachedFocusedElement;
        /// <summary>
        /// Corner radius saved on entering the maximized state, so that RefreshState can restore it
        /// afterwards.
        /// </summary>
        CornerRadius LastWindowCornerRadius;
        /// <summary>
        /// Guards RefreshState so that the radius is saved and zeroed only on the first refresh
        /// while maximized, not on every SizeChanged; otherwise the saved value would be
        /// overwritten with 0.
        /// </summary>
        bool WasMaximized;
        /// <summary>
        /// Number of overlays added and not yet removed.
        /// </summary>
        int OverlayCount;

        static WindowNeo()
        {
            // Makes WPF look up the default style, and with it the template holding the PART_
            // elements, under the WindowNeo key instead of the Window key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WindowNeo), new FrameworkPropertyMetadata(typeof(WindowNeo)));
        }

        /// <summary>
        /// Margin around PART_Border while the window is not maximized; RefreshState swaps it for
        /// zero when the window is maximized.
        /// </summary>
        private Thickness PART_Border_Thickness = new Thickness(6);
        /// <summary>
        /// True while the next close should be animated; OnClosing clears it when it arms
        /// WindowClosingAnimation, and the handler sets it back only when another handler cancelled
        /// the close.
        /// </summary>
        private bool AddClosingAnimation = true;

        public WindowNeo()
        {
            // A resource reference, so the border brush follows later changes to that resource
            // instead of keeping the value it had at construction.
            SetResourceReference(BorderBrushProperty, AlvavexColorManager.PanelBorderBrush);
            // EnsureOwner switches this to CenterScreen when the owner handle no longer names a
            // window.
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeChanged += (s, e) => { if (ElementsInitialized) RefreshState(); };
            StateChanged += (s, e) => { if (ElementsInitialized) RefreshState(); };
            // Loaded handlers run in subscription order, so the parts are fetched before the fade
            // starts and before the window is pushed to the front.
            Loaded += CollectConfigureElements; // Do it here because of working with template elements and overriding OnApplyTemplate might be problematic in derived classes
            Loaded += OpeningAnimation; // I´m doing this generic because I would like to add all openig animations in the constructor
            Loaded += FrontRowInsurance; // Make sure the window goes to front if Owner is null
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // EnsureHandle returns the HWND now that the source exists; from here on, HookProc
            // sees every message sent to this window.
            IntPtr handle = new WindowInteropHelper(this).EnsureHandle();
            HwndSource.FromHwnd(handle).AddHook(HookProc);
        }

        /// <summary>
        /// This method is checking the owner to avoid the ArgumentException when the figth appears.
        /// CAUTION: if the owner handler is not valid, the owner will be set to null, so after use
        /// this function, further uses of the owner property can easly result null reference exception.
        /// </summary>
        public new bool? ShowDialog()
        {
            try
            {
                // Drops a stale owner before the first attempt; the return value is not needed
                // here.
                EnsureOwner();
                return base.ShowDialog();
            }
            catch
            {
                // On failure the owner is checked again. If it is found stale and cleared now, the
                // dialog is shown once more without an owner; otherwise the failure had another
                // cause and is rethrown.
                if (!EnsureOwner())
                    return base.ShowDialog();
                else
                    throw;
            }
        }

        /// <summary>
        /// Returns false only when the owner handle is non-zero and no longer names an existing
        /// window; the owner is then cleared and the window centers on screen. No owner and a valid
        /// owner both return true.
        /// </summary>
        private bool EnsureOwner()
        {
            var Interop = new WindowInteropHelper(this);
            if (Interop.Owner != IntPtr.Zero && !User32.IsWindow(Interop.Owner))
            {
                Interop.Owner = IntPtr.Zero;
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return false;
            }

            return true;
        }

        public bool ShowMaxButton
        {
            get => (bool)GetValue(ShowMaxButtonProperty);
            set => SetValue(ShowMaxButtonProperty, value);
        }

        public bool ShowMinButton
        {
            get => (bool)GetValue(ShowMinButtonProperty);
            set => SetValue(ShowMinButtonProperty, value);
        }

        public CornerRadius WindowCornerRadius
        {
            get => (CornerRadius)GetValue(WindowCornerRadiusProperty);
            set => SetValue(WindowCornerRadiusProperty, value);
        }

        public int ChromeHeight
        {
            get => (int)GetValue(ChromeHeightProperty);
            set => SetValue(ChromeHeightProperty, value);
        }

        public int TitleBarHeight
        {
            get => (int)GetValue(TitleBarHeightProperty);
            set => SetValue(TitleBarHeightProperty, value);
        }

        public bool ShowIconOnTitleBar
        {
            get => (bool)GetValue(ShowIconOnTitleBarProperty);
            set => SetValue(ShowIconOnTitleBarProperty, value);
        }

        public FrameworkElement LeftTitleBarControl
        {
            get => (FrameworkElement)GetValue(LeftTitleBarControlProperty);
            set => SetValue(LeftTitleBarControlProperty, value);
        }

        public void PresentOverlay(System.Windows.Controls.Control Child)
        {
            // A control that is already in the body is ignored, so the counter and the cached
            // state change once per distinct child.
            if (!PART_WindowBody.Children.Contains(Child))
            {
                // Fades the overlay in from opacity 0 once it has loaded, using the same handler
                // the window uses for itself.
                Child.Loaded += OpeningAnimation;
                PART_WindowBody.Children.Add(Child);

                // Only one set of cached values exists; it is captured by the first overlay and
                // restored when the last overlay is removed.
                if (OverlayCount++ == 0)
                {
                    CachedTabNavigation = KeyboardNavigation.GetTabNavigation(PART_WindowContentPresenter);
                    CachedDirNavigation = KeyboardNavigation.GetDirectionalNavigation(PART_WindowContentPresenter);
                    CachedFocusedElement = Keyboard.FocusedElement;
                }
                // Set on every call, so Tab and arrow keys do not move focus into the content
                // beneath the overlays.
                KeyboardNavigation.SetTabNavigation(PART_WindowContentPresenter, KeyboardNavigationMode.None);
                KeyboardNavigation.SetDirectionalNavigation(PART_WindowContentPresenter, KeyboardNavigationMode.None);
            }
        }

        public void RemoveOverlay(System.Windows.Controls.Control Child)
        {
            // A control that is not in the body is ignored, so the counter is not decremented for
            // it.
            if (PART_WindowBody.Children.Contains(Child))
            {
                // Detaching stops a later Loaded of the same control from fading it in again.
                Child.Loaded -= OpeningAnimation;

                // The child stays in the body during the 200 ms fade and is removed only when the
                // animation completes; HoldEnd keeps it at opacity 0 until then.
                var FadeOut = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromMilliseconds(200)), FillBehavior.HoldEnd) { EasingFunction = new SineEase() { EasingMode = EasingMode.EaseOut } };
                FadeOut.Completed += (s, e) => { PART_WindowBody.Children.Remove(Child); };
                Child.BeginAnimation(OpacityProperty, FadeOut);

                // The counter drops at once, not after the fade. Example: with two overlays open,
                // going from 2 to 1 leaves navigation off, and going from 1 to 0 restores the
                // modes and focus saved by the first PresentOverlay.
                if (--OverlayCount == 0)
                {
                    KeyboardNavigation.SetTabNavigation(PART_WindowContentPresenter, CachedTabNavigation);
                    KeyboardNavigation.SetDirectionalNavigation(PART_WindowContentPresenter, CachedDirNavigation);
                    Keyboard.Focus(CachedFocusedElement);
                }
            }
        }

        /// <summary>
        /// Dictionary with the localized button names using current LCID
        /// </summary>
        private string GetLocalized(Dictionary<int, string> Dictionary, string Default)
        {
            // The language is chosen by the thread's CurrentCulture, not its CurrentUICulture; an
            // LCID that has no entry yields Default.
            if (!Dictionary.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out string Output))
                return Default;
            else
                return Output;
        }

        private void CollectConfigureElements(object sender, RoutedEventArgs e)
        {
            // Collect elements defined in the template
            PART_MinimizeButton = Template.FindName(nameof(PART_MinimizeButton), this) as Button;
            PART_RestoreButton = Template.FindName(nameof(PART_RestoreButton), this) as Button;
            PART_MaximizeButton = Template.FindName(nameof(PART_MaximizeButton), this) as Button;
            PART_CloseButton = Template.FindName(nameof(PART_CloseButton), this) as Button;
            PART_WindowBody = Template.FindName(nameof(PART_WindowBody), this) as Grid;
            PART_WindowContentPresenter = Template.FindName(nameof(PART_WindowContentPresenter), this) as ContentPresenter;
            PART_Border = Template.FindName(nameof(PART_Border), this) as Border;
            // Set before RefreshState is called at the end of this method, and so before any later
            // size or state handler can reach the parts.
            ElementsInitialized = true;

            // Tool panel buttons using Window commands
            Action MaxRestClick = () =>
                WindowState = WindowState == System.Windows.WindowState.Maximized ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
            // Maximize and Restore share one toggle that reads the current state, so whichever
            // button is visible flips the window between Maximized and Normal.
            PART_MinimizeButton.Click += (ss, ee) => WindowState = System.Windows.WindowState.Minimized;
            PART_CloseButton.Click += (ss, ee) => Close();
            PART_MaximizeButton.Click += (s, e) => MaxRestClick();
            PART_RestoreButton.Click += (s, e) => MaxRestClick();

            // Setting automation properties
            AutomationProperties.SetName(PART_MinimizeButton, GetLocalized(DictMinimize, "Minimize"));
            AutomationProperties.SetName(PART_RestoreButton, GetLocalized(DictRestore, "Restore"));
            AutomationProperties.SetName(PART_MaximizeButton, GetLocalized(DictMaximize, "Maximize"));
            AutomationProperties.SetName(PART_CloseButton, GetLocalized(DictClose, "Close"));

            // Making sure all stace is initialized
            LastWindowCornerRadius = WindowCornerRadius;
            // Applies button visibility, radius and margin for the state the window loaded in; for
            // example, a window that opens maximized gets the restore button and square corners at
            // once.
            RefreshState();
        }

        private void OpeningAnimation(object sender, RoutedEventArgs e)
        {
            // Serves both the window's Loaded and each overlay's Loaded, with sender being
            // whichever element loaded; HoldEnd keeps the opacity at 1 after the 200 ms ease-in.
            if (sender is UIElement Element)
            {
                var FadeIn = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(200)), FillBehavior.HoldEnd) { EasingFunction = new SineEase() { EasingMode = EasingMode.EaseIn } };
                Element.BeginAnimation(OpacityProperty, FadeIn);
            }
        }

        private void FrontRowInsurance(object sender, RoutedEventArgs e)
        {
            // Only ownerless windows that are not already topmost are handled; an owned window
            // already stays above its owner.
            if (Owner is null && !Topmost)
            {
                Activate();
                // Setting Topmost to true and straight back to false lifts the window to the top
                // of the z-order without leaving it on top for good.
                Topmost = true;
                Topmost = false;
                Focus();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Only the first close attempt, or one after a cancelled attempt, reaches this branch.
            // The handler is added at the end of the Closing subscribers, so it sees any Cancel
            // set by handlers that subscribed earlier.
            if (AddClosingAnimation)
            {
                Closing += WindowClosingAnimation;
                AddClosingAnimation = false;
                // Base OnClosing raises Closing, which runs the handler just added. While the flag
                // is false this override skips the base call, so the Close() issued after the fade
                // does not raise Closing again and the window shuts.
                base.OnClosing(e);
            }
        }

        /// <summary>
        /// This mess is needed to allow the animation and requires two workarounds related with the DialogResult
        /// </summary>
        private void WindowClosingAnimation(object sender, CancelEventArgs e)
        {
            try
            {
                // We do not want an infinite loop
                Closing -= WindowClosingAnimation;

                // We have to ignore windows that are not visible
                if (Visibility != Visibility.Visible)
                    return;

                // We cannot await any asyc function here, thus is not possible to check for Dispatchers so again, ignore if cancelled
                if (e.Cancel)
                {
                    // Re-arming the flag lets the next close attempt run the animation again.
                    AddClosingAnimation = true;
                    return;
                }

                // Is no need to worry about how the animation ended because is expected that client code uses the event closing to set this result
                bool? Result = DialogResult;

                // Create animation and proceed with close action when ended
                var FadeOut = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromMilliseconds(200)), FillBehavior.HoldEnd) { EasingFunction = new SineEase() { EasingMode = EasingMode.EaseOut } };
                FadeOut.Completed += (a, b) =>
                {
                    // Any exception from re-applying the result or closing is swallowed so that it
                    // does not escape the animation callback.
                    try
                    {
                        // In this point assigning the DialogResult again it will enter in an infinite closing loop
                        if (Result != null)
                            DialogResult = Result;

                        Close();// Boom!
                    }
                    catch { }
                };

                // Cancel close event and begin animation
                e.Cancel = true;
                BeginAnimation(OpacityProperty, FadeOut);
            }
            catch { } // avoid issues where the dispatcher finished (eg: when the window is closed by alt-f4)
        }

        /// <summary>
        /// Runs on Loaded and on each size or state change once the parts exist; repeated calls in
        /// the same state only reapply button visibility and margin, because WasMaximized guards
        /// the radius swap.
        /// </summary>
        private void RefreshState()
        {
            // First Section: Configurate which buttons are visible
            // Third Section: Window maximized/restored behavior
            // Recomended option to test: fit try with different combinations of minimized/maximized, different DPIs per monitors

            if (WindowState == System.Windows.WindowState.Maximized)
            {
                // Save the current state before setting the value to 0 to allow restore it when toggling maximization
                if (!WasMaximized)
                {
                    // Example: a radius of 8 is saved here and the window shows square corners
                    // while maximized; the else branch writes the 8 back on restore.
                    LastWindowCornerRadius = WindowCornerRadius;
                    WindowCornerRadius = new CornerRadius(0);
                    WasMaximized = true;
                }

                // Buttons visibility
                if (ShowMaxButton)
                {
                    // When ShowMaxButton is false, neither button's visibility is touched, which
                    // leaves whatever the template set.
                    PART_MaximizeButton.Visibility = Visibility.Collapsed;
                    PART_RestoreButton.Visibility = Visibility.Visible;
                }

                // Maintain padding/margin equal to 0 when maximized
                PART_Border.Margin = new Thickness(0);
            }
            else
            {
                // Restore saved corner radius
                if (WasMaximized)
                {
                    // Only the first refresh after leaving Maximized writes the saved radius back,
                    // so a radius set while in Normal state survives later resizes.
                    WindowCornerRadius = LastWindowCornerRadius;
                    WasMaximized = false;
                }

                // Buttons visibility
                if (ShowMaxButton)
                {
                    PART_MaximizeButton.Visibility = Visibility.Visible;
                    PART_RestoreButton.Visibility = Visibility.Collapsed;
                }

                // Normal padding/margin
                PART_Border.Margin = PART_Border_Thickness;
            }
        }

        /// <summary>
        /// Return the panel which physically contains the children, use this method instead of GetChildren(0) for propper results
        /// </summary>
        public Panel GetBodyPanel()
        {
            // Null until the window has loaded, because the part is fetched in the Loaded handler.
            return PART_WindowBody;
        }


        /// <summary>
        /// Handlers receive the COPYDATASTRUCT dwData as Tag and the payload read as ANSI text;
        /// returning true marks the WM_COPYDATA handled and makes the sender's SendMessage return
        /// true.
        /// </summary>
        public delegate bool WindowMessageHandler(IntPtr Tag, string Message);
        /// <summary>
        /// With several subscribers, only the last handler's return value is used, as with any
        /// multicast delegate call.
        /// </summary>
        public event WindowMessageHandler MessageEvent;

        #region Win32
        /// <summary>
        /// Needed to listen to window-to-window messages
        /// https://docs.microsoft.com/en-us/windows/win32/dwm/customframe#appendix-d-techniques-for-finer-control-of-message-handling
        /// </summary>
#pragma warning disable RCS1163 // Remove unused parameter.
#pragma warning disable IDE0060 // Remove unused parameter.
        public IntPtr HookProc(IntPtr HWnd, int Msg, IntPtr WParam, IntPtr LParam, ref bool Handled)
#pragma warning restore RCS1163 // Remove unused parameter.
#pragma warning restore IDE0060 // Remove unused parameter.
        {
            if (Msg == 0x0024) // WM_GETMINMAXINFO 
            {
                // The structure is copied out of LParam, edited, and written back at the end; if
                // no monitor is found, it is written back unchanged.
                User32.MINMAXINFO MinMaxInfo = (User32.MINMAXINFO)Marshal.PtrToStructure(LParam, typeof(User32.MINMAXINFO));

                var Monitor = User32.MonitorFromWindow(HWnd, 2 /* MONITOR_DEFAULTTONEAREST */);
                if (Monitor != IntPtr.Zero)
                {
                    // cbSize has to be set before GetMonitorInfo so the call knows which structure
                    // size to fill.
                    User32.MONITORINFO Info = new User32.MONITORINFO() { cbSize = Marshal.SizeOf(typeof(User32.MONITORINFO)) };
                    User32.GetMonitorInfo(Monitor, ref Info);
                    User32.RECT WorkArea = Info.rcWork, MonitorArea = Info.rcMonitor;

                    UInt32 DpiX, DpiY;
                    // Integer division turns the effective DPI into a whole scale factor, for
                    // example 192 dpi gives 2 and 144 dpi gives 1; if the call fails the factor is
                    // 1.
                    if (ShCore.GetDpiForMonitor(Monitor, ShCore.MonitorDpiType.MDT_EFFECTIVE_DPI, out DpiX, out DpiY) == 0)
                    {
                        DpiX /= 96;
                        DpiY /= 96;
                    }
                    else
                    {
                        DpiX = 1;
                        DpiY = 1;
                    }

                    // The position is the work area's offset from the monitor origin and the size
                    // is the work area's width and height, both divided by the factor. Example: a
                    // 1920×1080 monitor with a 40 px taskbar at the bottom, at 96 dpi, gives
                    // position 0,0 and size 1920×1040.
                    MinMaxInfo.ptMaxPosition.X = Math.Abs((int)((WorkArea.Left - MonitorArea.Left) / DpiX));
                    MinMaxInfo.ptMaxPosition.Y = Math.Abs((int)((WorkArea.Top - MonitorArea.Top) / DpiY));

                    MinMaxInfo.ptMaxSize.X = Math.Abs((int)((WorkArea.Right - WorkArea.Left) / DpiX));
                    MinMaxInfo.ptMaxSize.Y = Math.Abs((int)((WorkArea.Bottom - WorkArea.Top) / DpiY));
                }

                Marshal.StructureToPtr(MinMaxInfo, LParam, true);
            }
            else if (Msg == 0x0084) // WM_NCHITTEST
            {
                try
                {
                    // In a 64-bit process, an LParam whose value does not fit in 32 bits makes
                    // ToInt32 throw; that hit test is then marked handled with a zero result.
                    // Values that fit fall through with Handled left as it was.
                    LParam.ToInt32();
                }
                catch (OverflowException) // is outside the clickable area
                {
                    Handled = true;
                }
            }
            else if (Msg == 0x004A) // WM_COPYDATA
            {
                // Stays unhandled unless a subscriber returns true.
                Handled = false;
#pragma warning disable RCS1077 // Optimize LINQ method call.
                if (MessageEvent != null)
#pragma warning restore RCS1077 // Optimize LINQ method call.
                {
                    // Wraps the raw parameters in a Windows Forms Message only to unmarshal LParam
                    // as a COPYDATASTRUCT.
                    var Message = System.Windows.Forms.Message.Create(HWnd, Msg, WParam, LParam);
                    var CDS = (User32.COPYDATASTRUCT)Message.GetLParam(typeof(User32.COPYDATASTRUCT));
                    // The payload is read up to its first zero byte; cbData is not consulted.
                    string Text = Marshal.PtrToStringAnsi(CDS.lpData);
                    // Returning 1 tells the sending process the message was accepted.
                    if ((Handled = MessageEvent(CDS.dwData, Text)))
                        return new IntPtr(1);
                }
            }

            return IntPtr.Zero;
        }

        public static bool HasFriendlyProcesses()
        {
            // Matches by process name only and excludes the current PID; returns true when at
            // least one other instance is running.
            var CurrentProcessName = Process.GetCurrentProcess().ProcessName;
            var CurrentPID = Process.GetCurrentProcess().Id;
            return Process.GetProcesses().Where(P => P.ProcessName == CurrentProcessName && P.Id != CurrentPID).Any();
        }

        /// <summary>
        /// Lazy iterator, so processes are examined one by one as the caller enumerates.
        /// TitleNeedle, when given, keeps only processes whose main window title contains it.
        /// </summary>
        public static IEnumerable<IntPtr> FindFriendlyWindowNeo(string TitleNeedle = null)
        {
            string CurrentProcessName = Process.GetCurrentProcess().ProcessName;
            int CurrentPID = Process.GetCurrentProcess().Id;
            foreach (Process Process in Process.GetProcesses().Where(P => P.ProcessName == CurrentProcessName && P.Id != CurrentPID))
            {
                IntPtr Handle = IntPtr.Zero;
                try
                {
                    // Refresh drops the cached process data, so MainWindowTitle and
                    // MainWindowHandle are read fresh.
                    Process.Refresh();
                    if (TitleNeedle != null && !Process.MainWindowTitle.Contains(TitleNeedle))
                        continue;

                    Handle = Process.MainWindowHandle;
                }
                catch { }

                // A zero handle, whether from no main window or from an exception above, sends the
                // process to the enumeration of every visible top-level window it owns, where the
                // title filter is not applied.
                if (Handle == IntPtr.Zero) // Looks like a WPF window which the MainWindowsHandle is not valid so iterate them all
                {
                    List<IntPtr> LocalCandidates = new List<IntPtr>();
                    User32.EnumWindows(delegate (IntPtr Hwnd, IntPtr lParam)
                    {
                        User32.GetWindowThreadProcessId(Hwnd, out int pID);
                        if (pID == Process.Id && User32.IsWindowVisible(Hwnd))
                            LocalCandidates.Add(Hwnd);

                        // Returning true keeps EnumWindows going through all top-level windows.
                        return true;
                    }, IntPtr.Zero);

                    foreach (var Candidate in LocalCandidates)
                        yield return Candidate;
                }
                else
                    yield return Handle;
            }
        }

        /// <summary>
        /// User32.SendMessage with WM_COPYDATA waits for the receiver, so both buffers can be freed
        /// in finally right afterwards. Returns true when the receiver's result is nonzero, which
        /// HookProc gives only when a MessageEvent handler accepted the text.
        /// </summary>
        public static bool SendMessage(IntPtr WindowHandle, IntPtr Tag, string Message)
        {
            IntPtr CDS_lpData = IntPtr.Zero, CDS_ptrData = IntPtr.Zero;
            try
            {
                CDS_lpData = Marshal.StringToHGlobalAnsi(Message);

                // cbData counts the Encoding.Default bytes plus one for the terminating zero that
                // StringToHGlobalAnsi appends; for example, "abc" gives 4.
                var CDS_Data = new User32.COPYDATASTRUCT
                {
                    dwData = Tag,
                    lpData = CDS_lpData,
                    cbData = System.Text.Encoding.Default.GetByteCount(Message) + 1
                };

                CDS_ptrData = User32.StructAlloc(CDS_Data);

#pragma warning disable RCS1104 // Simplify conditional expression.
                return User32.SendMessage(WindowHandle, 0x4A, WindowHandle, CDS_ptrData) != IntPtr.Zero;
#pragma warning restore RCS1104 // Simplify conditional expression.
            }
            finally
            {
                // Both buffers are released whether the send succeeded or threw.
                User32.FreePtr(ref CDS_lpData);
                User32.FreePtr(ref CDS_ptrData);
            }
        }
    }
    #endregion
}
