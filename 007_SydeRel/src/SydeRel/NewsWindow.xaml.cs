/*
 * Borderless information window that shows localized step texts and an image loaded from the
 * resource manager. It converts that GDI+ bitmap into a frozen WPF image, can open a help address,
 * and can be dragged with the left mouse button.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Resources;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AddinRibbon;

namespace SydeRel
{
	/// <summary>
	/// Interaction logic for NewsWindow.xaml
	/// </summary>
	public partial class NewsWindow : Window
	{
		public NewsWindow(ResourceManager Manager)
		{
			InitializeComponent();
			NewsWindowTitle.Text = Manager.GetString("NewsWindowTitle");
			NewsWindowStep1.Text = Manager.GetString("NewsWindowStep1");
			NewsWindowStep2.Text = Manager.GetString("NewsWindowStep2");
			NewsWindowStep3.Text = Manager.GetString("NewsWindowStep3");
			NewsWindowStep4.Text = Manager.GetString("NewsWindowStep4");
			NewsWindowLearnMore.Content = Manager.GetString("NewsWindowLearnMore");

			Picture.Source = BitmapImageFactory((System.Drawing.Bitmap)Manager.GetObject("e-rechnung"));
		}

		void WindowSourceInitialized(object sender, EventArgs e)
		{
			IconHelper.RemoveIcon(this);
		}

		/// <summary>
		/// The bitmap is encoded as PNG into memory and decoded again. The stream is rewound first
		/// so the decoder reads from the start.
		/// </summary>
		public System.Windows.Media.Imaging.BitmapImage BitmapImageFactory(System.Drawing.Bitmap Source)
		{
			BitmapImage Result = new BitmapImage();

			using (MemoryStream Memory = new MemoryStream())
			{
				Source.Save(Memory, ImageFormat.Png);
				Memory.Position = 0;
				Result.BeginInit();
				Result.StreamSource = Memory;
				// OnLoad forces decoding during EndInit, which lets the stream be disposed when
				// the using block ends. Freeze makes the image read-only and usable from other
				// threads.
				Result.CacheOption = BitmapCacheOption.OnLoad;
				Result.EndInit();
				Result.Freeze();
			}

			return Result;
		}

		void CloseClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		void LearMoreClick(object sender, RoutedEventArgs e)
		{
			// The address is passed to Process.Start, and the window closes right after it.
			Process.Start("https://update.vendor.example/pdfbrewer/redirect.php?page=help::addin");
			Close();
		}

		void WindowMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Left-button presses anywhere on the window start a drag, which stands in for a title
			// bar.
			if (e.ChangedButton == MouseButton.Left)
			{
				this.DragMove();
			}
		}
	}
}
