/*
 * Provides a custom-chrome WPF window whose template supplies the caption buttons, body grid and
 * border; these are looked up on Loaded, and RefreshState then keeps them in step with the window
 * state on every size or state change. The window fades in on load. It fades out on close by
 * cancelling the first close and closing again when the animation ends. It can stack overlay
 * controls over its content while keyboard navigation beneath them is switched off. A
 * window-procedure hook fits maximized windows to the monitor work area, absorbs an overflow
 * during hit testing, and turns WM_COPYDATA strings into MessageEvent calls, while static helpers
 * find same-named processes' windows and send them such strings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.ComponentModel;
using System.Windows.Automation;
using System.Windows.Input;
using System.Threading;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Linq;
using STACK.ASPD.Internals;


namespace Alvavex.UI.Neo
{
    /// <summary>
    /// The TemplatePart attributes list the named elements CollectConfigureElements looks up in the
    /// applied template; the four buttons must be present, because their Click wiring dereferences
    /// each one.
    /// </summary>
    [TemplatePart(Name = "PART_MinimizeButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_RestoreButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_MaximizeButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_CloseButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_WindowBody", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_Border", Type = typeof(Border))]
    [TemplatePart(Name = "PART_WindowContentPresenter", Type = typeof(ContentPresenter))]
    public class WindowNeo : Window
    {

        /// <summary>
        /// Accessible names for the caption buttons, keyed by the LCID of the current thread
        /// culture; GetLocalized falls back to the English default for any culture not listed.
        /// </summary>
        private static Dictionary<int, string> DictClose = new Dictionary<int, string>() { { 1031, "Schließen" }, { 1034, "Cerrar" }, { 1041, "閉じる" }, { 2052, "关闭" }, { 2070, "Fechar" } };
        private static Dictionary<int, string> DictMaximize = new Dictionary<int, string>() { { 1031, "Maximieren" }, { 1034, "Maximizar" }, { 1041, "最大化" }, { 2052, "最大化" }, { 2070, "Maximizar" } };
        private static Dictionary<int, string> DictRestore = new Dictionary<int, string>() { { 1031, "Wiederherstellen" }, { 1034, "Restaurar" }, { 1041, "元に戻す" }, { 2052, "恢复" }, { 2070, "Restaurar" } };
        private static Dictionary<int, string> DictMinimize = new Dictionary<int, string>() { { 1031, "Minimieren" }, { 1034, "Minimizar" }, { 1041, "最小化" }, { 2052, "最小化" }, { 2070, "Minimizar" } };
        
        /// <summary>
        /// Template parts, null until CollectConfigureElements runs on Loaded; RefreshState,
        /// PresentOverlay, RemoveOverlay and GetBodyPanel rely on that having happened.
        /// </summary>
        private Button PART_MinimizeButton;
        private Button PART_RestoreButton;
        private Button PART_MaximizeButton;
        private Button PART_CloseButton;

        private Grid PART_WindowBody;
        private Border PART_Border;
        private ContentPresenter PART_WindowContentPresenter;

        /// <summary>
        /// Set once the parts are collected; the SizeChanged and StateChanged handlers check it so
        /// RefreshState never runs against unset parts during early layout.
        /// </summary>
        private bool ElementsInitialized;

        /// <summary>
        /// When ShowMaxButton is true, RefreshState swaps the Maximize and Restore buttons to match
        /// the window state; when false, it leaves their visibility alone. Like the other bool
        /// properties here, it defaults to false.
        /// </summary>
        [Bindable(true)]
        public static readonly DependencyProperty ShowMaxButtonProperty;

        [Bindable(true)]
        public static readonly DependencyProperty ShowMinButtonProperty;

        [Bindable(true)]
        public static readonly DependencyProperty WindowCornerRadiusProperty;

        [Bindable(true)]
        public static readonly DependencyProperty ChromeHeightProperty;

        [Bindable(true)]
        public static readonly DependencyProperty TitleBarHeightProperty;

        [Bindable(true)]
        public static readonly DependencyProperty ShowIconOnTitleBarProperty;

        [Bindable(true)]
        public static readonly DependencyProperty LeftTitleBarControlProperty;

        /// <summary>
        /// Margin given to PART_Border while the window is not maximized; RefreshState sets the
        /// margin to zero when maximized.
        /// </summary>
        private Thickness PART_Border_Thickness = new Thickness(6);

        private KeyboardNavigationMode CachedTabNavigation;
        private KeyboardNavigationMode CachedDirNavigation;
        private IInputElement CachedFocusedElement;
        /// <summary>
        /// Number of presented overlays not yet removed; the cached navigation modes and focus only
        /// matter while it is above zero.
        /// </summary>
        private int OverlayCount;

        /// <summary>
        /// Radius to put back after maximizing, since RefreshState sets WindowCornerRadius to zero
        /// while maximized.
        /// </summary>
        private CornerRadius LastWindowCornerRadius;
        static WindowNeo()
        {
            // Points the default style key at this type so the theme template containing the PART_
            // elements is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WindowNeo), new FrameworkPropertyMetadata(typeof(WindowNeo)));

            ShowMaxButtonProperty = DependencyProperty.Register("ShowMaxButton", typeof(bool), typeof(WindowNeo));
            ShowMinButtonProperty = DependencyProperty.Register("ShowMinButton", typeof(bool), typeof(WindowNeo));

            // The default radius is read from the system once, when the type is first used, and is
            // shared by every instance.
            WindowCornerRadiusProperty = DependencyProperty.Register("WindowCornerRadius", typeof(CornerRadius), typeof(WindowNeo), new PropertyMetadata(new CornerRadius(SystemUtils.SystemWindowCornerRadius())));
            ChromeHeightProperty = DependencyProperty.Register("ChromeHeight", typeof(int), typeof(WindowNeo), new PropertyMetadata(32));
            TitleBarHeightProperty = DependencyProperty.Register("TitleBarHeight", typeof(int), typeof(WindowNeo), new PropertyMetadata(32));
            ShowIconOnTitleBarProperty = DependencyProperty.Register("ShowIconOnTitleBar", typeof(bool), typeof(WindowNeo));

            LeftTitleBarControlProperty = DependencyProperty.Register("LeftTitleBarControl", typeof(FrameworkElement), typeof(WindowNeo));

        }
        public WindowNeo()
        {
            // A dynamic resource reference, so the border brush follows later changes to the
            // WindowBackdrop resource.
            SetResourceReference(BorderBrushProperty, "WindowBackdrop");

            #region Important Code DO NOT TOUCH XD

            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Size and state changes re-run RefreshState so that corner radius, border margin and
            // button visibility match the maximized or normal state.
            SizeChanged += (s, e) =>
            {
                if (ElementsInitialized)
                    RefreshState();
            };

            StateChanged += (s, e) =>
            {
                if (ElementsInitialized)
                    RefreshState();
            };

            // Loaded handlers run in subscription order: parts are collected and state applied
            // first, then the fade-in starts, then the window is brought to the front.
            Loaded += CollectConfigureElements;
            Loaded += OpeningAnimation;

            Loaded += FrontRowInsurance;

            #endregion
        }

        #region Window Methods
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // The hook is added once the native window exists, so HookProc sees this window's
            // messages and can mark them handled before WPF's own processing.
            IntPtr mWindowHandle = (new WindowInteropHelper(this)).EnsureHandle();
            HwndSource mainWindowSrc = HwndSource.FromHwnd(mWindowHandle);
            mainWindowSrc.AddHook(HookProc);
        }

        /// <summary>
        /// Hides Window.ShowDialog, so it only runs when called through a WindowNeo reference. An
        /// owner handle that no longer names a live window is dropped first. If showing still
        /// throws, EnsureOwner is checked again: it retries only when a dead owner had to be
        /// cleared, and otherwise rethrows.
        /// </summary>
        public new bool? ShowDialog()
        {
            try
            {
                EnsureOwner();
                return base.ShowDialog();
            }
            catch
            {
                if (!EnsureOwner())
                    return base.ShowDialog();
                else
                    throw;
            }
        }

        /// <summary>
        /// Returns false only when a non-zero owner handle fails User32.IsWindow; it then clears
        /// the owner and centers on screen, since CenterOwner has nothing to center on. Returns
        /// true when there is no owner or the owner is valid.
        /// </summary>
        private bool EnsureOwner()
        {
            WindowInteropHelper Wih = new WindowInteropHelper(this);
            if (Wih.Owner != IntPtr.Zero && !User32.IsWindow(Wih.Owner))
            {
                Wih.Owner = IntPtr.Zero;
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return false;
            }
            return true;
        }
        #endregion

        #region Dependency Properties
        public bool ShowMaxButton
        {
            get
            {
                return (bool)GetValue(ShowMaxButtonProperty);
            }
            set
            {
                SetValue(ShowMaxButtonProperty, value);
            }
        }

        public bool ShowMinButton
        {
            get
            {
                return (bool)GetValue(ShowMinButtonProperty);
            }
            set
            {
                SetValue(ShowMinButtonProperty, value);
            }
        }

        public CornerRadius WindowCornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(WindowCornerRadiusProperty);
            }
            set
            {
                SetValue(WindowCornerRadiusProperty, value);
            }
        }

        public int ChromeHeight
        {
            get
            {
                return (int)base.GetValue(ChromeHeightProperty);
            }
            set
            {
                base.SetValue(ChromeHeightProperty, value);
            }
        }

        public int TitleBarHeight
        {
            get
            {
                return (int)base.GetValue(TitleBarHeightProperty);
            }
            set
            {
                base.SetValue(TitleBarHeightProperty, value);
            }
        }

        public bool ShowIconOnTitleBar
        {
            get
            {
                return (bool)GetValue(ShowIconOnTitleBarProperty);
            }
            set
            {
                SetValue(ShowIconOnTitleBarProperty, value);
            }
        }

        public FrameworkElement LeftTitleBarControl
        {
            get
            {
                return (FrameworkElement)GetValue(LeftTitleBarControlProperty);
            }
            set
            {
                SetValue(LeftTitleBarControlProperty, value);
            }
        }
        #endregion

        #region Dialog Presentation
        /// <summary>
        /// Shows Child over the content by adding it to PART_WindowBody, where, as a later grid
        /// child, it draws on top; it fades in when it loads. Presenting a child already in the
        /// body does nothing, which keeps the count balanced. Tab and arrow navigation in the
        /// content presenter are switched off so the keyboard cannot reach controls under the
        /// overlay.
        /// </summary>
        public void PresentOverlay(Control Child)
        {
            if (!PART_WindowBody.Children.Contains(Child))
            {
                Child.Loaded += OpeningAnimation;

                PART_WindowBody.Children.Add(Child);

                // Navigation modes and focus are cached by the first overlay and restored when the
                // last overlay is removed.
                if (OverlayCount++ == 0)
                {
                    CachedTabNavigation = KeyboardNavigation.GetTabNavigation(PART_WindowContentPresenter);
                    CachedDirNavigation = KeyboardNavigation.GetDirectionalNavigation(PART_WindowContentPresenter);
                    CachedFocusedElement = Keyboard.FocusedElement;
                }

                KeyboardNavigation.SetTabNavigation(PART_WindowContentPresenter, KeyboardNavigationMode.None);
                KeyboardNavigation.SetDirectionalNavigation(PART_WindowContentPresenter, KeyboardNavigationMode.None);
            }
        }
        /// <summary>
        /// Fades Child out over 200 ms and removes it once the animation completes; a child not in
        /// the body is ignored. The count drops at once, so navigation and focus return while the
        /// fade still runs. Example: with two overlays the count is 2; removing one gives 1 and
        /// restores nothing, and removing the second gives 0 and restores.
        /// </summary>
        public void RemoveOverlay(Control Child)
        {
            if (PART_WindowBody.Children.Contains(Child))
            {
                // Unsubscribed because PresentOverlay subscribes anew, so showing the same control
                // again does not attach the fade-in twice.
                Child.Loaded -= OpeningAnimation;

                #region Animation
                Duration Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
                // HoldEnd keeps opacity at 0 until the Completed handler removes the child.
                DoubleAnimation DoubleAnimation = new DoubleAnimation(1, 0, Duration, FillBehavior.HoldEnd);

                DoubleAnimation.EasingFunction = new SineEase() { EasingMode = EasingMode.EaseOut };
                DoubleAnimation.Completed += (s, e) =>
                {
                    PART_WindowBody.Children.Remove(Child);
                };

                Child.BeginAnimation(OpacityProperty, DoubleAnimation); 
                #endregion

                if (--OverlayCount == 0)
                {
                    KeyboardNavigation.SetTabNavigation(PART_WindowContentPresenter, CachedTabNavigation);
                    KeyboardNavigation.SetDirectionalNavigation(PART_WindowContentPresenter, CachedDirNavigation);
                    Keyboard.Focus(CachedFocusedElement);
                }
            }
        }
        #endregion

        #region Element Assignment
        /// <summary>
        /// Uses CurrentCulture, not CurrentUICulture; any culture whose LCID is not a key returns
        /// Default, for example "Close".
        /// </summary>
        private string GetLocalized(Dictionary<int, string> Dictionary, string Default)
        {
            string Localized = "";
            if (!Dictionary.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out Localized))
                return Default;

            return Localized;
        }

        /// <summary>
        /// Loaded handler that must run before the other two: it fills the PART_ fields from the
        /// applied template, wires the caption buttons and their automation names, then records the
        /// corner radius and applies the initial state.
        /// </summary>
        private void CollectConfigureElements(object sender, RoutedEventArgs e)
        {
            #region Element Collection
            PART_MinimizeButton = Template.FindName("PART_MinimizeButton", this) as Button;
            PART_RestoreButton = Template.FindName("PART_RestoreButton", this) as Button;
            PART_MaximizeButton = Template.FindName("PART_MaximizeButton", this) as Button;
            PART_CloseButton = Template.FindName("PART_CloseButton", this) as Button;

            PART_WindowBody = Template.FindName("PART_WindowBody", this) as Grid;
            PART_WindowContentPresenter = Template.FindName("PART_WindowContentPresenter", this) as ContentPresenter;
            PART_Border = Template.FindName("PART_Border", this) as Border;

            ElementsInitialized = true;
            #endregion

            #region Window Actions
            // Restore and Maximize share one toggle, so either button switches between Maximized
            // and Normal; from Minimized it goes to Maximized.
            Action MaxRestClick = () =>
            {
                WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            };

            PART_MinimizeButton.Click += (ss, ee) => { WindowState = WindowState.Minimized; };
            PART_RestoreButton.Click += (ss, ee) => { MaxRestClick(); };
            PART_MaximizeButton.Click += (ss, ee) => { MaxRestClick(); };
            PART_CloseButton.Click += (ss, ee) => { Close(); }; 
            #endregion

            #region Accessibility
            AutomationProperties.SetName(PART_MinimizeButton, GetLocalized(DictMinimize, "Minimize"));
            AutomationProperties.SetName(PART_RestoreButton, GetLocalized(DictRestore, "Restore"));
            AutomationProperties.SetName(PART_MaximizeButton, GetLocalized(DictMaximize, "Maximize"));
            AutomationProperties.SetName(PART_CloseButton, GetLocalized(DictClose, "Close")); 
            #endregion

            LastWindowCornerRadius = WindowCornerRadius;
            // Applies the initial margin, radius and button visibility, since no size or state
            // change need follow Loaded.
            RefreshState();
        }

        /// <summary>
        /// Fade-in shared by the window and by overlay controls: whatever raised Loaded goes from
        /// opacity 0 to 1 over 200 ms with an ease-in sine, and senders that are not UIElements are
        /// ignored.
        /// </summary>
        private void OpeningAnimation(object sender, RoutedEventArgs e)
        {
            if (sender is UIElement Element)
            {
                #region Animation
                Duration Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
                DoubleAnimation DoubleAnimation = new DoubleAnimation(0, 1, Duration, FillBehavior.HoldEnd);

                DoubleAnimation.EasingFunction = new SineEase() { EasingMode = EasingMode.EaseIn };
                
                Element.BeginAnimation(OpacityProperty, DoubleAnimation); 
                #endregion
            }

        }

        /// <summary>
        /// Ensures that Window is always in the Foreground if there is no Owner.
        /// </summary>
        private void FrontRowInsurance(object sender, RoutedEventArgs e)
        {
            // Only applies to windows with no owner that are not already topmost.
            if (Owner == null && !Topmost)
            {
                Activate();

                #region Workaround for Window Focus Problems.
                // Setting Topmost raises the window above the others, and clearing it right away
                // keeps the window from staying pinned above them.
                Topmost = true;
                Topmost = false;
                Focus(); 
                #endregion
            }

        }

        /// <summary>
        /// Only the first close attempt raises Closing. It appends WindowClosingAnimation, so that
        /// handler runs after earlier subscribers, then calls base to raise the event. Later calls
        /// skip base, so Closing handlers do not run again and the window really closes; this
        /// includes the Close made when the fade ends. A cancelled first attempt re-arms the flag
        /// inside WindowClosingAnimation.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            #region Animation
            if (AddClosingAnimation)
            {
                Closing += WindowClosingAnimation;
                AddClosingAnimation = false;
                base.OnClosing(e);
            }
            #endregion
        }



        bool AddClosingAnimation = true;
        /// <summary>
        /// Runs once per armed close: it unsubscribes itself, lets a hidden window close at once,
        /// and re-arms the flag when another handler has already cancelled. Otherwise it cancels
        /// this close, fades opacity from 1 to 0 over 200 ms and closes again on completion;
        /// exceptions in either part are swallowed.
        /// </summary>
        private void WindowClosingAnimation(object sender, CancelEventArgs e)
        {
            try
            {
                Closing -= WindowClosingAnimation;
                if (Visibility != Visibility.Visible)
                    return;

                if (e.Cancel)
                {
                    AddClosingAnimation = true;
                    return;
                }


                #region Animation
                // Read before the close is cancelled and set again just before the second Close,
                // so a dialog caller gets the value present at the first close attempt.
                bool? Result = DialogResult;

                Duration Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
                DoubleAnimation DoubleAnimation = new DoubleAnimation(1, 0, Duration, FillBehavior.HoldEnd);
                DoubleAnimation.EasingFunction = new SineEase() { EasingMode = EasingMode.EaseOut };

                DoubleAnimation.Completed += (a, b) =>
                {
                    try
                    {
                        if (Result != null)
                            DialogResult = Result;

                        Close();
                    }
                    catch
                    {
                        return;
                    }
                }; 
                #endregion

                // Cancelling keeps the window open while the fade plays; the Completed handler
                // performs the real close.
                e.Cancel = true;
                BeginAnimation(OpacityProperty, DoubleAnimation);
            }
            catch { return; }
        }

        #endregion

        #region Window Behavior containers

        /// <summary>
        /// Remembers the state RefreshState last applied, so the radius is saved and zeroed only on
        /// entering Maximized and restored only on leaving it. Example: with radius 8, maximizing
        /// saves 8 and sets 0; resizes while maximized keep the saved 8; restoring sets 8 again.
        /// </summary>
        bool WasMaximized = false;
        private void RefreshState()
        {
            if (WindowState == WindowState.Maximized)
            {
                if (!WasMaximized)
                {
                    LastWindowCornerRadius = WindowCornerRadius;
                    WindowCornerRadius = new CornerRadius(0);

                    WasMaximized = true;
                }

                if (ShowMaxButton)
                {
                    PART_MaximizeButton.Visibility = Visibility.Collapsed;
                    PART_RestoreButton.Visibility = Visibility.Visible;
                }

                // A maximized window drops the 6-unit border margin, and the normal branch below
                // sets PART_Border_Thickness again.
                PART_Border.Margin = new Thickness(0);
            }
            else
            {
                if (WasMaximized)
                {
                    WindowCornerRadius = LastWindowCornerRadius;
                    WasMaximized = false;
                }

                if (ShowMaxButton)
                {
                    PART_MaximizeButton.Visibility = Visibility.Visible;
                    PART_RestoreButton.Visibility = Visibility.Collapsed;
                }

                PART_Border.Margin = PART_Border_Thickness;
            }
        }

        /// <summary>
        /// Exposes the overlay grid; it is null until Loaded has collected the template parts.
        /// </summary>
        public Panel GetBodyPanel()
        {
            return PART_WindowBody;
        } 
        #endregion


        #region WndProc Methods
        /// <summary>
        /// Handler for WM_COPYDATA strings: Tag is the sender's dwData and Message is the ANSI
        /// text. Returning true makes HookProc mark the message handled and return 1, which the
        /// sender's SendMessage reports as true. With several subscribers, only the last handler's
        /// return value counts.
        /// </summary>
        public delegate bool WindowMessageHandler(IntPtr Tag, string Message);
        public event WindowMessageHandler MessageEvent;

        /// <summary>
        /// Each case either rewrites the message data in place or sets Handled; anything not
        /// returned earlier gives IntPtr.Zero.
        /// </summary>
        public IntPtr HookProc(IntPtr HWnd, int Msg, IntPtr WParam, IntPtr LParam, ref bool Handled)
        {

            switch (Msg)
            {
                case (int)WM.GETMINMAXINFO:
                    #region WM_GetMinMaxInfo
                    // Workaround for fixing the maximized window being positioned slightly off-screen on multidisplay setups
                    // https://stackoverflow.com/questions/2390706/how-to-maximize-a-wpf-window-to-a-secondary-monitor/3358029#3358029

                    User32.MINMAXINFO MinMaxInfo = (User32.MINMAXINFO)Marshal.PtrToStructure(LParam, typeof(User32.MINMAXINFO));
                    // Without a monitor handle, the structure is written back unchanged.
                    IntPtr Monitor = User32.MonitorFromWindow(HWnd, 2);
                    if (Monitor != IntPtr.Zero)
                    {
                        // Calculate Workspace (without Taskbar)
                        User32.MONITORINFO WorkspaceInfo = new User32.MONITORINFO();
                        WorkspaceInfo.cbSize = Marshal.SizeOf(typeof(User32.MONITORINFO));
                        User32.GetMonitorInfo(Monitor, ref WorkspaceInfo);
                        
                        User32.RECT WorkspaceRect = WorkspaceInfo.rcWork;
                        User32.RECT MonitorRect = WorkspaceInfo.rcMonitor;

                        // Resolve DPI
                        uint DpiX, DpiY;
                        // Integer division by 96 turns the effective DPI into a whole-number scale
                        // factor; if the query fails, a factor of 1 is used.
                        uint OperationResult = ShCore.GetDpiForMonitor(Monitor, ShCore.MonitorDpiType.MDT_EFFECTIVE_DPI, out DpiX, out DpiY);
                        if (OperationResult == 0)
                        {
                            DpiX = DpiX / 96;
                            DpiY = DpiY / 96;
                        }
                        else
                        {
                            DpiX = 1;
                            DpiY = 1;
                        }

                        // Apply Limits (scaled)

                        #region Explanation

                        // Max Position = Difference between the upper-left corners of the X and Y axes (work area and full area) divided by the DPI multiplier to be correct.
                        // Absolute difference regardless of origin coordinates
                        // Can be computed by overlapping Work Area and Device Frame at the Upper Left corner

                        // Max Size = Difference between the lower right corner and the upper left corner of the X and Y axes (work area)
                        // Compute Difference to ignore origin coordinates 
                        #endregion

                        MinMaxInfo.ptMaxPosition.X = Math.Abs((WorkspaceRect.Left - MonitorRect.Left) / (int)DpiX);
                        // Example: with factor 2 and the work area's left edge 96 pixels right of
                        // the monitor's, for instance a taskbar on the left, ptMaxPosition.X is
                        // 48.
                        MinMaxInfo.ptMaxPosition.Y = Math.Abs((WorkspaceRect.Top - MonitorRect.Top) / (int)DpiY);

                        // Example: at 192 DPI the factor is 2, so a work area 3840 pixels wide
                        // gives ptMaxSize.X = 1920.
                        MinMaxInfo.ptMaxSize.X = Math.Abs((WorkspaceRect.Right - WorkspaceRect.Left) / (int)DpiX);
                        MinMaxInfo.ptMaxSize.Y = Math.Abs((WorkspaceRect.Bottom - WorkspaceRect.Top) / (int)DpiY);
                    }

                    // Copies the changed structure back into the caller's buffer, so the maximized
                    // position and size take effect.
                    Marshal.StructureToPtr(MinMaxInfo, LParam, true);
                    #endregion
                    break;


                case (int)WM.NCHITTEST:
                    #region WM_NCHitTest
                    // Workaround for two Issues:
                    // X Overflow in System.Windows.Controls.Primitives.Thumb.HitTestCore(PointHitTestParameters hitTestParameters)
                    // https://stackoverflow.com/questions/8986090/getting-nested-exception-from-wpf-textbox

                    // source of exception
                    // System.OverflowException: Overflow in System.Windows.Controls.Primitives.Thumb.HitTestCore(PointHitTestParameters hitTestParameters).
                    // at System.Windows.Controls.Primitives.Thumb.HitTestCore(PointHitTestParameters hitTestParameters);
                    // at MS.Internal.Media.VisualTreeUtils.EnsureVisual(Visual v);
                    // at System.Windows.Media.VisualTreeHelper.HitTest(Visual reference, HitTestFilterCallback filterCallback, HitTestResultCallback resultCallback, PointHitTestParameters hitTestParameters);
                    // at System.Windows.Controls.Primitives.Popup.SecurityHelper.IsFlowDirectionMixedInPopupTree(PopupControlService popupControlService);
                    // at System.Windows.Controls.Primitives.Popup.EvaluateIsFlowDirectionMixed();
                    // at System.Windows.Controls.Primitives.Popup.EvaluateEffectiveFlowDirection();
                    // at System.Windows.Controls.Primitives.Popup.OnOpenedPropertyChanged(Object o, DependencyPropertyChangedEventArgs args);
                    // at MS.Internal.CoreAppContextSwitches.<.cctor>g__DefineSwitches|16_0();
                    // at System.Windows.Data.BindingOperations.SetBinding(DependencyObject target, DependencyProperty dp, BindingBase binding);
                    // at System.Windows.Controls.Primitives.Popup.CreatePopupRoot();
                    // at System.Windows.Controls.Primitives.Popup.CreatePopupWindow(Window parentWindow, Boolean resizable, Boolean usesTransparency, Boolean allowsTransparency);
                    // at System.Windows.Controls.Primitives.Popup.set_Child(UIElement value);
                    // at System.Windows.Controls.ComboBox.SetupPopup();
                    // at System.Windows.Controls.ComboBox.SetupPopupWhenReady();
                    // at System.Windows.Controls.ComboBox.OnDropDownOpened(EventArgs e);
                    // at System.Windows.Controls.Primitives.Selector.Resize(Size constraint);
                    // at System.Windows.Controls.Primitives.Selector.MeasureOverride(Size constraint);
                    // at System.Windows.FrameworkElement.MeasureCore(Size availableSize);
                    // at System.Windows.UIElement.Measure(Size availableSize);
                    // at System.Windows.Controls.Primitives.Popup.get_Child();
                    // at System.Windows.Controls.Primitives.PopupControlService.ShouldForceEffectiveFlowDirectionOnPopupWindowTree();
                    // at System.Windows.Controls.Primitives.PopupControlService.UpdatePopupEffectiveFlowDirection(Popup popup, Window popupWindow, Window parentWindow);
                    // at System.Windows.Controls.Primitives.PopupControlService.GetEffectiveFlowDirectionForPopupWindow(Popup popup, Window parentWindow);
                    // at System.Windows.Controls.Primitives.PopupControlService.UpdateEffectiveFlowDirectionOnPopup(Popup popup, Window popupWindow, Window parentWindow);
                    // at System.Windows.Controls.Primitives.PopupControlService.CreatePopupWindow(Popup popup, Window parentWindow, Boolean isChildPopup, Boolean isChildPopupDependent);
                    // at System.Windows.Controls.Primitives.PopupControlService.UpdatePopupWindowState(Popup popup, Boolean force);
                    // at System.Windows.Controls.Primitives.PopupControlService.UpdatePopupPublicState(Popup popup, Boolean propagate, Boolean keepFocus, Boolean force);
                    // at System.Windows.Controls.ComboBox.set_IsDropDownOpen(Boolean value);

                    // Workaround custom:
                    // it seams to be found when the resize bilder is attached.
                    // I could workaround this exeption by doing a try-catch.

                    try
                    {
                        // In a 64-bit process, ToInt32 throws OverflowException when the value
                        // does not fit in an Int32; the message is then marked handled, so WPF
                        // skips its own processing of it.
                        LParam.ToInt32();
                    }
                    catch (OverflowException)
                    {
                        Handled = true;
                    }
                    #endregion
                    break;


                case (int)WM.COPYDATA:
                    #region WM_CopyData
                    // Source: https://stackoverflow.com/questions/45827181/how-to-send-messages-via-wndprocd

                    Handled = false;
                    // The payload is only read when there are subscribers: COPYDATASTRUCT is
                    // unpacked from LParam and lpData is read as a null-terminated ANSI string,
                    // matching what SendMessage below writes.
                    if (MessageEvent != null)
                    {
                        System.Windows.Forms.Message Msg2 = System.Windows.Forms.Message.Create(HWnd, Msg, WParam, LParam);

                        User32.COPYDATASTRUCT CDS = (User32.COPYDATASTRUCT)Msg2.GetLParam(typeof(User32.COPYDATASTRUCT));
                        string Command = Marshal.PtrToStringAnsi(CDS.lpData);

                        // A handler returning false leaves Handled false and the result zero, so
                        // the sender's SendMessage returns false.
                        if (MessageEvent(CDS.dwData, Command))
                        {
                            Handled = true;
                            return (IntPtr)1;
                        } 
                    }
                    #endregion
                    break;
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// True when at least one other process, by PID, has the same process name as this one.
        /// </summary>
        public static bool HasFriendlyProcesses()
        {
            string CurrentProcessName = Process.GetCurrentProcess().ProcessName;
            int CurrentPID = Process.GetCurrentProcess().Id;

            return System.Diagnostics.Process.GetProcesses().Where(P => P.ProcessName == CurrentProcessName && P.Id != CurrentPID).Any();
        }
        /// <summary>
        /// Lazily yields window handles of other processes with this process's name, skipping a
        /// process whose main window title lacks TitleNeedle when one is given. A non-zero main
        /// handle is yielded alone; otherwise every visible top-level window of that process is
        /// yielded. If Refresh or the title read throws, the handle stays zero and that process
        /// goes to the enumeration without the title check.
        /// </summary>
        public static IEnumerable<IntPtr> FindFriendlyWindowNeo(string TitleNeedle = null)
        {
            string CurrentProcessName = Process.GetCurrentProcess().ProcessName;
            int CurrentPID = Process.GetCurrentProcess().Id;

            IEnumerable<Process> Processes = Process.GetProcesses().Where(P => P.ProcessName == CurrentProcessName && P.Id != CurrentPID);

            foreach (Process Process in Processes)
            {
                IntPtr MainHandle = IntPtr.Zero;
                try
                {
                    Process.Refresh(); // update variables
                    if (TitleNeedle != null && !Process.MainWindowTitle.Contains(TitleNeedle))
                        continue;

                    MainHandle = Process.MainWindowHandle;
                }
                catch { }

                if (MainHandle == IntPtr.Zero)
                {
                    List<IntPtr> LocalCandidates = new List<IntPtr>();
                    // The callback returns true so the enumeration continues over all top-level
                    // windows; matches are collected first and only yielded after the enumeration
                    // ends.
                    User32.EnumWindows(delegate (IntPtr Hwnd, IntPtr lParam)
                    {
                        int PID = 0;
                        User32.GetWindowThreadProcessId(Hwnd, out PID);
                        if (PID == Process.Id && User32.IsWindowVisible(Hwnd))
                            LocalCandidates.Add(Hwnd);

                        return true;
                    }, IntPtr.Zero);

                    foreach (IntPtr Candidate in LocalCandidates)
                        yield return Candidate;
                }
                else
                    yield return MainHandle;
            }
        }

        /// <summary>
        /// Sends Message to WindowHandle as WM_COPYDATA with Tag in dwData. Returns true when the
        /// receiver's window procedure returns non-zero, which HookProc does only when a
        /// MessageEvent handler accepts the message. Both unmanaged buffers are released in finally
        /// whatever the outcome.
        /// </summary>
        public static bool SendMessage(IntPtr WindowHandle, IntPtr Tag, string Message)
        {
            IntPtr MessagePointer = IntPtr.Zero, CopyDataPointer = IntPtr.Zero;
            try
            {
                MessagePointer = Marshal.StringToHGlobalAnsi(Message);
                User32.COPYDATASTRUCT CopyData = new User32.COPYDATASTRUCT();
                CopyData.dwData = Tag;
                CopyData.lpData = MessagePointer;
                // The byte count under Encoding.Default plus one for the terminating null; for
                // example, "open" gives 5.
                CopyData.cbData = System.Text.Encoding.Default.GetByteCount(Message) + 1;

                CopyDataPointer = User32.StructAlloc(CopyData);

                return User32.SendMessage(WindowHandle, (uint)WM.COPYDATA, WindowHandle, CopyDataPointer) != IntPtr.Zero;
            }
            finally
            {
                User32.FreePtr(ref MessagePointer);
                User32.FreePtr(ref CopyDataPointer);
            }
        } 
        #endregion
    }

}
