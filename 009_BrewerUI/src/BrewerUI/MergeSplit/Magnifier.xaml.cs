/*
 * Shows one page enlarged over a panel and lets the user step to neighbouring pages. The owner
 * supplies delegates: the previous and next ones take a page and return its neighbour or null, and
 * the closed one is raised by the close button, a mouse-up on the grid or Escape. Whether each
 * direction is available is found by calling the matching delegate with the current page, and each
 * state change raises PropertyChanged for the XAML bindings. Left and Right keys raise a Click on
 * the arrow buttons, so keyboard and mouse both go through ChangePageClick.
 */
using BrewerUI.Localization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace BrewerUI.MergeSplit
{
    /// <summary>
    /// Interaction logic for Magnifier.xaml
    /// </summary>
    public partial class Magnifier : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Backing field for OnPreviousPageRequested; because it is public, assigning it directly
        /// skips the availability update done by the property setter.
        /// </summary>
        public MagnifierNewPreview InternalOnPreviousPageRequested;
        public MagnifierNewPreview InternalOnNextPageRequested;
        private Image InternalPreview;
        private bool InternalNextAvailable;
        private bool InternalPreviousAvailable;

        #endregion Members

        #region Constructors

        public Magnifier(Panel OverlaidPanel, PageToMerge Page)
        {
            this.OverlaidPanel = OverlaidPanel;
            Current = Page;
            // LayoutTransform rotates the page by its RotationOffset and lets layout size the
            // rotated image.
            Preview = new Image()
            {
                Source = ImageUtils.GetZoomedPage(Page),
                LayoutTransform = new RotateTransform(Page.RotationOffset, 0.5, 0.5)
            };
            InitializeComponent();
            DataContext = this;
        }

        #endregion Constructors

        #region Properties

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public Panel OverlaidPanel { get; }
        public PageToMerge Current { get; internal set; }
        /// <summary>
        /// Falls back to 1 when no page is set.
        /// </summary>
        public int PageNumber
        {
            get
            {
                if (Current == null)
                {
                    return 1;
                }
                return Current.Page;
            }
        }

        public MagnifierClosed OnMagnifierClosed { get; internal set; }
        public MagnifierNewPreview OnPreviousPageRequested
        {
            get
            {
                return InternalOnPreviousPageRequested;
            }
            set
            {
                if (InternalOnPreviousPageRequested != value)
                {
                    InternalOnPreviousPageRequested = value;
                    // Probes the new delegate with the current page; a non-null neighbour means
                    // the previous direction has somewhere to go.
                    PreviousAvailable = OnPreviousPageRequested?.Invoke(Current) != null;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("OnPreviousPageRequested"));
                }
            }
        }
        public MagnifierNewPreview OnNextPageRequested
        {
            get
            {
                return InternalOnNextPageRequested;
            }
            set
            {
                if (InternalOnNextPageRequested != value)
                {
                    InternalOnNextPageRequested = value;
                    // Same probe as the previous-page setter, for the next direction.
                    NextAvailable = OnNextPageRequested?.Invoke(Current) != null;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("OnNextPageRequested"));
                }
            }
        }

        /// <summary>
        /// Depends only on whether a delegate is set, not on whether it returns a page; Hidden
        /// keeps the button's space in the layout.
        /// </summary>
        public Visibility PreviousButtonVisibility
        {
            get
            {
                if (OnPreviousPageRequested == null)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }
        public Visibility NextButtonVisibility
        {
            get
            {
                if (OnNextPageRequested == null)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }
        public Image Preview
        {
            get
            {
                return InternalPreview;
            }
            set
            {
                if (InternalPreview != value)
                {
                    InternalPreview = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Preview"));
                }
            }
        }
        public bool NextAvailable
        {
            get
            {
                return InternalNextAvailable;
            }
            set
            {
                if (InternalNextAvailable != value)
                {
                    InternalNextAvailable = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("NextAvailable"));
                }
            }
        }
        public bool PreviousAvailable
        {
            get
            {
                return InternalPreviousAvailable;
            }
            set
            {
                if (InternalPreviousAvailable != value)
                {
                    InternalPreviousAvailable = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("PreviousAvailable"));
                }
            }
        }

        #endregion Properties

        #region Methods

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            OnMagnifierClosed?.Invoke();
        }

        private void GridMouseUp(object sender, MouseButtonEventArgs e)
        {
            OnMagnifierClosed?.Invoke();
        }

        /// <summary>
        /// The back button is recognised by its Name; any other sender, including the Click raised
        /// on GoForward, moves forward.
        /// </summary>
        private void ChangePageClick(object sender, RoutedEventArgs e)
        {
            PageToMerge NewPage;
            if ((sender as FrameworkElement)?.Name == "GoBack")
            {
                NewPage = OnPreviousPageRequested?.Invoke(Current);
            }
            else
            {
                NewPage = OnNextPageRequested?.Invoke(Current);
            }
            if (NewPage != null)
            {
                Preview = new Image()
                {
                    Source = ImageUtils.GetZoomedPage(NewPage),
                    LayoutTransform = new RotateTransform(NewPage.RotationOffset, 0.5, 0.5)
                };
                // Both directions are re-probed from the new page before Current changes, so the
                // buttons reflect the neighbours of the page now shown.
                NextAvailable = OnNextPageRequested?.Invoke(NewPage) != null;
                PreviousAvailable = OnPreviousPageRequested?.Invoke(NewPage) != null;
                Current = NewPage;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("PageNumber"));
                // At either end, focus moves to the preview image, away from an arrow button whose
                // direction has run out.
                if (NextAvailable == false || PreviousAvailable == false)
                {
                    Keyboard.Focus(PreviewImage);
                }
            }
        }

        /// <summary>
        /// Marking the event handled while the button is disabled stops the mouse press from
        /// bubbling further up the element tree.
        /// </summary>
        private void GoBackEventPit(object sender, MouseButtonEventArgs e)
        {
            e.Handled = GoBack.IsEnabled == false;
        }
        private void GoForwardEventPit(object sender, MouseButtonEventArgs e)
        {
            e.Handled = GoForward.IsEnabled == false;
        }

        /// <summary>
        /// Each handled key stops further routing; any other key is left for other handlers.
        /// </summary>
        private void UserControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left)
            {
                e.Handled = true;
                GoBack.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                return;
            }
            if (e.Key == Key.Right)
            {
                e.Handled = true;
                GoForward.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                return;
            }
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                OnMagnifierClosed?.Invoke();
                return;
            }
        }

        /// <summary>
        /// Keyboard focus starts inside the control so its KeyDown handler receives arrow and
        /// Escape keys; the forward button gets focus when visible, otherwise the image does.
        /// </summary>
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            if (GoForward.Visibility == Visibility.Visible)
            {
                Keyboard.Focus(GoForward);
            }
            else
            {
                Keyboard.Focus(PreviewImage);
            }
        }
        #endregion Methods
    }
}
