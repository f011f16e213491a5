/*
 * Collects a document title, a main language and a choice about removing other languages, keeping
 * them in the controls until Commit passes them to the callbacks given to the constructor.
 * Customize loads the localized labels and then rebuilds the mixed-language panel, which needs
 * SummaryInfo and LangToolTip loaded first. Every later change of the language combo rebuilds that
 * panel again. Ready allows moving on only while the title is not blank, and TextChanged raises a
 * "Ready" notification so a listener checks it again.
 */
namespace AddinRibbon.UA {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using AddinRibbon.Utils;

    /// <summary>
    /// A panel that lets us set the page title and the language of the page
    /// </summary>
    public partial class ObjectInspectorControlReview
        : ObjectInspectorControl {

        private Language InitialLanguage;
        private List<Language> SupportedLanguages;
        private Action<string> SetTitle;
        private Action<Language> SetLanguage;
        private Action<bool> RemoveOtherLanguages;
        /// <summary>
        /// May be null, in which case the mixed-language panel keeps the state it has in the XAML.
        /// </summary>
        private Func<HashSet<CultureInfo>> MixedLanguages;
        private string SummaryInfo;
        private string LangToolTip;

        public ObjectInspectorControlReview(
            List<Language> SupportedLanguages,
            bool? RemoveOtherLanguagesOriginalState,
            Language InitialLanguage,
            Action<string> SetTitle,
            string CurrentTitle,
            Action<Language> SetLanguage,
            Action<bool> RemoveOtherLanguages,
            Func<HashSet<CultureInfo>> MixedLanguages) {
            this.SupportedLanguages = SupportedLanguages;
            this.InitialLanguage = InitialLanguage;
            this.SetTitle = SetTitle;
            this.SetLanguage = SetLanguage;
            this.RemoveOtherLanguages = RemoveOtherLanguages;
            this.MixedLanguages = MixedLanguages;

            // The named controls exist only after InitializeComponent, so the fields above are set
            // first and the controls are filled after it.
            this.InitializeComponent();
            this.DocumentTitle.Text = CurrentTitle;
            this.MainLanguageCombo.ItemsSource = this.SupportedLanguages;
            this.MainLanguageCombo.DisplayMemberPath = "Name";
            this.MainLanguageCombo.SelectedItem = InitialLanguage;
            // A null original state shows the checkbox as unchecked.
            this.MixedLangCB.IsChecked = RemoveOtherLanguagesOriginalState ?? false;
        }

        public override string ElementName { get; protected set; } = "Document Properties";

        public override void Customize(CustomResourceManager ResourceManager) {
            this.ElementName = ResourceManager.GetString("UAReview_Title");
            this.DocumentTitleLabel.Text = ResourceManager.GetString("UAReview_DocumentTitleLabel");
            this.MainLanguageLabel.Text = ResourceManager.GetString("UAReview_MainLanguageLabel");
            this.MixedLangCBLabel.Text = ResourceManager.GetString("UAReview_MixedLangCBLabel");
            this.SummaryInfo = ResourceManager.GetString("UAReview_MixedLangListsLanguageLabel");
            this.LangToolTip = ResourceManager.GetString("UAReview_MixedLangListsLanguageTooltip");
            this.MixedLangCBLabelTip.ToolTip = this.LangToolTip;
            // Called directly with null event args so the summary and tooltip are built with the
            // localized strings loaded just above.
            this.MainLanguageComboSelectionChanged(this, null);
        }

        public override void Commit()
        {
            // Title and language are always passed on, in that order, before the removal choice.
            this.SetTitle(this.DocumentTitle.Text);
            this.SetLanguage((Language)this.MainLanguageCombo.SelectedItem);
            // The grid is enabled only when the document has a language other than the chosen main
            // one, so otherwise RemoveOtherLanguages is not called at all.
            if (this.MixedLanguagesGrid.IsEnabled)
            {
                this.RemoveOtherLanguages(this.MixedLangCB.IsChecked ?? false);
            }
        }

        public override bool Ready()
        {
            // A title of only spaces counts as not ready.
            return !string.IsNullOrWhiteSpace(this.DocumentTitle.Text);
        }

        private void TextChanged(object Sender, TextChangedEventArgs Event)
        {
            // The "Ready" notification lets the host check Ready() again after each edit.
            this.Notify("Ready");
        }

        private void ControlLoaded(object sender, RoutedEventArgs e) {
            this.DocumentTitle.Focus();
        }

        private void MainLanguageComboSelectionChanged(object sender, SelectionChangedEventArgs e) {
            Language CurrentLanguage = (Language) this.MainLanguageCombo.SelectedItem;
            if (this.MixedLanguages != null) {
                // A fresh set is fetched on each selection change, and the chosen main culture is
                // removed so only the other languages remain.
                HashSet<CultureInfo> DocumentLanguages = this.MixedLanguages();
                DocumentLanguages.Remove(CurrentLanguage.Culture);

                if (DocumentLanguages.Any()) {
                    this.MixedLanguagesGrid.Visibility = Visibility.Visible;
                    this.MixedLanguagesGrid.IsEnabled = true;
                    
                    // Example: with two other cultures the text is the summary label, then each
                    // native name on its own line after three spaces, and the final newline is
                    // trimmed off.
                    string LanguageString = this.SummaryInfo + "\n";
                    foreach (CultureInfo document in DocumentLanguages) {
                        LanguageString += "   " + document.NativeName + "\n";
                    }

                    LanguageString = LanguageString.TrimEnd('\n');

                    this.MixedLangSummary.Text = LanguageString;
                    string ToolTip = this.LangToolTip + "\n" + this.MixedLangSummary.Text;
                    // The help text repeats the tooltip and the language list for screen readers.
                    this.MixedLangCB.SetValue(AutomationProperties.HelpTextProperty, ToolTip);
                }
                else
                {
                    // Collapsing and disabling the grid also stops Commit from passing on the
                    // checkbox value.
                    this.MixedLanguagesGrid.Visibility = Visibility.Collapsed;
                    this.MixedLanguagesGrid.IsEnabled = false;
                }
            }
        }
    }
}
