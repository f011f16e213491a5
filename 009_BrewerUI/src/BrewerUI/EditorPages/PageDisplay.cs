/*
 * Binds the display settings view model and keeps the open-page text box in line with one pattern
 * taken from localized resources. Typed input that would break the pattern is refused, and text
 * that fails the pattern when focus leaves is replaced with a localized default.
 */
namespace BrewerUI.EditorPages
{
    using BrewerUI.ProfileEditor;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class PageDisplay : UserControl, IProfilePage
    {
        public string LocalizedTitle
        {
            get
            {
                // Requires the DataContext to still be a ProfileSettingsDisplayViewModel; any
                // other value makes the cast null and the property access throws.
                return (this.DataContext as ProfileSettingsDisplayViewModel).LocalizedTitle;
            }
        }

        private readonly Regex NaturalsGreaterThanZero = new Regex(BrewerUI.Properties.Resources.OpenPageHintExpression);

        public PageDisplay(ProfileSettingsDisplayViewModel ViewModel)
        {
            this.DataContext = ViewModel;
            this.InitializeComponent();
        }

        private void OpenPagePreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox Receiver = sender as TextBox;
            if (Receiver != null)
            {
                // Checks the current text with the typed characters appended at the end. Setting
                // Handled to true stops the keystroke from reaching the box.
                e.Handled = !NaturalsGreaterThanZero.IsMatch(Receiver.Text + e.Text);
            }
        }

        private void OpenPageLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox Receiver = sender as TextBox;
            // Catches text that never went through typing, such as pasted or deleted text, and
            // falls back to the localized default.
            if (Receiver != null && !NaturalsGreaterThanZero.IsMatch(Receiver.Text))
            {
                Receiver.Text = BrewerUI.Properties.Resources.OpenPageHintDefault;
            }
        }
    }
}
