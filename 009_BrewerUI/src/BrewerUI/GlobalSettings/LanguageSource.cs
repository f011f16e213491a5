/*
 * Language choices for settings, with values fixed from 0 to 8. SystemLanguage and Custom use
 * localized labels. Each named language carries its own name as a fixed Description, so each shows
 * in its own language whatever the current UI language is.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;
using System.ComponentModel;

namespace BrewerUI.GlobalSettings
{
    public enum LanguageSource
    {
        [LocalizedDescription("SettingsLanguageSystemLang", typeof(LanguageSource))]
        SystemLanguage = 0,
        [LocalizedDescription("SettingsLanguageCustom", typeof(LanguageSource))]
        Custom = 1,
        [Description("English")]
        English = 2,
        [Description("Deutsch")]
        German = 3,
        [Description("Español")]
        Spanish = 4,
        [Description("Português")]
        Portuguese = 5,
        [Description("中文")]
        Chinese = 6,
        [Description("日本語")]
        Japanese = 7,
        [Description("Pусский")]
        Russian = 8
    }
}
