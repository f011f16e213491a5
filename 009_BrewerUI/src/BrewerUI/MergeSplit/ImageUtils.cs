/*
 * Renders page images for the merge and split previews. Metafiles are drawn through GDI+ into a
 * frozen WPF bitmap, and other pages are rendered by the PDF toolbox wrapper at 150 DPI;
 * GetZoomedPage chooses between the two by file extension.
 */
using Alvavex.Wrappers;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using BrewerUI.Localization;

namespace BrewerUI.MergeSplit
{
    public class ImageUtils
    {
        #region Methods

        /// <summary>
        /// Frees the GDI bitmap handle made by GetHbitmap, which the garbage collector does not
        /// release.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public static BitmapSource GetMetafileBitmapSource(string Path, int DPI = 72)
        {
            BitmapSource ReturnBitmap = null;
            using (Metafile Metafile = new Metafile(Path))
            {
                // The pixel size scales the metafile's size by DPI over its own resolution; for
                // example, 2480 wide at 300 dpi rendered at 72 gives 595 pixels.
                int BitmapWidth = (int)(((double)Metafile.Width) * DPI / Metafile.HorizontalResolution);
                int BitmapHeight = (int)(((double)Metafile.Height) * DPI / Metafile.VerticalResolution);
                using (System.Drawing.Bitmap EmfBitmap = new System.Drawing.Bitmap(BitmapWidth, BitmapHeight))
                {
                    EmfBitmap.SetResolution(DPI, DPI);
                    using (System.Drawing.Graphics EmfGraph = System.Drawing.Graphics.FromImage(EmfBitmap))
                    {
                        // A new bitmap starts transparent, so it is filled white before the
                        // metafile is drawn.
                        EmfGraph.Clear(System.Drawing.Color.White);
                        EmfGraph.DrawImage(Metafile, 0, 0, BitmapWidth, BitmapHeight);
                    }
                    IntPtr Handler = EmfBitmap.GetHbitmap();
                    try
                    {
                        ReturnBitmap = Imaging.CreateBitmapSourceFromHBitmap(Handler, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        if (ReturnBitmap.CanFreeze == true)
                        {
                            ReturnBitmap.Freeze();
                        }
                    }
                    finally
                    {
                        DeleteObject(Handler);
                    }
                }
            }
            return ReturnBitmap;
        }

        /// <summary>
        /// Returns null for a missing page or one whose thumbnail is not ready; the extension test
        /// ignores case, so .EMF also takes the metafile path.
        /// </summary>
        public static BitmapSource GetZoomedPage(PageToMerge Page)
        {
            if (Page == null)
            {
                return null;
            }
            if (Page.ThumbnailNotReady == true)
            {
                return null;
            }
            if (Path.GetExtension(Page.Path).ToLower() == ".emf")
            {
                return GetMetafileBitmapSource(Page.Path, 150);
            }
            AlvavexPdfToolbox2 alvavexPdfToolbox = new AlvavexPdfToolbox2(Page.Path, Alvavex.Wrappers.PdfLicenseUtils.GetLicenseCompany(), Alvavex.Wrappers.PdfLicenseUtils.GetLicenseKey(), Page.HasPassword ? Page.Password : string.Empty, true);
            return alvavexPdfToolbox.RenderAsBitmapImage(Page.Page, 0, 0, 150);
        }

        #endregion Methods
    }
}
