/*
 * Binds the file-decryption overwrite option to stored settings, keeping no state beyond the
 * connector it is given.
 */
using System.Windows;
using System.Windows.Forms;
using BrewerUI;


namespace BrewerUI
{
	public class FileDecryptViewModel : ViewModelBase
	{
		private SettingsConnector Connector;

		public FileDecryptViewModel (SettingsConnector Connector)
		{
			this.Connector = Connector;
		}


		public bool Overwrite {
			get {
				// Each read asks the connector afresh through a one-element key array, with no
				// cached value.
				return Connector.getPropertyAsBool (new string[] { "DecryptFileOverwrite" });
			}
			set {
				Connector.setProperty ("DecryptFileOverwrite", value);
			}
		}
	}
}
