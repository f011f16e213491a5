/*
 * Fills a dialog's icon, title and text blocks from the ResourceManager passed to the constructor,
 * using keys from the Strings class. Once the native window exists its icon is removed. OK closes
 * the dialog, and the link handler opens a web page through the shell.
 */
using System;
using System.Diagnostics;
using System.Resources;
using AddinRibbon.BrewerSettings;
using AddinRibbon.Utils;

namespace AddinRibbon.UA
{
	public partial class PDFUASettingsDialog
	{
		private ResourceManager _Manager;
		private SettingsReader _BrewerSettings;

		//
		// Basic Constructor
		//
		public PDFUASettingsDialog( ResourceManager Manager, SettingsReader BrewerSettings )
		{
			//initialize cached resource vars/debug helpers
			_Manager = Manager;
			_BrewerSettings = BrewerSettings;


			// Must run before LoadResources, which writes to the named controls this call creates.
			// _Manager must already be set, because LoadResources reads it.
			InitializeComponent();
			this.LoadResources();
			Init();
		}


		private void Init()
		{
		}


		//
		// We use this helper for office dialogs
		//
		private void Window_SourceInitialized( object sender, EventArgs e )
		{
			IconHelper.RemoveIcon( this );
		}


		/// <summary>
		/// Load the resources for button labels and tooltips, error messages etc
		/// </summary>
		public void LoadResources()
		{
			// The resource object is cast to System.Drawing.Bitmap, so a resource of any other
			// type throws InvalidCastException here.
			logoImage.Source = AddinRibbon.Native.BitmapConverter.ToBitmapImage(
				(System.Drawing.Bitmap)_Manager.GetObject( AddinRibbon.Resources.Strings.PDFUASettings_error_icon )
			);

			//Title for window
			Title = _Manager.GetString( AddinRibbon.Resources.Strings.PDFUASettings_Title );

			detailText.Text = _Manager.GetString( AddinRibbon.Resources.Strings.PDFUASettings_RestartCaption );
			linkText.Text = _Manager.GetString( AddinRibbon.Resources.Strings.PDFUASettings_UnintendedQuestion );
			noteText.Text = _Manager.GetString( AddinRibbon.Resources.Strings.PDFUASettings_RestartMessage );
			headerLabel.Content = _Manager.GetString( AddinRibbon.Resources.Strings.PDFUASettings_SoftwarePowers );
			descriptionText.Text = _Manager.GetString( AddinRibbon.Resources.Strings.PDFUASettings_hlavniSdeleni );
			footerText.Text = _Manager.GetString( AddinRibbon.Resources.Strings.PDFUASettings_sdeleni_info );
		}


		private void OK_Button_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			Close();
		}


		private void url_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			// Process.Start with an address hands it to the shell, which opens it in the default
			// handler.
			Process.Start( "http://www.pdfa.org/handling-alternate-descriptions-headings-and-bookmarks/#errata1" );
		}
	}
}
