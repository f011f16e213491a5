/*
 * Theme.GetTheme of the 008 copy, moved out of Theme: it reads FensaTo.UI.SettingsTheme, which
 * lives in the FensaTo program that references the Alvavex.UI library holding Theme. FensaTo
 * compiles this file; callers write FensaToTheme.GetTheme.
 */
using FensaTo.UI;
using System.Windows.Media;
using static Alvavex.UI.Neo.Theme;

namespace Alvavex.UI.Neo
{
    public static class FensaToTheme
    {
        public static Theme GetTheme(SettingsTheme SettingsTheme)
        {
            Theme Theme = GetSystemTheme();
            // Unknown or differently cased names are handled by the case-insensitive dictionary; a
            // name not found keeps the system light or dark theme as the base.
            if (AvailableThemes.TryGetValue(SettingsTheme.Predefined, out Theme NeoTheme))
            {
                Theme = NeoTheme.GetCopy();
            }

            // Each override is applied on top of the base, so a single colour from settings can
            // change any predefined palette without changing the rest.
            CustomThemeColor(ref Theme.AccentBaseColor, SettingsTheme.AccentBaseColor);
            CustomThemeColor(ref Theme.HighlightColor, SettingsTheme.HighlightColor);
            CustomThemeColor(ref Theme.BackgroundColor, SettingsTheme.BackgroundColor);
            CustomThemeColor(ref Theme.BlackColor, SettingsTheme.BlackColor);
            CustomThemeColor(ref Theme.WhiteColor, SettingsTheme.WhiteColor);
            CustomThemeColor(ref Theme.LightGreyColor, SettingsTheme.LightGreyColor);
            CustomThemeColor(ref Theme.MiddleLightGreyColor, SettingsTheme.MiddleLightGreyColor);
            CustomThemeColor(ref Theme.MiddleDarkGreyColor, SettingsTheme.MiddleDarkGreyColor);
            CustomThemeColor(ref Theme.DarkGreyColor, SettingsTheme.DarkGreyColor);
            return Theme;
        }

        static void CustomThemeColor(ref Color ThemeColor, string Color)
        {
            try
            {
                // Empty or blank settings leave the base colour unchanged, and strings that
                // ColorConverter rejects are ignored rather than thrown.
                if (!string.IsNullOrWhiteSpace(Color))
                {
                    ThemeColor = FromHTML(Color);
                }
            }
            catch
            {
            }
        }
    }
}
