/*
 * Small static helpers for the ribbon UI. One recolors a glyph bitmap to a single flat color, with
 * an optional filled circle behind it. One parents and places WPF dialogs over the host window.
 * One shortens strings with an ellipsis.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;

using Windows = System.Windows;
using Media = System.Windows.Media;
using Color = System.Drawing.Color;
using WinColor = System.Windows.Media.Color;


namespace AddinRibbon
{
	public static class RibbonUtils
	{
		/// <summary>
		/// Each pixel keeps its alpha and takes the RGB of TargetColor, so a monochrome icon gets
		/// the new tint. Source itself is repainted in place, so the caller's bitmap changes too.
		/// </summary>
		public static Bitmap ConvertBitmapColor(Bitmap Source, string TargetColor, string BacktroundEllipseColor = "")
		{
			Bitmap bitmap = Source;
			Color hex = ColorTranslator.FromHtml(TargetColor);
			WinColor outerColor = WinColor.FromArgb(hex.A, hex.R, hex.G, hex.B);
			for (int x = 0; x < bitmap.Width; x++)
			{
				for (int j = 0; j < bitmap.Height; j++)
				{
					bitmap.SetPixel(x, j, Color.FromArgb(bitmap.GetPixel(x, j).A, outerColor.R, outerColor.G, outerColor.B));
				}
			}
			Bitmap ShadedImage;
			// With a circle color, a new bitmap gets the ellipse first and the tinted icon is
			// drawn over it. Without one, the recolored source is returned.
			if (!string.IsNullOrWhiteSpace(BacktroundEllipseColor))
			{
				ShadedImage = new Bitmap(bitmap.Width, bitmap.Height);
				using (Graphics g = Graphics.FromImage(ShadedImage))
				{
					using (SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml(BacktroundEllipseColor)))
					{
						g.FillEllipse(brush, 0, 0, bitmap.Width, bitmap.Height);
					}
					g.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
				}
			}
			else
			{
				ShadedImage = bitmap;
			}
			return ShadedImage;
		}

		/// <summary>
		/// Setting the interop owner ties the dialog to the host window. A maximized owner uses
		/// screen centering instead of owner centering.
		/// </summary>
		public static void CenterWindow(Windows.Window Window, IntPtr OwnerHandle, bool OwnerIsMaximized)
		{
			var wHandle = new WindowInteropHelper(Window);
			wHandle.Owner = OwnerHandle;
			if (OwnerIsMaximized)
			{
				Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			}
			else
			{
				Window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}
		}

		/// <summary>
		/// Example: "Hello world" with MaxChars 5 gives "Hello...", so the result can be three
		/// characters longer than MaxChars.
		/// </summary>
		public static string Truncate(this string Value, int MaxChars)
		{
			if (Value.Length > MaxChars)
			{
				return Value.Substring(0, MaxChars).Trim() + "...";
			}
			return Value.Trim();
		}
	}
}
