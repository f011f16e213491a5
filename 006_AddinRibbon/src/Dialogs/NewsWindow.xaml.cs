/*
 * Shows a news window whose title, body, date, version, link caption, button caption and image are
 * all read from a ResourceManager in the constructor. The window can be dragged with the left
 * mouse button. It closes through a close button, or after the contact button opens an external
 * target through the shell.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using AddinRibbon.Native;
using AddinRibbon.Utils;
using App.Strings;

namespace AddinRibbon.Dialogs
{
    public partial class NewsWindow : Window
    {
        public NewsWindow(System.Resources.ResourceManager Manager)
        {
            InitializeComponent();

            TitleTextBlock.Text = Manager.GetString(StringTable.dj());
            BodyTextBlock.Text = Manager.GetString(StringTable.dK());
            DateTextBlock.Text = Manager.GetString(StringTable.dk());
            VersionTextBlock.Text = Manager.GetString(StringTable.dL());
            LinkTextBlock.Text = Manager.GetString(StringTable.dl());
            ReadMoreButton.Content = Manager.GetString(StringTable.dM());
            NewsImage.Source = BitmapConverter.ToBitmapImage((System.Drawing.Bitmap)Manager.GetObject(StringTable.dm()));
        }




        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }
        private void CloseWindow_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ContactUsClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(StringTable.dN());
            Close();
        }

        /// <summary>
        /// DragMove throws unless the left button is pressed, so other buttons are ignored here.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
