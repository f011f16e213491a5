using AddinRibbon.Utils;
using System;
using System.Windows;



namespace AddinRibbon.Dialogs
{
    /// <summary>
    /// Interaction logic for Custommessagebox.xaml
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        /// <summary>
        /// Stays None when the window is closed with its X button.
        /// </summary>
        public ResultButton Result { get; set; }

        public CustomMessageBox(String Title, String Message, String Button1, String Button2)
        {
            InitializeComponent();

            // Set body
            this.Title = Title;
            this.Body.Text = Message;
            this.Button1.Content = Button1;
            this.Button2.Content = Button2;
        }


        /// <summary>
        /// Disable Icon
        /// </summary>
        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }

        /// <summary>
        /// Button 1 Handler
        /// </summary>
        private void Button1Click(object sender, RoutedEventArgs e)
        {
            // Set result
            this.Result = ResultButton.Button1;
            // Setting DialogResult closes a window opened with ShowDialog; the following Close is
            // redundant but harmless.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Button 2 Handler
        /// </summary>
        private void Button2Click(object sender, RoutedEventArgs e)
        {
            // Set result
            this.Result = ResultButton.Button2;
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Indicates the button the user clicked on. 
        /// None indicates error, i.e. dialog was closed as result of using the Windows "X" button to close the dialog
        /// </summary>
        public enum ResultButton
        {
            None,
            Button1,
            Button2
        }
    }
}
