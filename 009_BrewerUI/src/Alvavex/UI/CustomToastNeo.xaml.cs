/*
 * Shows a toast message in this control and fades it out after a delay chosen by ToastDuration.
 * ShowToast sets the view model's type and text, makes the Toast element visible and moves
 * keyboard focus to it, remembering where focus was before. The visibility change then starts a
 * delayed opacity fade, and the fade's completion calls CloseToast. The close button and Escape
 * dismiss the toast early through ExitToast, which removes the running fade before closing.
 * CloseToast hides the control and gives focus back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Alvavex.UI
{
    /// <summary>
    /// Logica di interazione per CustomToastNeo.xaml
    /// </summary>
    public partial class CustomToastNeo : UserControl
    {
        CustomToastNeoViewModel VM;
        IInputElement FocusCache;
        /// <summary>
        /// Kept between calls: the overload without a duration reuses whatever the last call set,
        /// which is Normal at first.
        /// </summary>
        ToastDuration Duration = ToastDuration.Normal;

        public CustomToastNeo()
        {
            VM = new CustomToastNeoViewModel(GetInfoColor);
            this.DataContext = VM;
            this.InitializeComponent();
        }

        public void ShowToast(ToastType Type, string Text, bool ShowExit = true)
        {
            VM.SetType(Type);
            // The cross is shown or collapsed on every call, following ShowExit.
            ExitCross.Visibility = ShowExit ? Visibility.Visible : Visibility.Collapsed;

            ToastText.IsEnabled = true;
            this.Toast.Visibility = Visibility.Visible;
            this.Toast.Opacity = 1;

            VM.UpdateToastValues(Text);

            // Focus is cached only when it is outside the toast, so a second toast shown while the
            // first has focus still returns focus to the original element.
            if (!(Keyboard.FocusedElement is Visual v && this.Toast.IsAncestorOf(v)))
                FocusCache = Keyboard.FocusedElement;
            this.Toast.Focus();
        }

        public void ShowToast(ToastType Type, ToastDuration Duration, string Text, bool ShowExit = true)
        {
            this.Duration = Duration;
            ShowToast(Type, Text, ShowExit);
        }

        //I need to convert a string in a NEO SolidColorBrush
        SolidColorBrush GetInfoColor(string Brush)
        {
            // Passed to the view model as a callback. The four known names resolve to themselves
            // and any other name falls back to NeoInfoFC; FindResource throws if the resource is
            // missing.
            switch (Brush)
            {
                case nameof(GlobResNeo.NeoSuccessFC):
                case nameof(GlobResNeo.NeoWarningFC):
                case nameof(GlobResNeo.NeoErrorFC):
                case nameof(GlobResNeo.NeoInfoFC):
                    return (SolidColorBrush)FindResource(Brush);
                default:
                    return (SolidColorBrush)FindResource(nameof(GlobResNeo.NeoInfoFC));
            }
        }
        private delegate void UpdateDelegate();

        private void ExitClick(object sender, RoutedEventArgs e)
        {
            ExitToast();
        }

        void ExitToast()
        {
            // An animation whose BeginTime is null removes the pending fade on Opacity before the
            // toast closes.
            this.BeginAnimation(OpacityProperty, new DoubleAnimation() { BeginTime = null });
            CloseToast();
        }
        private void ToastPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ExitToast();
            }
        }

        private void CloseToast()
        {
            this.Visibility = Visibility.Hidden;
            ToastText.IsEnabled = false;
            // Restores full opacity so the next show starts opaque.
            this.Opacity = 1;
            if (FocusCache != null)
                FocusCache.Focus();
        }

        private void UserControlVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Toast.IsVisible)
            {
                int StartingSec = 5;
                // Delay before fading: Quick is 1 s, Normal 5 s and Long 10 s. The fade lasts 0.2
                // s, so a Long toast is gone at 10.2 s.
                switch (Duration)
                {
                    case ToastDuration.Quick:
                        StartingSec = 1;
                        break;
                    case ToastDuration.Long:
                        StartingSec = 10;
                        break;
                }

                DoubleAnimation FadeAnim = new DoubleAnimation()
                {
                    To = 0,
                    BeginTime = TimeSpan.FromSeconds(StartingSec),
                    Duration = TimeSpan.FromSeconds(0.2),
                    FillBehavior = FillBehavior.Stop,
                };
                // FillBehavior.Stop drops the animated value once the fade completes, and
                // Completed then hides the control.
                FadeAnim.Completed += delegate (object s, EventArgs _)
                {
                    CloseToast();
                };
                this.BeginAnimation(OpacityProperty, FadeAnim);
            }
        }
    }
}
