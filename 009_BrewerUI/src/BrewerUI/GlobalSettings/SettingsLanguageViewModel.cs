/*
 * Builds the fixed list of interface language choices, selects the entry that matches the current
 * culture, and applies any new choice to the localization manager and the stored settings. The
 * constructor subscribes to the list's changes before filling it, so every entry's change
 * notifications are forwarded as a change of the view model. Setting LanguageIndex is the single
 * path that switches culture, writes the property through the model's connector and refreshes
 * every entry. A flag keeps that setter from being re-entered while it runs.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace BrewerUI.GlobalSettings
{
    internal class SettingsLanguageViewModel : ViewModelBase
    {
        /// <summary>
        /// Win32 call that returns the user's default locale as a numeric LCID, which
        /// GetUserPreferredLang turns into a culture.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetUserDefaultLCID();

        // Get preferred language from perspective of the OS
        public static CultureInfo GetUserPreferredLang()
        {
            // The installed UI culture is the fallback. GetCultureInfo throws for an LCID it
            // doesn't know, and the empty catch then returns this value instead.
            CultureInfo c = CultureInfo.InstalledUICulture;

            try
            {
                c = CultureInfo.GetCultureInfo(GetUserDefaultLCID());
            }
            catch { }

            return c;
        }

        // Number as defined in Windows Language Code Identifier (LCID) Reference
        // https://msdn.microsoft.com/en-us/library/ee825488.aspx

        public ObservableCollection<LanguageEntry> SupportedLanguages { get; } = new ObservableCollection<LanguageEntry>();

        // Index in SupportedLanguages
        private int languageIndex_;
        /// <summary>
        /// Settings model whose Connector stores the chosen language.
        /// </summary>
        private SettingsModel model_;

        internal SettingsLanguageViewModel(SettingsModel model)
        {
            model_ = model;
            // The OS preference is used twice below, as the culture of both the SystemLanguage
            // entry and the Custom entry.
            CultureInfo? userlang = GetUserPreferredLang();
            // Subscribed before the Add calls, so SupportedLanguagesCollectionChanged hooks
            // PropertyChanged on each entry as it is added. Subscribing afterwards would leave all
            // nine entries unhooked.
            SupportedLanguages.CollectionChanged += SupportedLanguagesCollectionChanged;

            SupportedLanguages.Add(new LanguageEntry(
                LanguageSource.SystemLanguage, 
                userlang));
            // The fixed languages are built from numeric LCIDs, as in the Windows LCID reference.
            SupportedLanguages.Add(new LanguageEntry(
                LanguageSource.German, 
                CultureInfo.GetCultureInfo(1031)));
            SupportedLanguages.Add(new LanguageEntry(
                LanguageSource.English, 
                CultureInfo.GetCultureInfo(1033)));
            SupportedLanguages.Add(new LanguageEntry(
                LanguageSource.Spanish, 
                CultureInfo.GetCultureInfo(1034)));
            SupportedLanguages.Add(new LanguageEntry(
                LanguageSource.Japanese, 
                CultureInfo.GetCultureInfo(1041)));
            SupportedLanguages.Add(new LanguageEntry(
                LanguageSource.Russian, 
                CultureInfo.GetCultureInfo(1049)));
            SupportedLanguages.Add(new LanguageEntry(
                LanguageSource.Chinese, 
                CultureInfo.GetCultureInfo(2052)));
            SupportedLanguages.Add(new LanguageEntry(
                LanguageSource.Portuguese, 
                CultureInfo.GetCultureInfo(2070)));
            // Custom has to stay the last entry: the constructor's fallback and the
            // custom-language button both pick it as index Count - 1.
            SupportedLanguages.Add(new LanguageEntry(
                LanguageSource.Custom, 
                userlang));

            // Starts from the current culture's LCID. With a custom translation or pending
            // translation edits, the code is forced to 1 instead.
            int langCode = CultureInfo.CurrentCulture.LCID;
            if (BrewerUI.Localization.LocalizationManager.Instance.IsCustom || BrewerUI.Localization.LocalizationManager.Instance.HasChanges)
            {
                langCode = 1;
            }

            // Takes the first entry whose LangID equals langCode. When none does, DefaultIfEmpty
            // supplies the last entry, so the index lands on Custom. Assigning through the
            // property runs the full setter, so the culture is also applied and stored at startup.
            LanguageIndex = SupportedLanguages.IndexOf(
                SupportedLanguages
                .Where(x => x.LangID == langCode)
                .DefaultIfEmpty(SupportedLanguages.Last())
                .First());
        }

        /// <summary>
        /// Keeps item subscriptions in step with the list: added entries are hooked and removed
        /// ones unhooked. NewItems or OldItems is null when the change has none.
        /// </summary>
        void SupportedLanguagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (INotifyPropertyChanged item in e.NewItems)
                    item.PropertyChanged += ItemPropertyChanged;

            if (e.OldItems != null)
                foreach (INotifyPropertyChanged item in e.OldItems)
                    item.PropertyChanged -= ItemPropertyChanged;
        }

        /// <summary>
        /// Any property change on any entry is raised again as one property change of this view
        /// model, whichever entry or property changed.
        /// </summary>
        void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(ala.bat.aEX());
        }

        // Use this bool to prevent reentrancy of LanguageIndex changed event
        private bool DoNotUpdateLanguageIndex;

        public int LanguageIndex
        {
            get { return languageIndex_; }
            set 
            {
                if (DoNotUpdateLanguageIndex == true)
                {
                    // Do not update LanguageEntry during an update of LanguageIndex
                    return;
                }
                DoNotUpdateLanguageIndex = true;

                // The index is not range-checked; the indexer calls below expect a value from 0 to
                // Count - 1.
                languageIndex_ = value;

                BrewerUI.Localization.LocalizationManager.Instance.CultureChange(SupportedLanguages[languageIndex_].LangID);
                // Stores the entry's LangID, except for Custom, which is stored as 0. For example,
                // choosing the last entry writes 0 whatever its LangID is.
                model_.Connector.setProperty(
                    ala.bat.aEx(), 
                    SupportedLanguages[languageIndex_].Language != LanguageSource.Custom ? SupportedLanguages[languageIndex_].LangID : 0);

                // Entries are updated after the culture change while the guard is still set, so
                // any notification this triggers cannot start a second pass through the setter.
                foreach (LanguageEntry l in SupportedLanguages)
                {
                    l.Update();
                }

                DoNotUpdateLanguageIndex = false;
                // The change is announced only after the guard has been cleared.
                OnPropertyChanged(ala.bat.aEY());
            }
        }
    }
}
