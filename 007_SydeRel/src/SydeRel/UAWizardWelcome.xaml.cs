/*
 * Informational wizard page that fills its title, message, warning and picture from the resource
 * manager, and always reports itself both complete and ignored.
 */
using System.Text;
using System.Resources;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace SydeRel
{
    /// <summary>
    /// Interaction logic for UAWizardWelcome.xaml
    /// </summary>
    public partial class UAWizardWelcome : AddinRibbon.UAWizardPage
    {
        public UAWizardWelcome(ResourceManager Manager)
        {
            InitializeComponent();

            WelcomeTitle.Text = Manager.GetString("WizardUAWelcomeTitle");
            Message.Text = Manager.GetString("WizardUAWelcomeMessage");
            MessageWarning.Text = Manager.GetString("WizardUAWelcomeMessageWarning");
            WelcomeImage.Source = BitmapImageFactory((Bitmap)Manager.GetObject("welcome_ua"));
        }

        public override bool Completed { get { return true; } }

        public override bool Ignore { get { return true; } }

        /// <summary>
        /// Converts a GDI+ Bitmap to a WPF BitmapImage by saving it as PNG into memory and decoding
        /// it from there.
        /// </summary>
        public BitmapImage BitmapImageFactory(Bitmap Source)
        {
            BitmapImage image = new BitmapImage();
            using (MemoryStream memory = new MemoryStream())
            {
                Source.Save(memory, ImageFormat.Png);
                // Rewinds the stream, since after Save the position sits at the end and the
                // decoder would read nothing.
                memory.Position = 0;
                image.BeginInit();
                image.StreamSource = memory;
                // OnLoad decodes the whole image during EndInit, so the stream can be disposed
                // when the using block ends.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                // Freezing makes the image read-only and usable from other threads.
                image.Freeze();
            }
            return image;
        }
    }
}
