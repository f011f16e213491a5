/*
 * Hosts the language page. It owns a SettingsLanguageViewModel as its data context, opens the
 * translation window for a user-made language, and records each language picked on the loaded page
 * as a usage statistic before running an optional callback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.GlobalSettings
{
    public partial class SettingsLanguage : UserControl
    {
        #region Constructor
        /// <summary>
        /// Optional action run after every selection change of the language combo; the one-argument
        /// constructor leaves it null.
        /// </summary>
        private Action? Callback;
        private Localization.LocalizationWindow? LocalizationWindow;
        private SettingsLanguageViewModel ViewModel;
        private SettingsModel Model;
        public SettingsLanguage(SettingsModel Model, Action? Callback)
        {
            this.Model = Model;
            this.Callback = Callback;

            // The view model and data context are set before InitializeComponent, so the combo's
            // bindings find SupportedLanguages and LanguageIndex as soon as the XAML is built.
            ViewModel = new SettingsLanguageViewModel(Model);
            DataContext = ViewModel;
			InitializeComponent();
        }
        public SettingsLanguage(SettingsModel model)
        {
            Model = model;
            ViewModel = new SettingsLanguageViewModel(model);
            DataContext = ViewModel;
            InitializeComponent();
        }
        #endregion

        #region Event handlers
        private void LocalizeMyOwnVersionCLick(object sender, RoutedEventArgs e)
        {
            // If no Localize-window is running
            if (UIHelper.IsWindowOpen<Localization.LocalizationWindow>(ala.bat.I()) == false)
            {
                // Disable the language selection
                SettingsLanguageCombo.IsEnabled = false;
                // Set language to custom
                ViewModel.LanguageIndex = ViewModel.SupportedLanguages.Count - 1;

                // Open Localize application
                LocalizationWindow = new Localization.LocalizationWindow();
                LocalizationWindow.IsEnabled = true;
                // Hooked before Show, so closing the window always reaches
                // LocalizationWindow_Closed, which re-enables the combo disabled above.
                LocalizationWindow.Closed += LocalizationWindow_Closed;
                LocalizationWindow.Show();
            }
        }
        private void LocalizationWindow_Closed(object sender, EventArgs e)
        {
            // Reenable the window to select another language
            SettingsLanguageCombo.IsEnabled = true;
        }

        private void LanguageChanged(object sender, SelectionChangedEventArgs e)
        {
            // Write a statistic about chosen language
            if (this.IsLoaded && ViewModel.LanguageIndex >= 0 && ViewModel.LanguageIndex < ViewModel.SupportedLanguages.Count)
            {
                string Langname;
                // A user translation has no ISO code, so it is always counted under the same fixed
                // name.
                if (ViewModel.SupportedLanguages[ViewModel.LanguageIndex].Language == LanguageSource.Custom)
                {
                    Langname = ala.bat.ui();
                } else
                {
                    Langname = ViewModel.SupportedLanguages[ViewModel.LanguageIndex].TwoLetterISO;
                }
                // The statistic key is a fixed prefix plus the language name, and syncStats is
                // called right after each increment.
                Model.Connector.incStat(ala.bat.uJ() + Langname);
                Model.Connector.syncStats();
            }

            // Runs on every selection change, even before the page is loaded, and is skipped when
            // no callback was given.
            Callback?.Invoke();
        }
        #endregion
    }
}
