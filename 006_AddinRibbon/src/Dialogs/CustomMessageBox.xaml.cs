/*
 * A two-button message box whose constructor sets the window title, message text and both button
 * captions. Each button click records which button was pressed in Result, sets DialogResult to
 * true and closes the window.
 */
using System;
using System.Windows;
using AddinRibbon.Utils;
using App.Strings;

namespace AddinRibbon.Dialogs
{
    public partial class CustomMessageBox : Window
    {
        public enum ResultButton
        {
            None, Button1, Button2
        }

        /// <summary>
        /// Stays None if the window is closed any other way than through one of the two buttons,
        /// for example with the title bar close button.
        /// </summary>
        public ResultButton Result { get; set; } = ResultButton.None;

        public CustomMessageBox(string Title, string Message, string Button1, string Button2)
        {
            InitializeComponent();

            this.Title = Title;
            MessageTextBlock.Text = Message;
            FirstButton.Content = Button1;
            SecondButton.Content = Button2;
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }

        private void Button_Button1_Click(object sender, RoutedEventArgs e)
        {
            Result = ResultButton.Button1;
            DialogResult = true;
            Close();
        }

        private void Button_Button2_Click(object sender, RoutedEventArgs e)
        {
            Result = ResultButton.Button2;
            DialogResult = true;
            Close();
        }
    }
}
