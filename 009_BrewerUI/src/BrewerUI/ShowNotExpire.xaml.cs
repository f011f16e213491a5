/*
 * Shows the license company and key in a dialog with a localized title, opens a fixed web page
 * when the landing-page element is clicked, and closes with a true dialog result on send.
 */
using MahApps.Metro.Controls;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace BrewerUI
{
	/// <summary>
	/// Interaktionslogik für ShowNotExpire.xaml
	/// </summary>
	public partial class ShowLicenseExpire : MetroWindow
	{
		public ShowLicenseExpire(SettingsConnector conn, String company, String key)
		{
			InitializeComponent();
			LicenseCompany.Text = company;
			LicenseKey.Text = key;
			TheHeader.SetConnector(conn);
			// The callback copies the localized label content into the window title.
			Localization.ProxyFrameworkElement.Builder(ref LabelTitle, "SettingsLicenseWindowTitle", () => {
				Title = LabelTitle.Content;
				}, true);
		}

		void LaunchWeb(String token)
		{
			// Blank or whitespace tokens open nothing.
			if (!String.IsNullOrWhiteSpace(token)) {
				Process.Start("https://update.example/pdfbrewer/redirect.php?page=" + token);
			}
		}
		
		Localization.ProxyFrameworkElement LabelTitle;
		
		void SettingsAboutLandingPage_MouseDown(object sender, MouseButtonEventArgs e)
		{
			LaunchWeb("licenseexpired");
		}		
		
		void SendClick(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult needs the window to have been opened with ShowDialog.
			DialogResult = true;
			Close();
		}
	}
}
