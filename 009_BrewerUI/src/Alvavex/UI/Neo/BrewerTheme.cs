/*
 * Theme.BuildTheme of the 009 copy, moved out of Theme: it reads the theme settings through
 * BrewerUI.SettingsConnector, which lives in the PellaNor assembly that references the Alvavex.UI
 * library holding Theme. PellaNor compiles this file; callers write BrewerTheme.BuildTheme.
 */
using System;
using System.Windows.Media;
using static Alvavex.UI.Neo.Theme;

namespace Alvavex.UI.Neo
{
	public static class BrewerTheme
	{
		/// <summary>
		/// Precedence runs from low to high: system light/dark, the named preset, per-colour
		/// overrides, then accent. An explicit Accent argument beats every accent setting.
		/// </summary>
		public static Theme BuildTheme(BrewerUI.SettingsConnector Connector, Color? Accent)
		{
			Theme CurrentTheme = GetSystemTheme();

			if(CurrentTheme.Equals(HighContrast))
				return CurrentTheme;

			String ThemeConfig = Connector.getProperty("ThemeConfig");
			// An unknown or empty name keeps the system-based theme.
			if(AvailableThemes.TryGetValue(ThemeConfig, out Theme DefinedTheme))
				CurrentTheme = DefinedTheme.GetCopy();

			// Individual colour settings apply on top of the chosen preset.
			CustomThemeColor(Connector, ref CurrentTheme.BackgroundColor, "ThemeBackgroundColor");
			CustomThemeColor(Connector, ref CurrentTheme.BlackColor, "ThemeBlackColor");
			CustomThemeColor(Connector, ref CurrentTheme.WhiteColor, "ThemeWhiteColor");
			CustomThemeColor(Connector, ref CurrentTheme.LightGreyColor, "ThemeLightGreyColor");
			CustomThemeColor(Connector, ref CurrentTheme.MiddleLightGreyColor, "ThemeMiddleLightGreyColor");
			CustomThemeColor(Connector, ref CurrentTheme.MiddleDarkGreyColor, "ThemeMiddleDarkGreyColor");
			CustomThemeColor(Connector, ref CurrentTheme.DarkGreyColor, "ThemeDarkGreyColor");

			if (Accent != null)
			{
				CurrentTheme.AccentBaseColor = Accent.Value;
				CurrentTheme.HighlightColor = ColorUtils.GetHighlightColor(CurrentTheme.AccentBaseColor);
			}
			else
			{
				String RequestedColor = Connector.getProperty("ThemeHighlightColorConfig");
				if (String.IsNullOrEmpty(RequestedColor))
				{
					// The stored accent and highlight apply only when no accent mode is set.
					CustomThemeColor(Connector, ref CurrentTheme.AccentBaseColor, "ThemeAccentColor");
					CustomThemeColor(Connector, ref CurrentTheme.HighlightColor, "ThemeHighlightColor");
				}
				else
				{
					// A random accent is picked again on every build and is never saved.
					if (RequestedColor == "$Random")
					{
						CurrentTheme.AccentBaseColor = RandomColor();
					}
					else
					{

						try
						{
							CurrentTheme.AccentBaseColor = Theme.FromHTML(RequestedColor);
							// A valid literal colour is moved into the custom slot, with the mode
							// set to "$Custom".
							Connector.setProperty("ThemeHighlightColorConfig", "$Custom");
							Connector.setProperty("ThemeHighlightColorConfigCustom", RequestedColor);
						}
						catch
						{
							// An unparsable value still switches the mode to "$Custom" and leaves
							// the preset's accent in place.
							Connector.setProperty("ThemeHighlightColorConfig", "$Custom");
						}
					}
					// The highlight is always derived from the final accent, so no stored
					// highlight is used on this path.
					CurrentTheme.HighlightColor = ColorUtils.GetHighlightColor(CurrentTheme.AccentBaseColor);
				}
			}

			return CurrentTheme;
		}
		private static void CustomThemeColor(BrewerUI.SettingsConnector Connector, ref Color ThemeColor, String ColorKey)
		{
			try
			{
				// Setting keys are "ColorScheme" plus the key, e.g. "ColorSchemeThemeBlackColor".
				// A blank or unparsable value leaves the colour unchanged.
				String ColorHex = Connector.getProperty("ColorScheme" + ColorKey);
				if (!String.IsNullOrWhiteSpace(ColorHex))
					ThemeColor = Theme.FromHTML(ColorHex);
			}
			catch { }
		}
	}
}
