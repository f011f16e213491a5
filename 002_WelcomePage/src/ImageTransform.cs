/*
 * Produces a localized copy of a packaged screenshot: it loads the image from the assembly,
 * converts it to a GDI+ bitmap, paints each overlay in list order so later ones cover earlier
 * ones, and returns a frozen WPF image.
 */
using System.IO;
using System.Resources;

using System;
using System.Collections.Generic;

namespace WelcomePage
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// One label: its text, target box in image pixels, brushes, layout and font; the defaults let
    /// callers set just Text and BoundingBox.
    /// </summary>
    internal class OverlayText
    {
        public string Text { get; set; } = "";
        public RectangleF BoundingBox { get; set; }
        /// <summary>
        /// When true, only the measured text area, anchored at the box's top-left corner, is filled
        /// instead of the whole box.
        /// </summary>
        public bool FillMeasured { get; set; }
        public Brush Foreground { get; set; } = Brushes.Black;
        public Brush Background { get; set; } = Brushes.Transparent;
        public StringFormat Format { get; set; } = new StringFormat();
        public Font Font { get; set; } = new Font("Segoe UI", 12, GraphicsUnit.Pixel);
    }
    internal class ImageOverlayGenerator
    {
        static readonly string AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        public static BitmapImage Create(string SourcePath, List<OverlayText> Overlays)
        {
            BitmapImage SourceImage = new BitmapImage(new Uri(@"pack://application:,,,/" + AssemblyName +
                                                 ";component/" + SourcePath,
                                                 UriKind.Absolute));


            Bitmap bitmap;
            // A PNG round trip through memory gives System.Drawing a Bitmap it can draw on.
            using (var stream = new MemoryStream())
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(SourceImage));
                encoder.Save(stream);
                using (var decoded = new Bitmap(stream))
                {
                    bitmap = new Bitmap(decoded);
                    bitmap.SetResolution(decoded.HorizontalResolution, decoded.VerticalResolution);
                }
            }



            using (Graphics graphics = Graphics.FromImage(bitmap))
            {


                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                foreach (var overlay in Overlays)
                {
                    if (overlay.FillMeasured)
                    {
                        // Measuring within the box size wraps the text the same way DrawString
                        // does, so the fill covers just the text's extent.
                        var measured = graphics.MeasureString(overlay.Text, overlay.Font, overlay.BoundingBox.Size, overlay.Format);
                        var rect = new RectangleF(overlay.BoundingBox.Location, measured);
                        graphics.FillRectangle(overlay.Background, rect);
                    } else
                    {
                        graphics.FillRectangle(overlay.Background, overlay.BoundingBox);
                    }

                    // Text goes after the fill so an opaque Background hides the pixels beneath;
                    // the default Transparent fill leaves them showing.
                    graphics.DrawString(overlay.Text, overlay.Font, overlay.Foreground, overlay.BoundingBox, overlay.Format);
                }
            }




            BitmapImage bi = new BitmapImage();

            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Png);
                memory.Position = 0;
                bi.BeginInit();
                bi.StreamSource = memory;
                // OnLoad decodes everything during EndInit, so the stream may be disposed
                // afterwards; Freeze makes the image read-only and usable across threads.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();
                bi.Freeze();
            }
            bitmap.Dispose();

            return bi;
        }
    }

}
