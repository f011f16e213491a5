/*
 * A settings page for the language: it binds a view model built from the settings model, calls an
 * optional callback on every language selection, and opens one localization window for custom
 * translations.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using BrewerUI.Localize;

namespace BrewerUI
{
	public partial class SettingsLanguage : UserControl
	{
		public SettingsLanguage(SettingsModel model, Action callback)
		{
			ViewModel = new SettingsLanguageViewModel(model);
			Callback = callback;
			DataContext = ViewModel;
			InitializeComponent();
		}

		public SettingsLanguage(SettingsModel model)
		{
			ViewModel = new SettingsLanguageViewModel(model);
			DataContext = ViewModel;
			InitializeComponent();
		}

		private void LocalizeMyOwnVersionCLick(object sender, RoutedEventArgs e)
		{
			// While the window is open the language combo is disabled and the last supported
			// language is selected; closing the window enables the combo again.
			if (!UIHelper.IsWindowOpen<Localize.LocalizationWindow>(""))
			{
				SettingsLanguageCombo.IsEnabled = false;
				ViewModel.LanguageIndex = ViewModel.SupportedLanguages.Count - 1;
				LocalizationWindow = new Localize.LocalizationWindow();
				LocalizationWindow.IsEnabled = true;
				LocalizationWindow.Closed += LocalizationWindow_Closed;
				LocalizationWindow.Show();
			}
		}

		private void LocalizationWindow_Closed(object sender, EventArgs e)
		{
			SettingsLanguageCombo.IsEnabled = true;
		}

		private void LanguageChanged(object sender, SelectionChangedEventArgs e)
		{
			// The one-argument constructor sets no callback, so selection changes then do nothing
			// here.
			Callback?.Invoke();
		}

		private Action Callback;
		private LocalizationWindow LocalizationWindow;
		private SettingsLanguageViewModel ViewModel;
	}
}
