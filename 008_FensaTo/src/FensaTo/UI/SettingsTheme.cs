/*
 * Holds a colour theme as a preset name plus optional colour overrides and converts it to and from
 * SimpleJSON. GetJsonObject writes only fields that have a non-blank value.
 * LoadThemeFromParentJsonObject reads the theme object nested in a larger settings object and
 * overwrites only the fields present there as strings. Equality and hashing cover all ten fields,
 * so two themes match only when every override agrees.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace FensaTo.UI
{
	public class SettingsTheme
	{
		public String Predefined;
		/// <summary>
		/// Null means no override for this colour; such fields are left out of the JSON.
		/// </summary>
		public String AccentBaseColor = null;
		public String HighlightColor = null;
		public String BackgroundColor = null;
		public String BlackColor = null;
		public String WhiteColor = null;
		public String LightGreyColor = null;
		public String DarkGreyColor = null;
		public String MiddleLightGreyColor = null;
		public String MiddleDarkGreyColor = null;

		public SettingsTheme()
		{
			// A new theme starts on the Strings.Dark preset with no overrides.
			Predefined = Strings.Dark;
		}

		public JSONNode GetJsonObject()
		{
			JSONObject Object = new JSONObject();
			AddField(Object, Strings.Predefined, ref Predefined);
			AddField(Object, Strings.AccentBaseColor, ref AccentBaseColor);
			AddField(Object, Strings.HighlightColor, ref HighlightColor);
			AddField(Object, Strings.BackgroundColor, ref BackgroundColor);
			AddField(Object, Strings.BlackColor, ref BlackColor);
			AddField(Object, Strings.WhiteColor, ref WhiteColor);
			AddField(Object, Strings.LightGreyColor, ref LightGreyColor);
			AddField(Object, Strings.DarkGreyColor, ref DarkGreyColor);
			AddField(Object, Strings.MiddleLightGreyColor, ref MiddleLightGreyColor);
			AddField(Object, Strings.MiddleDarkGreyColor, ref MiddleDarkGreyColor);
			return Object;
		}

		public void LoadThemeFromParentJsonObject(JSONNode Node)
		{
			String ThemeKey = Strings.Theme;
			// A missing or non-object theme entry leaves every field as it was.
			if (Node[ThemeKey] != null && Node[ThemeKey].IsObject)
			{
				JSONObject Object = Node[ThemeKey].AsObject;
				LoadField(Object, Strings.Predefined, ref Predefined);
				LoadField(Object, Strings.AccentBaseColor, ref AccentBaseColor);
				LoadField(Object, Strings.HighlightColor, ref HighlightColor);
				LoadField(Object, Strings.BackgroundColor, ref BackgroundColor);
				LoadField(Object, Strings.BlackColor, ref BlackColor);
				LoadField(Object, Strings.WhiteColor, ref WhiteColor);
				LoadField(Object, Strings.LightGreyColor, ref LightGreyColor);
				LoadField(Object, Strings.DarkGreyColor, ref DarkGreyColor);
				LoadField(Object, Strings.MiddleLightGreyColor, ref MiddleLightGreyColor);
				LoadField(Object, Strings.MiddleDarkGreyColor, ref MiddleDarkGreyColor);
			}
		}

		/// <summary>
		/// Looks up the lowercased key, so it matches JSON keys written in lower case; a missing or
		/// non-string entry keeps the current value, so loading merges onto existing fields.
		/// </summary>
		private void LoadField(JSONObject Object, String Key, ref String Field)
		{
			String Lowercase = Key.ToLower();
			if (Object[Lowercase] != null && Object[Lowercase].IsString)
			{
				Field = Object[Lowercase].Value;
			}
		}

		private void AddField(JSONObject Object, String Key, ref String Field)
		{
			// Null, empty and whitespace-only values are skipped, so blanking a colour drops its
			// key instead of storing an empty string.
			if (!String.IsNullOrWhiteSpace(Field))
			{
				Object.Add(Key, new JSONString(Field));
			}
		}

		public override String ToString()
		{
			// Only the preset name is shown, so themes that differ only in colours display alike.
			return Predefined;
		}

		public override Boolean Equals(Object Obj)
		{
			SettingsTheme Other = Obj as SettingsTheme;
			if (Other == null)
			{
				return false;
			}

			// String == compares by value and ordinally; null matches only null.
			return Predefined == Other.Predefined &&
				AccentBaseColor == Other.AccentBaseColor &&
				HighlightColor == Other.HighlightColor &&
				BackgroundColor == Other.BackgroundColor &&
				BlackColor == Other.BlackColor &&
				WhiteColor == Other.WhiteColor &&
				LightGreyColor == Other.LightGreyColor &&
				DarkGreyColor == Other.DarkGreyColor &&
				MiddleLightGreyColor == Other.MiddleLightGreyColor &&
				MiddleDarkGreyColor == Other.MiddleDarkGreyColor;
		}

		public override Int32 GetHashCode()
		{
			// Each field is folded in, in the same order as Equals, by multiply-and-add; null
			// contributes zero. Because the fields are public and mutable, changing one after the
			// theme is put into a hashed collection changes its hash.
			Int32 Hash = 1619937298;
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(Predefined);
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(AccentBaseColor);
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(HighlightColor);
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(BackgroundColor);
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(BlackColor);
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(WhiteColor);
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(LightGreyColor);
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(DarkGreyColor);
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(MiddleLightGreyColor);
			Hash = (Hash * -1521134295) + EqualityComparer<String>.Default.GetHashCode(MiddleDarkGreyColor);
			return Hash;
		}
	}
}
