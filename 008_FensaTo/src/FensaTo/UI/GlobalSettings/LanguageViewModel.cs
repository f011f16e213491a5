/*
 * Builds the language choices. FeedLanguageEntries creates one LanguageEntry per Languages member
 * and pairs it with a culture found by English name, and the constructor selects the entry whose
 * two-letter code matches the stored language. Save stores the selected entry's upper-case
 * two-letter code and the IgnoreBrewerLanguage flag in Manager.Settings.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using FensaTo.UI.Localization;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Wraps a language and its culture for display; Update raises a change for TranslatedLangLabel
    /// so a bound view re-reads the label, which comes from the enum description.
    /// </summary>
    public class LanguageEntry : INotifyPropertyChanged
    {
        public LanguageEntry(Languages language, CultureInfo info)
        {
            Language = language;
            Info = info;
            string localization = EnumUtils.GetEnumDescription(Language);
        }

        public Languages Language { get; set; }
        public CultureInfo Info { get; set; }
        public int LangID
        {
            get
            {
                return Info.LCID;
            }
        }
        public string TwoLetterISO
        {
            get
            {
                // Upper-cased so it matches the stored code, which the constructor also
                // upper-cases before searching.
                return Info.TwoLetterISOLanguageName.ToUpper();
            }
        }
        public string TranslatedLangLabel
        {
            get
            {
                return EnumUtils.GetEnumDescription(Language);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void Update()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(TranslatedLangLabel)));
            }
        }
        public override string ToString()
        {
            return EnumUtils.GetEnumDescription(Language);
        }
    }

    public class LanguageViewModel : ViewModelBase, ISettingsSaver
    {
        /// <summary>
        /// Fallback culture used when a stored code or an enum name finds no match.
        /// </summary>
        private static readonly CultureInfo DefaultCulture = CultureInfo.GetCultureInfo("ES");

        private int InitialConfigurationHash = 0;
        private SettingsManager Manager = SettingsManager.Instance;

        public ObservableCollection<LanguageEntry> Languages { get; } = new ObservableCollection<LanguageEntry>();
        public LanguageViewModel()
        {
            FeedLanguageEntries();
            SelectedLanguage = GetLanguageEntryFromTwoLetterISO(Manager.Settings.Language.ToUpper());
            IgnoreBrewerLanguage = Manager.Settings.IgnoreBrewerLanguage;
            InitialConfigurationHash = GetCurrentHash();
        }
        public LanguageEntry SelectedLanguage { get; set; }
        public bool IgnoreBrewerLanguage { get; set; }
        public bool Changed()
        {
            return GetCurrentHash() != InitialConfigurationHash;
        }
        public void Save()
        {
            Manager.Settings.Language = SelectedLanguage.TwoLetterISO;
            Manager.Settings.IgnoreBrewerLanguage = IgnoreBrewerLanguage;
        }
        private int GetCurrentHash()
        {
            // LanguageEntry does not override GetHashCode, so this hash follows the entry's
            // identity; entries are created once per view model, so picking the original entry
            // again reports no change.
            return SelectedLanguage.GetHashCode() + IgnoreBrewerLanguage.GetHashCode();
        }

        public LanguageEntry GetLanguageEntryFromTwoLetterISO(string ISOCode)
        {
            // Returns the first entry with a matching code, otherwise the entry whose culture
            // equals DefaultCulture. The fallback argument is evaluated on every call, so an entry
            // with the default culture must exist or First throws.
            return Languages.Where(Lang => Lang.TwoLetterISO == ISOCode).DefaultIfEmpty(Languages.Where(Lang => Lang.Info.Equals(DefaultCulture)).First()).First();
        }

        public static CultureInfo GetCultureInfoFromLanguage(Languages Language)
        {
            // Compares the enum member's name with each culture's EnglishName using an exact,
            // case-sensitive match; when nothing matches, the default culture is returned.
            return CultureInfo.GetCultures(CultureTypes.AllCultures).Where(Lang => Lang.EnglishName == Enum.GetName(typeof(Languages), Language)).DefaultIfEmpty(DefaultCulture).First();
        }

        public void FeedLanguageEntries()
        {
            foreach (Languages language in (Languages[])Enum.GetValues(typeof(Languages)))
            {
                Languages.Add(new LanguageEntry(language, GetCultureInfoFromLanguage(language)));
            }
        }
    }
}
