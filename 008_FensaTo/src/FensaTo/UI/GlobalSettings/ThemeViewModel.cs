/*
 * Serves as the theme screen's data context, exposing the predefined themes and a UseBrewerTheme
 * flag copied from the stored settings when the model is built.
 */
using Alvavex.UI.Neo;

namespace FensaTo.UI.GlobalSettings
{
	public class ThemeViewModel : ViewModelBase, ISettingsSaver
	{
		public Theme LightTheme => Theme.Light;

		public Theme DarkTheme => Theme.Dark;

		public Theme OceanTheme => Theme.Ocean;

		public Theme ChocoTheme => Theme.Choco;

		public Theme PinkTheme => Theme.Pink;

		public Theme SpaceTheme => Theme.Space;

		public Theme MintTheme => Theme.Mint;

		public Theme TaxiTheme => Theme.Taxi;

		/// <summary>
		/// Always reports a change, so a caller that checks before saving always saves.
		/// </summary>
		public bool Changed()
		{
			return true;
		}
		public void Save()
		{
			SettingsManager.Instance.Settings.UseBrewerTheme = UseBrewerTheme;
		}

		public bool UseBrewerTheme { get; set; } = SettingsManager.Instance.Settings.UseBrewerTheme;
	}
}
