/*
 * Binds the file-encryption overwrite option to stored settings. It follows the same pattern as
 * the decrypt view model but uses its own key, so the two overwrite options stay independent.
 */
using System.Windows;
using System.Windows.Forms;
using BrewerUI;
using CLW = CLWrapper;


namespace BrewerUI
{
	public class FileEncryptionViewModel  : ViewModelBase
	{
		private SettingsConnector Connector;

		public FileEncryptionViewModel (SettingsConnector Connector)
		{
			this.Connector = Connector;
		}

		public bool Overwrite
		{
			get
			{
				return Connector.getPropertyAsBool(new string[] { "EncryptFileOverwrite" });
			}
			set
			{
				Connector.setProperty("EncryptFileOverwrite", value);
			}
		}
	}


}
