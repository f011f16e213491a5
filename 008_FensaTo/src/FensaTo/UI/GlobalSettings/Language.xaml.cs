/*
 * Language page. It creates the view model, binds it and saves it on unload when changed; choosing
 * a list entry switches the interface culture at once through the localization manager.
 */
using System.Windows;
using System.Windows.Controls;
using FensaTo.UI.Localization;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Lógica de interacción para Language.xaml
    /// </summary>
    public partial class Language
    {
        private LanguageViewModel VM;
        private SettingsManager Manager = SettingsManager.Instance;

        public Language()
        {
            VM = new LanguageViewModel();
            this.Unloaded += (a, b) => { if (VM.Changed()) VM.Save(); };
            InitializeComponent();
            this.DataContext = VM;
        }

        private void LanguageListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped until the control is loaded, so the selection set by the initial binding
            // does not trigger a language switch.
            if (this.IsLoaded)
            {
                ComboBox combobox = sender as ComboBox;
                if (combobox != null)
                {
                    FensaTo.UI.Localization.Manager.Instance.ChangeLanguage((combobox.SelectedItem as LanguageEntry).Info);
                }
            }
        }
    }
}
