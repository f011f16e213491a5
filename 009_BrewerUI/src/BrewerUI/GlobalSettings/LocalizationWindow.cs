/*
 * The window that SettingsLanguage opens for "localize my own version": it lists the keys of the
 * localized texts with their current text.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.Localization
{
    public class LocalizationWindow : Window
    {
        public LocalizationWindow()
        {
            Title = (string)PublicVoidProxyElements.Peek("SettingsLanguageTitle");
            Width = 600;
            Height = 500;
            var Set = Properties.Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
            Content = new ListBox
            {
                ItemsSource = Set.Cast<System.Collections.DictionaryEntry>().Select(Entry => Entry.Key + " = " + Entry.Value).OrderBy(Line => Line).ToList()
            };
        }
    }
}
