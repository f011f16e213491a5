using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace AddinRibbon.Utils
{
    /// <summary>
    /// Copies a GDI bitmap into a WPF image that holds no stream or GDI handle once it returns.
    /// </summary>
    internal static class BitmapHelper
    {
        /// <summary>
        /// Convert system bitmap into a UI-type bitmap (system resource clean solution)
        /// https://stackoverflow.com/questions/43103739/winforms-memory-leak-with-system-drawing-bitmap-vs-system-windows-media-imaging
        /// </summary>
        /// <param name="Source">Connected bitmap through resx for example</param>
        /// <returns>UI Bitmap img</returns>
        internal static BitmapImage BitmapImageFactory(System.Drawing
          .Bitmap Source)
        {
            var Output = new BitmapImage();
            using (MemoryStream ms = new MemoryStream())
            {
                Source.Save(ms, ImageFormat.Png);

                ms.Position = 0;
                Output.BeginInit();
                Output.StreamSource = ms;
                // OnLoad decodes the image now, so disposing the stream at the end of the using
                // block is allowed.
                Output.CacheOption = BitmapCacheOption.OnLoad;
                Output.EndInit();

                Output.Freeze(); // Needed through x-thread usage
            }
            return Output;
        }
    }
}
