/*
 * Builds the window's three localized screenshots once, at construction. Each source image gets a
 * list of text overlays that hold the current-culture resource strings and pixel boxes matched to
 * that image. The rendered result becomes the Source of the matching named Image, and the OK
 * button closes the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace WelcomePage
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // Must come first: the named Image fields are only assigned by InitializeComponent, so
            // generating before it would hit null references.
            InitializeComponent();
            GenerateScreenshots();
        }

        /// <summary>
        /// Every box is in pixels of its source image, so replacing a screenshot means re-measuring
        /// its boxes; long translations are cut with an ellipsis instead of overflowing.
        /// </summary>
        private void GenerateScreenshots()
        {
            // Centers text both horizontally and vertically within its box and trims overflow with
            // an ellipsis.
            var CenteredFormat = new System.Drawing.StringFormat()
            {
                Alignment = System.Drawing.StringAlignment.Center,
                LineAlignment = System.Drawing.StringAlignment.Center,
                Trimming = System.Drawing.StringTrimming.EllipsisCharacter
            };

            // Leaves horizontal alignment at its default near edge, so text starts at the box's
            // left and is centered only vertically.
            var LeftAlignedFormat = new System.Drawing.StringFormat()
            {
                LineAlignment = System.Drawing.StringAlignment.Center,
                Trimming = System.Drawing.StringTrimming.EllipsisCharacter
            };

            var msaddin = ImageOverlayGenerator.Create(System.IO.Path.Combine("Resources", "msaddin.png"),
                new List<OverlayText>() {
                    new OverlayText(){ Text = Properties.Resources.MSAddinFile, Foreground = System.Drawing.Brushes.White, Format = CenteredFormat, BoundingBox = new System.Drawing.RectangleF(0, 28, 78, 25) },

                    new OverlayText(){ Text = Properties.Resources.MSAddinSave, Format=CenteredFormat, BoundingBox = new System.Drawing.RectangleF(10, 103, 70, 36)},
                    new OverlayText(){ Text = Properties.Resources.MSAddinSaveUA, Format=CenteredFormat, BoundingBox = new System.Drawing.RectangleF(80, 103, 70, 36)},
                    new OverlayText(){ Text = Properties.Resources.MSAddinSaveHybrid, Format=CenteredFormat, BoundingBox = new System.Drawing.RectangleF(150, 103, 70, 36)},
                    new OverlayText(){ Text = Properties.Resources.MSAddinConvertFF, Format=CenteredFormat, BoundingBox = new System.Drawing.RectangleF(238, 103, 86, 36)}


                });
            MSAddinImage.Source = msaddin;



            var printer = ImageOverlayGenerator.Create(System.IO.Path.Combine("Resources", "printer.png"),
                new List<OverlayText>() {
                    new OverlayText(){ Text = Properties.Resources.Print, Format=LeftAlignedFormat, BoundingBox = new System.Drawing.RectangleF(31, 0, 248, 30)},
                    new OverlayText(){ Text = Properties.Resources.PrintGeneral, Format=CenteredFormat, BoundingBox=new System.Drawing.RectangleF(7, 38, 92, 20) },
                    new OverlayText(){ Text = Properties.Resources.PrintSelectPrinter, BoundingBox = new System.Drawing.RectangleF(28, 69, 240, 16), FillMeasured = true, Background = System.Drawing.Brushes.White },
                    new OverlayText(){ Text = Properties.Resources.PrintPrinter,Format=LeftAlignedFormat, BoundingBox=new System.Drawing.RectangleF(51, 90, 92, 20) }
                });
            PrinterImage.Source = printer;

            var contextmenu = ImageOverlayGenerator.Create(System.IO.Path.Combine("Resources", "ctxmenu.png"),
                new List<OverlayText>() {
                    new OverlayText(){ Text = Properties.Resources.ContextOpen, Format=LeftAlignedFormat, Font=new System.Drawing.Font("Segoe UI", 12, System.Drawing. FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel), BoundingBox = new System.Drawing.RectangleF(36, 5, 224, 22)},
                    new OverlayText(){ Text = Properties.Resources.ContextPrint, Format=LeftAlignedFormat, BoundingBox=new System.Drawing.RectangleF(36, 26, 224, 22) },
                    new OverlayText(){ Text = Properties.Resources.ContextEdit, Format=LeftAlignedFormat, BoundingBox=new System.Drawing.RectangleF(36, 48, 224, 22) },
                    new OverlayText(){ Text = Properties.Resources.ContextTools, Format=LeftAlignedFormat, BoundingBox=new System.Drawing.RectangleF(36, 75, 224, 22) },
                    new OverlayText(){ Text = Properties.Resources.ContextBellavex, Format=LeftAlignedFormat, BoundingBox=new System.Drawing.RectangleF(36, 103, 224, 22) },
                    new OverlayText(){ Text = Properties.Resources.ContextVellatix, Format=LeftAlignedFormat, BoundingBox=new System.Drawing.RectangleF(36, 130, 224, 22) },

                    new OverlayText(){ Text = Properties.Resources.ContextConvert, Format=LeftAlignedFormat, BoundingBox=new System.Drawing.RectangleF(305, 78, 227, 22) },
                    new OverlayText(){ Text = Properties.Resources.ContextConvertToPdfA3, Format=LeftAlignedFormat, BoundingBox=new System.Drawing.RectangleF(305, 103, 227, 22) },
                    new OverlayText(){ Text = Properties.Resources.ContextEncrypt, Format=LeftAlignedFormat, BoundingBox=new System.Drawing.RectangleF(305, 130, 227, 22) },
                });
            BrewerContextMenuImage.Source = contextmenu;
        }

        
        /// <summary>
        /// With the default shutdown mode, closing this only window ends the application.
        /// </summary>
        private void ExitClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
