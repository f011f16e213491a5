/*
 * Loads an image named by the converter parameter and tints it with the colour scheme's colour:
 * "path|#AARRGGBB|..." (further parts are not used). The path is a resource key of the
 * application, or else a pack path of the application's resources. ImageConverter and
 * ImageColorManager (ReloadImages after a theme change) call it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Alvavex.UI
{
    public class ImageColorSchemeConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            string[] Parts = ((string)parameter).Split('|');

            BitmapSource Image = Application.Current?.TryFindResource(Parts[0]) as BitmapSource
                ?? new BitmapImage(new Uri("pack://application:,,,/" + Parts[0].TrimStart('/'), UriKind.Absolute));

            if (Parts.Length > 1 && !String.IsNullOrWhiteSpace(Parts[1]))
                return Tint(Image, (Color)ColorConverter.ConvertFromString(Parts[1]));

            return Image;
        }

        /// <summary>
        /// Every pixel takes the colour and keeps its own transparency, so a monochrome icon is
        /// redrawn in the scheme's colour.
        /// </summary>
        public static BitmapSource Tint(BitmapSource Image, Color Color)
        {
            FormatConvertedBitmap Source = new FormatConvertedBitmap(Image, PixelFormats.Bgra32, null, 0);
            int Stride = Source.PixelWidth * 4;
            byte[] Pixels = new byte[Stride * Source.PixelHeight];
            Source.CopyPixels(Pixels, Stride, 0);

            for (int i = 0; i < Pixels.Length; i += 4)
            {
                Pixels[i] = Color.B;
                Pixels[i + 1] = Color.G;
                Pixels[i + 2] = Color.R;
                Pixels[i + 3] = (byte)(Pixels[i + 3] * Color.A / 255);
            }

            BitmapSource Result = BitmapSource.Create(Source.PixelWidth, Source.PixelHeight, Image.DpiX, Image.DpiY, PixelFormats.Bgra32, null, Pixels, Stride);
            Result.Freeze();
            return Result;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
