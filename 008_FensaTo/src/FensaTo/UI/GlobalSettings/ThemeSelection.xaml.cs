/*
 * Lets the user pick a colour theme from radio buttons and applies it at once. The constructor
 * checks the radio button matching the theme key stored in the settings singleton. Each button's
 * Click handler passes its key to SetTheme, which applies the theme and replaces
 * Manager.Settings.Theme. The check box's Click handler works out which button is checked and runs
 * the same path, while its IsChecked is bound to ThemeViewModel.UseBrewerTheme through the data
 * context.
 */
using System.Windows;
using System.Windows.Controls;
using Alvavex.UI.Neo;
using static Alvavex.UI.Neo.Theme;

namespace FensaTo.UI.GlobalSettings
{
	/// <summary>
	/// Interaction logic for ThemeSelection.xaml
	/// </summary>
	public partial class ThemeSelection : UserControl
	{
		private SettingsManager Manager;
		private ThemeViewModel VM;

		public ThemeSelection()
		{
			Manager = SettingsManager.Instance;
			VM = new ThemeViewModel();
			InitializeComponent();
			DataContext = VM;

			// Setting IsChecked from code raises no Click event, so restoring the selection here
			// neither reapplies nor rewrites the stored theme. SYSTEM and any key not listed fall
			// to the default and check the System button.
			switch (Manager.Settings.Theme.Predefined)
			{
				case IdTheme.LIGHT:
					LightRadioButton.IsChecked = true;
					break;

				case IdTheme.DARK:
					DarkRadioButton.IsChecked = true;
					break;

				case IdTheme.OCEAN:
					OceanRadioButton.IsChecked = true;
					break;

				case IdTheme.PINK:
					PinkRadioButton.IsChecked = true;
					break;

				case IdTheme.CHOCO:
					ChocoRadioButton.IsChecked = true;
					break;

				case IdTheme.TAXI:
					TaxiRadioButton.IsChecked = true;
					break;

				case IdTheme.SPACE:
					SpaceRadioButton.IsChecked = true;
					break;

				case IdTheme.MINT:
					MintRadioButton.IsChecked = true;
					break;

				default:
					SystemRadioButton.IsChecked = true;
					break;
			}
		}

		private void SystemModeClick(object sender, RoutedEventArgs e)
		{
			SetTheme(Theme.IdTheme.SYSTEM);
		}

		private void LightModeClick(object sender, RoutedEventArgs e)
		{
			SetTheme(Theme.IdTheme.LIGHT);
		}

		private void DarkModeClick(object sender, RoutedEventArgs e)
		{
			SetTheme(Theme.IdTheme.DARK);
		}

		private void OceanModeClick(object sender, RoutedEventArgs e)
		{
			SetTheme(Theme.IdTheme.OCEAN);
		}

		private void PinkModeClick(object sender, RoutedEventArgs e)
		{
			SetTheme(Theme.IdTheme.PINK);
		}

		private void ChocoModeClick(object sender, RoutedEventArgs e)
		{
			SetTheme(Theme.IdTheme.CHOCO);
		}

		private void TaxiModeClick(object sender, RoutedEventArgs e)
		{
			SetTheme(Theme.IdTheme.TAXI);
		}

		private void SpaceModeClick(object sender, RoutedEventArgs e)
		{
			SetTheme(Theme.IdTheme.SPACE);
		}

		private void MintModeClick(object sender, RoutedEventArgs e)
		{
			SetTheme(Theme.IdTheme.MINT);
		}

		/// <summary>
		/// Keys found in Theme.AvailableThemes apply that theme, while SYSTEM is not looked up
		/// there but resolved through GetSystemTheme. Any other key is ignored and leaves the
		/// stored setting untouched. The stored SettingsTheme is a new object holding only the key.
		/// </summary>
		private void SetTheme(string Key)
		{
			Theme Theme;
			if (Theme.AvailableThemes.TryGetValue(Key, out Theme))
			{
				ApplyTheme(Theme);
				Manager.Settings.Theme = new SettingsTheme
				{
					Predefined = Key
				};
			}
			else if(Key == IdTheme.SYSTEM)
			{
				ApplyTheme(GetSystemTheme());
				Manager.Settings.Theme = new SettingsTheme
				{
					Predefined = Key
				};
			}
		}

		private void UseBrewerThemeCheckBoxClick(object sender, RoutedEventArgs e)
		{
			// Starts from SYSTEM, so with no button checked the system theme is applied. If
			// several were checked, the last test, MINT, would win.
			var Theme = IdTheme.SYSTEM;

			if (LightRadioButton.IsChecked.GetValueOrDefault())
				Theme = IdTheme.LIGHT;
	
			if (DarkRadioButton.IsChecked.GetValueOrDefault())
				Theme = IdTheme.DARK;

			if (OceanRadioButton.IsChecked.GetValueOrDefault())
				Theme = IdTheme.OCEAN;

			if (PinkRadioButton.IsChecked.GetValueOrDefault())
				Theme = IdTheme.PINK;

			if (ChocoRadioButton.IsChecked.GetValueOrDefault())
				Theme = IdTheme.CHOCO;

			if (TaxiRadioButton.IsChecked.GetValueOrDefault())
				Theme = IdTheme.TAXI;

			if (SpaceRadioButton.IsChecked.GetValueOrDefault())
				Theme = IdTheme.SPACE;

			if (MintRadioButton.IsChecked.GetValueOrDefault())
				Theme = IdTheme.MINT;

			SetTheme(Theme);
		}

	}
}
