/*
 * Hosts the FatturaPA post-save option page, with a view model built over the shared settings
 * model; commitChanges forwards to that view model.
 */
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrewerUI
{
    public partial class PostOptionFatturaPA : System.Windows.Controls.UserControl
    {
        static readonly Regex AllowedChars = new Regex("^[0-9A-Za-z]+$");

        public PostOptionFatturaPA(SettingsModel model)
        {
            DataContext = new PostOptionFatturaPAViewModel(model);
            InitializeComponent();
        }

        public void commitChanges()
        {
            ((PostOptionFatturaPAViewModel)DataContext).commitChanges();
        }

        private void TestPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled rejects the typed text, so only letters and digits reach
            // the box.
            e.Handled = !AllowedChars.IsMatch(e.Text);
        }
    }
}
