/*
 * Dialog that lets the user pick between check and cross glyphs for PDF check boxes and saves the
 * choice. The constructor loads localized texts and glyph images from the supplied
 * ResourceManager. It then mirrors the shared settings' style onto the radio buttons, and the
 * radio handlers keep the pending style in a field. Only OK copies that pending style into the
 * shared settings object and merges it into the per-user JSON file. Cancel closes the dialog
 * without writing anything.
 */
using System.IO;
using System.Resources;
using System.Windows;
using Microsoft.Win32;

namespace AddinRibbon
{
	/// <summary>
	/// Container for various settings for PDF BREWER usage
	/// </summary>
	public partial class FormsDialog
	{
		/// <summary>
		/// The pending selection, updated by the radio handlers and committed only on OK.
		/// </summary>
		private CheckBoxStyle CheckBoxStyle;
		private ResourceManager Manager;
		private SettingsReader BrewerSettings;

		public FormsDialog(ResourceManager Manager, SettingsReader BrewerSettings)
		{
			this.Manager = Manager;
			this.BrewerSettings = BrewerSettings;

			this.InitializeComponent();
			LoadResources();
			// Must run after InitializeComponent, because it sets radio buttons that exist only
			// from then on.
			SetStatus();
		}

		private void SetStatus()
		{
			CheckBoxStyle = BrewerSettings.CheckBoxStyle;

			// Checking a radio button raises its Checked handler, which sets the pending field
			// again. Unknown stored values fall back to Check.
			switch (BrewerSettings.CheckBoxStyle)
			{
				case CheckBoxStyle.Check:
					RadioCheck.IsChecked = true;
					break;
				case CheckBoxStyle.Cross:
					RadioCross.IsChecked = true;
					break;
				default:
					RadioCheck.IsChecked = true;
					break;
			}
		}



		private void WindowSourceInitialized(object sender, System.EventArgs e)
		{
			IconHelper.RemoveIcon(this);
		}

		public void LoadResources()
		{
			// Images for check boxes
			ImageCross.Source = BitmapImageFactory((System.Drawing.Bitmap)Manager.GetObject("cb_cross"));
			ImageCheck.Source = BitmapImageFactory((System.Drawing.Bitmap)Manager.GetObject("cb_check"));

			// Texts
			Title = Manager.GetString("FormsDialogTitle");
			CBTitle.Content = Manager.GetString("FormsDialogCBTitle");
			CBStyle.Content = Manager.GetString("FormsDialogCBStyle");
			CBStyleCheck.Text = Manager.GetString("FormsDialogCBStyleCheck");
			CBStyleCross.Text = Manager.GetString("FormsDialogCBStyleCross");
			ButtonInfo.Text = Manager.GetString("FormsDialogButtonInfo");
			ButtonOK.Content = Manager.GetString("FormsDialogButtonOK");
			ButtonCancel.Content = Manager.GetString("FormsDialogButtonCancel");
		}

		/// <summary>
		/// Round-trips the GDI+ bitmap through an in-memory PNG. OnLoad caching decodes the whole
		/// stream during EndInit, so the stream can be disposed when the using block ends, and
		/// Freeze makes the image read-only.
		/// </summary>
		public System.Windows.Media.Imaging.BitmapImage BitmapImageFactory(System.Drawing.Bitmap Source)
		{
			System.Windows.Media.Imaging.BitmapImage BitmapImage = new System.Windows.Media.Imaging.BitmapImage();
			using (MemoryStream MSBitmap = new MemoryStream())
			{
				Source.Save(MSBitmap, System.Drawing.Imaging.ImageFormat.Png);
				MSBitmap.Position = 0;

				BitmapImage.BeginInit();
				BitmapImage.StreamSource = MSBitmap;
				BitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
				BitmapImage.EndInit();
				BitmapImage.Freeze();
			}
			return BitmapImage;
		}


		private void ButtonOKClick(object sender, RoutedEventArgs e)
		{
			// The shared settings object is updated before the file is written, so the running
			// add-in sees the new style without rereading the file.
			BrewerSettings.CheckBoxStyle = CheckBoxStyle;
			SaveFormSettings();
			Close();
		}

		/// <summary>
		/// Reads the existing per-user file so its other keys survive, sets Addin.CheckBoxStyle as
		/// an integer, and rewrites the whole file with tab indentation.
		/// </summary>
		private void SaveFormSettings()
		{
			string AppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			string InternalFile = Path.Combine(AppData, @"ALVAVEX software GmbH", @"ALVAVEX pdf brewer", @"Global.config.json.txt");
			SimpleJSON.JSONNode Root = null;
			if (File.Exists(InternalFile))
			{
				Root = SimpleJSON.JSONNode.Parse(File.ReadAllText(InternalFile));
			}
			// A missing file, or one whose parse gives null, starts from an empty object.
			if (Root == null)
			{
				Root = new SimpleJSON.JSONObject();
			}
			if (Root["Addin"] != null && Root["Addin"].IsObject)
			{
				// An existing Addin object keeps its other keys; only CheckBoxStyle is added or
				// replaced.
				Root["Addin"].Add("CheckBoxStyle", new SimpleJSON.JSONNumber((int)CheckBoxStyle));
			}
			else
			{
				SimpleJSON.JSONObject Addin = new SimpleJSON.JSONObject();
				Addin.Add("CheckBoxStyle", new SimpleJSON.JSONNumber((int)CheckBoxStyle));
				Root.Add("Addin", Addin);
			}
			// Creates the folder chain on the first save, since File.WriteAllText needs the
			// directory to exist.
			Directory.CreateDirectory(Path.GetDirectoryName(InternalFile));
			File.WriteAllText(InternalFile, Root.ToString("\t"));
		}

		private void RadioCheckChecked(object sender, RoutedEventArgs e)
		{
			CheckBoxStyle = CheckBoxStyle.Check;
		}

		private void RadioCrossChecked(object sender, RoutedEventArgs e)
		{
			CheckBoxStyle = CheckBoxStyle.Cross;
		}

		private void MoreInfoClick(object sender, RoutedEventArgs e)
		{
			// Opens a fixed web page through the shell's default handler.
			System.Diagnostics.Process.Start(@"https://update.pdfbrewer.example/redirect.php?page=addin::info");
		}
	}
}
