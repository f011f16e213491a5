/*
 * Wraps one language choice and its culture for a language list. It reports the culture's LCID and
 * an uppercase two-letter code, with fixed values for the custom language. Update raises a change
 * notification for all properties at once.
 */
using System;
using System.Globalization;

namespace BrewerUI.GlobalSettings
{
    public class LanguageEntry : System.ComponentModel.INotifyPropertyChanged
    {
        public LanguageEntry(LanguageSource language, CultureInfo info)
        {
            Language = language;
            Info = info;

            EnumUtils.GetEnumDescription(Language);
        }

        public LanguageSource Language { get; set; }
        public CultureInfo Info { get; set; }

        public int LangID
        {
            get
            {
                // The custom language reports 0 instead of the culture's LCID, whereas en-US would
                // give 1033.
                if (Language == LanguageSource.Custom)
                    return 0;
                return Info.LCID;
            }
        }

        public String TwoLetterISO
        {
            get
            {
                if (Language == LanguageSource.Custom)
                    return "ALVAVEX";
                // Uppercased, so en-US yields EN.
                return Info.TwoLetterISOLanguageName.ToUpper();
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void Update()
        {
            // An empty property name tells WPF bindings that every property of the entry changed.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(""));
        }

        public override string ToString()
        {
            // Uses the culture's display name, such as English (United States) for en-US.
            return Info.DisplayName;
        }

        public String TranslatedLangLabel
        {
            get
            {
                return EnumUtils.GetEnumDescription(Language);
            }
        }
    }
}
