/*
 * Dialog for the summary model and prompt that binds straight to the shared summarize view model.
 * Restore copies the default prompt into the selection, and apply raises a change notification on
 * the view model so listeners re-read the settings.
 */
using System.Windows;
using System.Windows.Controls;
using Alvavex.UI.Neo;

namespace BrewerUI.Summarize
{
    public partial class AdvancedSettings : WindowNeo
    {
        SettingsConnector Connector;
        FileSummarizeViewModel VM;

        public AdvancedSettings(SettingsConnector Connector, FileSummarizeViewModel VM)
        {
            this.Connector = Connector;
            this.VM = VM;
            InitializeComponent();

            DataContext = VM;

            Title = Localization.Texts.Pub(Localization.Proxy.ba);
        }

        private void RestoreClick(object sender, RoutedEventArgs e)
        {
            VM.SelectedPrompt = VM.DefaultPrompt.Value;
        }

        private void ApplyClick(object sender, RoutedEventArgs e)
        {
            VM.OnPropertyChanged(Localization.Proxy.d);
        }
    }
}
