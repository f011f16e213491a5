/*
 * Wizard page for the document title and language. The constructor stores callbacks from its
 * creator and fills the controls from the current state; Commit sends back the title, the chosen
 * language and, only when the other-languages section is enabled, the remove-other-languages
 * choice. On each language selection change, and once from Customize, the page takes the cultures
 * returned by the MixedLanguages callback, drops the selected one, and lists the rest with a
 * checkbox offering to remove them; with none left, that section is collapsed and disabled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using AddinRibbon.Utils;
using App.Strings;

namespace AddinRibbon.UA
{
    public partial class ObjectInspectorControlReview : ObjectInspectorControl
    {
        private List<Language> _supportedLanguages;
        private Language _initialLanguage;

        private Action<string> _setTitle;
        private Action<Language> _setLanguage;
        private Action<bool> _removeOtherLanguages;
        private Func<HashSet<CultureInfo>> _mixedLanguages;

        private string _reviewHintInTitle;
        private string _addinToolTip;

        public ObjectInspectorControlReview(
            List<Language> SupportedLanguages, bool? RemoveOtherLanguagesOriginalState,
            Language InitialLanguage,
            Action<string> SetTitle, string CurrentTitle,
            Action<Language> SetLanguage, Action<bool> RemoveOtherLanguages,
            Func<HashSet<CultureInfo>> MixedLanguages
        )
        {
            _supportedLanguages = SupportedLanguages;
            _initialLanguage = InitialLanguage;

            _setTitle = SetTitle;
            _setLanguage = SetLanguage;
            _removeOtherLanguages = RemoveOtherLanguages;

            _mixedLanguages = MixedLanguages;

            InitializeComponent();
            titleTextBox.Text = CurrentTitle;

            languageComboBox.ItemsSource = _supportedLanguages;
            languageComboBox.DisplayMemberPath = "Name";
            languageComboBox.SelectedItem = InitialLanguage;
            // A null original state leaves the box unchecked.
            removeOtherCheckBox.IsChecked = RemoveOtherLanguagesOriginalState.GetValueOrDefault();
        }

        string _elementName = StringTable.GetString811();
        public override string ElementName
        {
            get { return _elementName; }
            protected set { _elementName = value; }
        }
        public override void Customize(CustomResourceManager ResourceManager)
        {
            ElementName = ResourceManager.GetString("ReviewName");
            titleLabel.Text = ResourceManager.GetString("ReviewInputDocumentTitle");
            languageLabel.Text = ResourceManager.GetString("ReviewInputLanguage");
            titleRun.Text = ResourceManager.GetString("ReviewHelpText");
            _reviewHintInTitle = ResourceManager.GetString("ReviewHelpTextInTitle");

            _addinToolTip = ResourceManager.GetString("ReviewAddinHint");
            this.helpRun.ToolTip = _addinToolTip;
            // Called here so the other-languages text is built with the localized hint and tooltip
            // just loaded.
            Language_OnSelectionChanged(this, null);
        }

        public override void Commit()
        {
            _setTitle(titleTextBox.Text);
            _setLanguage((Language)languageComboBox.SelectedItem);
            // A disabled section means no other cultures remain, so no remove choice is sent at
            // all rather than false.
            if (otherLanguagesGrid.IsEnabled) _removeOtherLanguages(removeOtherCheckBox.IsChecked.GetValueOrDefault());
        }

        public override bool Ready()
        {
            // Only the title is required; whitespace-only text counts as empty.
            return !string.IsNullOrWhiteSpace(titleTextBox.Text);
        }

        private void Title_OnTextChanged(object _sender, TextChangedEventArgs _e)
        {
            Notify(StringTable.GetString819());
        }

        private void FocusControl_OnLoaded(object _sender, RoutedEventArgs _e)
        {
            titleTextBox.Focus();
        }

        private void Language_OnSelectionChanged(object _sender, SelectionChangedEventArgs _e)
        {
            // Unboxing to the Language struct throws if SelectedItem is null.
            var selected = (Language)languageComboBox.SelectedItem;
            if (_mixedLanguages != null)
            {
                var mixedLanguages = _mixedLanguages();
                // Remove does nothing when the selected culture is not in the set.
                mixedLanguages.Remove(selected.Culture);

                if (mixedLanguages.Any())
                {
                    otherLanguagesGrid.Visibility = Visibility.Visible;
                    otherLanguagesGrid.IsEnabled = true;
                    // Example: with two remaining cultures the text is the hint line plus two
                    // lines of prefix and native name, and the final newline is trimmed.
                    var otherLanguages = _reviewHintInTitle + "\n";
                    foreach (var other in mixedLanguages)
                        otherLanguages += StringTable.GetString820() + other.NativeName + "\n";
                    otherLanguages = otherLanguages.TrimEnd(new [] { '\n'});
                    otherLanguagesText.Text = otherLanguages;
                    var tooltip = _addinToolTip + StringTable.GetString821() + otherLanguagesText.Text;
                    // The same list, after the add-in hint, becomes the checkbox's automation help
                    // text so screen readers announce it.
                    removeOtherCheckBox.SetValue(AutomationProperties.HelpTextProperty, tooltip);
                } else
                {
                    otherLanguagesGrid.Visibility = Visibility.Collapsed;
                    otherLanguagesGrid.IsEnabled = false;
                }
            }
        }
    }
}
