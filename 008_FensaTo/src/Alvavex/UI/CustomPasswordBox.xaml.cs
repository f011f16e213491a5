/*
 * Wraps a PasswordBox with a hidden TextBox and an eye image, so that holding the mouse on the eye
 * shows the typed password as plain text. Pressing copies the masked password into the text box
 * and swaps which box is visible; releasing the button or leaving the image restores the masked
 * box. Three bool dependency properties, all true by default, control the initial focus, the white
 * padded look and whether the eye is shown. They are read only on Loaded, so later changes do not
 * alter the view. PasswordChanged from the inner box is raised again on this control unless
 * DoNotProcessNextPasswordChange is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

namespace Alvavex.UI
{
    public partial class CustomPasswordBox : UserControl
    {
        /// <summary>
        /// The property is registered under the name HasFocus, which is the name the CLR wrapper
        /// below uses.
        /// </summary>
        public static readonly DependencyProperty FocusProperty = DependencyProperty.Register("HasFocus", typeof(bool), typeof(CustomPasswordBox), new UIPropertyMetadata(true));
        public static readonly DependencyProperty ShowLockProperty = DependencyProperty.Register("ShowLock", typeof(bool), typeof(CustomPasswordBox), new UIPropertyMetadata(true));
        public static readonly DependencyProperty ShowPreviewProperty = DependencyProperty.Register("ShowPreview", typeof(bool), typeof(CustomPasswordBox), new UIPropertyMetadata(true));

        public CustomPasswordBox()
        {
            InitializeComponent();
            // This handler runs alongside CustomPasswordBoxLoaded, which is wired in XAML; both
            // fire on the same Loaded event.
            Loaded += CustomPasswordBox_Loaded;
        }

        private void CustomPasswordBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (HasFocus) SecuredPassword.Focus();
        }

        #region Properties
        public bool HasFocus
        {
            get { return (bool)GetValue(FocusProperty); }
            set { SetValue(FocusProperty, value); }
        }

        public bool ShowLock
        {
            get { return (bool)GetValue(ShowLockProperty); }
            set { SetValue(ShowLockProperty, value); }
        }

        public bool ShowPreview
        {
            get { return (bool)GetValue(ShowPreviewProperty); }
            set { SetValue(ShowPreviewProperty, value); }
        }
        #endregion

        #region Peek Password Preview
        /// <summary>
        /// Shows the password in plain text.
        /// </summary>
        private void PeekMouseDown(object sender, MouseButtonEventArgs e)
        {
            PeekPassword.Source = new BitmapImage(new System.Uri("Resources/eye_pressed.png", System.UriKind.Relative));
            // The text box gets a one-time copy of the password, and typing in it is not written
            // back to SecuredPassword.
            PlainTextPassword.Text = SecuredPassword.Password;
            PlainTextPassword.Visibility = Visibility.Visible;
            SecuredPassword.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hides the password.
        /// </summary>
        private void PeekMouseUp(object sender, MouseButtonEventArgs e)
        {
            HidePassword();
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Sets the view states related.
        /// </summary>
        private void UpdateViewState()
        {
            // With ShowLock false, both boxes get 28 px of right padding, which is wider than the
            // 16 px eye plus its 6 px margin, so text stays clear of the image.
            if (!ShowLock)
            {
                PlainTextPassword.Background = new SolidColorBrush(Colors.White);
                SecuredPassword.Background = new SolidColorBrush(Colors.White);
                PlainTextPassword.Padding = new Thickness(0, 0, 28, 0);
                SecuredPassword.Padding = new Thickness(0, 0, 28, 0);
            }

            if (!ShowPreview)
                PeekPassword.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Called when the user control is loaded.
        /// </summary>
        private void CustomPasswordBoxLoaded(object sender, RoutedEventArgs e)
        {
            UpdateViewState();
        }

        /// <summary>
        /// Swallows exactly one PasswordChanged event and then resets itself. Setting it before a
        /// programmatic change keeps listeners from seeing that change.
        /// </summary>
        public bool DoNotProcessNextPasswordChange = false;
        public event RoutedEventHandler PasswordChanged;
        /// <summary>
        /// cascades the password changed event
        /// </summary>
        private void SecuredPasswordChanged(object sender, RoutedEventArgs args)
        {
            if (DoNotProcessNextPasswordChange)
            { DoNotProcessNextPasswordChange = false; return; }

            // Raised again with this control as the sender and with the original event args.
            if (PasswordChanged != null) PasswordChanged(this, args);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the visual state to previous
        /// </summary>
        private void HidePassword()
        {
            PeekPassword.Source = new BitmapImage(new System.Uri("Resources/eye_normal.png", System.UriKind.Relative));
            SecuredPassword.Visibility = Visibility.Visible;
            PlainTextPassword.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Leaving the image also hides the password, so releasing the button outside the eye
        /// cannot leave the password shown.
        /// </summary>
        private void PeekMouseLeave(object sender, MouseEventArgs e)
        {
            HidePassword();
        }
        #endregion
    }
}
