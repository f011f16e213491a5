/*
 * Shows an error message in a draggable WPF window. The window either shows text only with the
 * picture collapsed, or takes a warning bitmap from a ResourceManager, re-encodes it as GIF into a
 * MemoryStream and plays it as an animated source. The OK button closes the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Resources;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using WpfAnimatedGif;
using AddinRibbon.Utils;
using System.Drawing.Imaging;

namespace ValbeVio
{
    /// <summary>
    /// CustomizedErrorMsgBox.xaml 的交互逻辑
    /// </summary>
    public partial class CustomizedErrorMsgBox : Window
    {
        /// <summary>
        /// Holds the GIF bytes that the image is loaded from, and is disposed only in the
        /// finalizer.
        /// </summary>
        private MemoryStream gifStream = new MemoryStream();

        public CustomizedErrorMsgBox()
        {
            InitializeComponent();
        }

        public CustomizedErrorMsgBox(string msg) : this()
        {
            ErrorMsg.Text = msg;
            Gif.Visibility = Visibility.Collapsed;
        }

        public CustomizedErrorMsgBox(string msg, ResourceManager manager) : this()
        {
            ErrorMsg.Text = msg;
            var image = manager.GetObject(Constant.WarningGif) as System.Drawing.Bitmap;
            image.Save(gifStream, ImageFormat.Gif);
            gifStream.Position = 0;

            BitmapImage bit = new BitmapImage();
            bit.BeginInit();
            // OnLoad makes EndInit read the whole image into memory when it loads.
            bit.CacheOption = BitmapCacheOption.OnLoad;
            bit.StreamSource = gifStream;
            bit.EndInit();
            ImageBehavior.SetAnimatedSource(Gif, bit);
        }

        ~CustomizedErrorMsgBox()
        {
            gifStream.Dispose();
        }

        void WindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press starts DragMove, because DragMove needs the left mouse
            // button to be down.
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private void BtnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }

        private void OnWindowLoad(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
