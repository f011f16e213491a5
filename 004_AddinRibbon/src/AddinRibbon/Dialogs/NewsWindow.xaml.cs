/*
 * News window whose texts and picture all come from a ResourceManager. The constructor fills a
 * title, four step texts, a learn-more label and an image. The window can be dragged with the left
 * mouse button. Both the close button and the learn-more button end it, and learn-more first opens
 * a help page.
 */
using AddinRibbon.Utils;
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Input;


namespace AddinRibbon.Dialogs
{
    /// <summary>
    /// Interaction logic for NewsWindow.xaml
    /// </summary>
    public partial class NewsWindow : Window
    {
        public NewsWindow(ResourceManager Manager)
        {
            InitializeComponent();

            // Set resources

            this.NewsWindowTitle.Text = Manager.GetString("NewsWindow_NewsWindowTitle");
            this.NewsWindowStep1.Text = Manager.GetString("NewsWindow_NewsWindowStep1");
            this.NewsWindowStep2.Text = Manager.GetString("NewsWindow_NewsWindowStep2");
            this.NewsWindowStep3.Text = Manager.GetString("NewsWindow_NewsWindowStep3");
            this.NewsWindowStep4.Text = Manager.GetString("NewsWindow_NewsWindowStep4");
            this.NewsWindowLearnMore.Content = Manager.GetString("NewsWindow_NewsWindowLearnMore");

            // The ColorsNews resource is cast to System.Drawing.Bitmap, so a resource of another
            // type throws InvalidCastException here.
            this.Picture.Source = BitmapHelper.BitmapImageFactory(((System.Drawing.Bitmap)Manager.GetObject("ColorsNews")));
        }

        /// <summary>
        /// Disable Icon
        /// </summary>
        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }
        /// <summary>
        /// Close: X button
        /// </summary>
        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Open info page button
        /// </summary>
        private void LearMoreClick(object sender, RoutedEventArgs e)
        {
            // The address is handed to the shell's default handler before the window closes.
            Process.Start("https://docs.example/color-process-extension/#how-to-preview-and-apply-the-update");
            Close();
        }

        /// <summary>
        /// Allow Drag
        /// </summary>
        private void WindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, which is
            // why other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }
    }
}
