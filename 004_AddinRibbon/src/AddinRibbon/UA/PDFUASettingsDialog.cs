/*
 * Modal WPF window showing PDF/UA guidance. The constructor stores the resource manager and
 * settings reader, builds the XAML content, and then fills the title, button captions, header,
 * hint texts and bulb image from resources. OK closes the window, the info button opens a help
 * page through Process.Start, and the window icon is removed once the native window source is
 * initialized.
 */
using AddinRibbon.BrewerSettings;
using AddinRibbon.Utils;
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;

namespace AddinRibbon.UA
{
    public partial class PDFUASettingsDialog : Window
    {
        private ResourceManager Manager;
        private SettingsReader BrewerSettings;
        public PDFUASettingsDialog(ResourceManager Manager, SettingsReader BrewerSettings)
        {
            this.Manager = Manager;
            this.BrewerSettings = BrewerSettings;

            // InitializeComponent must run first, because LoadResources writes to the named
            // elements it creates.
            InitializeComponent();
            LoadResources();
            SetStatus();
        }
        private void SetStatus()
        {
        }
        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }
        public void LoadResources()
        {

            // The resource object is cast to System.Drawing.Bitmap and turned into a WPF image
            // source by BitmapHelper.
            LightBulb.Source = BitmapHelper.BitmapImageFactory((System.Drawing.Bitmap)Manager.GetObject("light_bulb_error"));
            Title = Manager.GetString("UAAdvancedSettingsTitle");
            ButtonOKContent.Text = Manager.GetString("UAAdvancedSettingsOK");
            ButtonCancelContent.Text = Manager.GetString("UAAdvancedSettingsCancel");
            ButtonInfo.Text = Manager.GetString("UAAdvancedSettingsInfo");

            Header1.Content = Manager.GetString("PDFUASettingsHeader1");
            HintTitle.Text = Manager.GetString("PDFUASettingsHintTitle");
            HintBody.Text = Manager.GetString("PDFUASettingsHintBody");
        }
        private void ButtonOKClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MoreInfoClick(object sender, RoutedEventArgs e)
        {
            // The address is handed to Process.Start, so the system's default handler opens it.
            Process.Start("https://www.adobe.com/go/acrobat_create_tagged_pdf_panel1_2019_pdfua_en");
        }
    }
}
