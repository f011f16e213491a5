/*
 * Stand-in for MahApps.Metro's dialogs (the outside library is not served by NuGet): message,
 * input and login dialogs shown as small modal windows over the MetroWindow, with the settings,
 * results and the DialogClosed event that 009's callers use.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogResult
    {
        Canceled = -1,
        Negative = 0,
        Affirmative = 1
    }

    public enum MessageDialogStyle
    {
        Affirmative,
        AffirmativeAndNegative
    }

    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";

        public string NegativeButtonText { get; set; } = "Cancel";

        public MessageDialogResult DefaultButtonFocus { get; set; } = MessageDialogResult.Affirmative;
    }

    public class LoginDialogSettings : MetroDialogSettings
    {
        public bool ShouldHideUsername { get; set; }

        /// <summary>
        /// Adds a check box that shows the typed password in clear.
        /// </summary>
        public bool EnablePasswordPreview { get; set; }

        public string PasswordWatermark { get; set; } = "Password";

        public Visibility NegativeButtonVisibility { get; set; } = Visibility.Collapsed;
    }

    public class LoginDialogData
    {
        public string Username { get; internal set; }

        public string Password { get; internal set; }
    }

    public class DialogStateChangedEventArgs : EventArgs
    {
    }

    public static class DialogManager
    {
        /// <summary>
        /// Raised after any dialog of this class has closed.
        /// </summary>
        public static event EventHandler<DialogStateChangedEventArgs> DialogClosed;

        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow Window, string Title, string Message, MessageDialogStyle Style = MessageDialogStyle.Affirmative, MetroDialogSettings Settings = null)
        {
            Settings = Settings ?? new MetroDialogSettings();
            bool? Answer = ShowDialog(Window, Title, Message, null, Settings, Style == MessageDialogStyle.AffirmativeAndNegative);
            return Task.FromResult(Answer == true ? MessageDialogResult.Affirmative : Style == MessageDialogStyle.Affirmative ? MessageDialogResult.Canceled : MessageDialogResult.Negative);
        }

        /// <summary>
        /// The entered text, or null when the dialog is cancelled.
        /// </summary>
        public static Task<string> ShowInputAsync(this MetroWindow Window, string Title, string Message, MetroDialogSettings Settings = null)
        {
            TextBox Input = new TextBox();
            bool? Answer = ShowDialog(Window, Title, Message, Input, Settings ?? new MetroDialogSettings(), true);
            return Task.FromResult(Answer == true ? Input.Text : null);
        }

        /// <summary>
        /// The entered user and password, or null when the dialog is cancelled.
        /// </summary>
        public static Task<LoginDialogData> ShowLoginAsync(this MetroWindow Window, string Title, string Message, LoginDialogSettings Settings = null)
        {
            Settings = Settings ?? new LoginDialogSettings();
            TextBox User = new TextBox { Visibility = Settings.ShouldHideUsername ? Visibility.Collapsed : Visibility.Visible, Margin = new Thickness(0, 0, 0, 6) };
            PasswordBox Password = new PasswordBox { ToolTip = Settings.PasswordWatermark };
            TextBox Preview = new TextBox { IsReadOnly = true, Visibility = Visibility.Collapsed };
            Password.PasswordChanged += (s, e) => Preview.Text = Password.Password;
            CheckBox ShowPassword = new CheckBox { Content = Settings.PasswordWatermark, Visibility = Settings.EnablePasswordPreview ? Visibility.Visible : Visibility.Collapsed };
            ShowPassword.Checked += (s, e) => Preview.Visibility = Visibility.Visible;
            ShowPassword.Unchecked += (s, e) => Preview.Visibility = Visibility.Collapsed;

            StackPanel Fields = new StackPanel();
            Fields.Children.Add(User);
            Fields.Children.Add(Password);
            Fields.Children.Add(Preview);
            Fields.Children.Add(ShowPassword);

            bool? Answer = ShowDialog(Window, Title, Message, Fields, Settings, Settings.NegativeButtonVisibility == Visibility.Visible);
            return Task.FromResult(Answer == true ? new LoginDialogData { Username = User.Text, Password = Password.Password } : null);
        }

        private static bool? ShowDialog(Window Owner, string Title, string Message, UIElement Input, MetroDialogSettings Settings, bool WithNegative)
        {
            StackPanel Body = new StackPanel { Margin = new Thickness(16) };
            Body.Children.Add(new TextBlock { Text = Message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12) });
            if (Input != null)
                Body.Children.Add(Input);

            Window Dialog = new Window
            {
                Title = Title,
                Owner = Owner,
                Content = Body,
                SizeToContent = SizeToContent.WidthAndHeight,
                MinWidth = 320,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen
            };

            StackPanel Buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            Button Affirmative = new Button { Content = Settings.AffirmativeButtonText, MinWidth = 80, Margin = new Thickness(4, 0, 0, 0), IsDefault = true };
            Affirmative.Click += (s, e) => Dialog.DialogResult = true;
            Buttons.Children.Add(Affirmative);
            if (WithNegative)
            {
                Button Negative = new Button { Content = Settings.NegativeButtonText, MinWidth = 80, Margin = new Thickness(4, 0, 0, 0), IsCancel = true };
                Buttons.Children.Add(Negative);
                if (Settings.DefaultButtonFocus == MessageDialogResult.Negative)
                    Dialog.Loaded += (s, e) => Negative.Focus();
            }
            Body.Children.Add(Buttons);

            try
            {
                return Dialog.ShowDialog();
            }
            finally
            {
                DialogClosed?.Invoke(Owner, new DialogStateChangedEventArgs());
            }
        }
    }
}
