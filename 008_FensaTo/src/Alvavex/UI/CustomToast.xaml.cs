/*
 * Shows a coloured notification strip that fades out on its own. ShowToast picks an icon and one
 * brush for each ToastType, sets the text and makes the control visible. That change of visibility
 * starts a fade whose delay comes from the stored ToastDuration. When the fade ends, opacity goes
 * back to 1 and the control is hidden, ready for the next call. The cross hides the toast at once
 * after cancelling any running fade.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace Alvavex.UI
{
    public partial class CustomToast
    {
        #region Fields
        private delegate void UpdateDelegate();
        /// <summary>
        /// Read when the toast becomes visible. Only the four-argument ShowToast changes it, so the
        /// shorter overload uses whichever duration was set last, which is Normal until then.
        /// </summary>
        private ToastDuration Duration = ToastDuration.Normal;
        #endregion

        public CustomToast()
        {
            InitializeComponent(); 
        }

        public void ShowToast(ToastType Type, string Text, bool ShowExit = true)
        {
            SetType(Type);

            if (!ShowExit)
            {
                ExitCross.Visibility = Visibility.Collapsed;
            }
            else
            {
                ExitCross.Visibility = Visibility.Visible;
            }

            ToastText.Text = Text;
            // Setting Visible is what starts the timer, through UserControlVisibilityChanged. If
            // the toast is already visible, no change event fires and the running fade keeps its
            // old timing.
            Toast.Visibility = Visibility.Visible;
        }

        public void ShowToast(ToastType Type, ToastDuration Duration, string Text, bool ShowExit = true)
        {
            this.Duration = Duration;
            SetType(Type);

            if (!ShowExit)
            {
                ExitCross.Visibility = Visibility.Collapsed;
            }
            else
            {
                ExitCross.Visibility = Visibility.Visible;
            }

            ToastText.Text = Text;
            Toast.Visibility = Visibility.Visible;
        }

        private void SetType(ToastType Type)
        {
            // A value outside the four cases leaves the icon and colours from the previous call.
            switch(Type)
            {
                case ToastType.Success:
                    ImageIcon.Source = new BitmapImage(new System.Uri("Resources/success.png", System.UriKind.Relative));
                    SetToastColor((SolidColorBrush)new BrushConverter().ConvertFrom("#FF50A06E"));
                    break;

                case ToastType.Information:
                    ImageIcon.Source = new BitmapImage(new System.Uri("Resources/information.png", System.UriKind.Relative));
                    SetToastColor((SolidColorBrush)new BrushConverter().ConvertFrom("#FF00558C"));
                    break;

                case ToastType.Warning:
                    ImageIcon.Source = new BitmapImage(new System.Uri("Resources/warning.png", System.UriKind.Relative));
                    SetToastColor((SolidColorBrush)new BrushConverter().ConvertFrom("#FFF0C32D"));
                    break;

                case ToastType.Error:
                    ImageIcon.Source = new BitmapImage(new System.Uri("Resources/error.png", System.UriKind.Relative));
                    SetToastColor((SolidColorBrush)new BrushConverter().ConvertFrom("#FF961E29"));
                    break;
            }
        }

        private void SetToastColor(SolidColorBrush Color)
        {
            // One brush colours the border, both cross lines and the text.
            Border.BorderBrush = Color;
            Cross1.Stroke = Color;
            Cross2.Stroke = Color;
            ToastText.Foreground = Color;
        }

        private void ExitClick(object sender, MouseButtonEventArgs e)
        {        
            // Applying an animation with a null BeginTime to Opacity stops the running fade and
            // lets the local opacity show again. Hiding afterwards raises the visibility handler
            // with IsVisible false, which starts nothing.
            BeginAnimation(OpacityProperty, new DoubleAnimation { BeginTime = null });
            this.Visibility = Visibility.Hidden;
        }

        private void UserControlVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding also raises this event, so only the change to visible starts a fade.
            if (Toast.IsVisible == true)
            {
                // Normal or any unknown value waits 5 s, Quick waits 1 s and Long waits 10 s, and
                // then the fade lasts 0.2 s. A Long toast is therefore gone about 10.2 s after it
                // appears.
                int Seconds = 5;

                switch(Duration)
                {
                    case ToastDuration.Quick:
                        Seconds = 1;
                        break;

                    case ToastDuration.Long:
                        Seconds = 10;
                        break;

                    case ToastDuration.Normal:
                    default:
                        break;
                }
                
                // FillBehavior.Stop drops the animated 0 once the fade ends. The Completed handler
                // also sets Opacity to 1 before hiding, so the next ShowToast starts fully opaque.
                var fadeOutAnimation = new DoubleAnimation()
                {
                    To = 0,
                    BeginTime = TimeSpan.FromSeconds(Seconds),
                    Duration = TimeSpan.FromSeconds(0.200),
                    FillBehavior = FillBehavior.Stop
                };

                // A fresh animation and handler are made each time the toast shows, so handlers do
                // not pile up on one animation.
                fadeOutAnimation.Completed += (s, _) => {
                    this.Opacity = 1;
                    this.Visibility = Visibility.Hidden;
                };
                this.BeginAnimation(UIElement.OpacityProperty, fadeOutAnimation);
            }
        }       
    }
}
