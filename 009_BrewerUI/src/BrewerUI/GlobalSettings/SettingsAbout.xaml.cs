using System;
using BrewerModelDotNet;
using BrewerUI.Localization;
using BrewerUI.Utils;
using Alvavex.UI.Neo;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using static BrewerUI.UIHelper;

namespace BrewerUI.GlobalSettings
{
    public partial class SettingsAbout : UserControl
    {
        /// <summary>
        /// Kept so the details dialog is built from the same settings model the page was created
        /// with.
        /// </summary>
        private SettingsModel model_;
        /// <summary>
        /// Set before ShowAndWait and cleared after it returns, so a click in between is ignored.
        /// </summary>
        private ShowAndWaitHelper WindowHelper = null;

        public SettingsAbout(SettingsModel model)
        {
            model_ = model;
            DataContext = new SettingsAboutViewModel(model);
            InitializeComponent();

            // The cast assumes the property holds a boolean; when it is false the image collapses
            // and takes no layout space.
            if (!(bool)model.GetProperty("AdMediaProduct"))
                AdImage.Visibility = System.Windows.Visibility.Collapsed;
        }

        void LaunchWeb(String token)
        {
            // Blank or whitespace tokens open nothing; otherwise Process.Start on the https
            // address lets the shell open the default browser.
            if (!String.IsNullOrWhiteSpace(token))
                Process.Start("https://" + token);
        }

        void SupportClick(object sender, System.Windows.RoutedEventArgs e)
        {
            LaunchWeb("www.pdfvendor.example");
        }

        void TOSClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only a Spanish UI culture gets the Spanish terms page; every other language gets the
            // default one.
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "es")
                LaunchWeb("www.pdfvendor-es.example/esp/tos.php");
            else
                LaunchWeb("www.pdfvendor.example/tos.php");
        }

        private void SettingsAboutDetails_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (WindowHelper != null)
                return;

            VersionDetails detailsWindow = new VersionDetails(model_);
            detailsWindow.Owner = System.Windows.Window.GetWindow(this);
            WindowHelper = new ShowAndWaitHelper(detailsWindow, System.Windows.Window.GetWindow(this));
            WindowHelper.ShowAndWait();
            WindowHelper = null;
        }

        private void SettingsAboutLandingPageClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // For cultures other than English or Spanish the code stays empty, so a German UI
            // opens the address ending at the trailing slash after app.
            string code = "";
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "en")
                code = "en";
            else if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "es")
                code = "es";
            LaunchWeb("www.parentvendor.example/app/" + code);
        }

        void ContactClick(object sender, System.Windows.RoutedEventArgs e)
        {
            LaunchWeb("www.pdfvendor.example/sendEmail.php");
        }

        void LaunchAdWeb()
        {
            LaunchWeb("www.pdfvendor.example");
        }

        private void Image_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LaunchAdWeb();
        }

        private void Image_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter and Space activate the focusable image from the keyboard, the same as the
            // mouse-up path.
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Space)
                LaunchAdWeb();
        }
    }
}
