/*
 * Holds named colour palettes for the WPF interface, picks the light or dark preset from the
 * Windows registry setting at startup, and pushes a palette's colours into the application
 * resources. Presets are static instances, and GetSystemTheme hands out a copy, so CurrentTheme
 * can be edited without altering a preset. ApplyTheme writes the colours, while IssueThemeChanged
 * only raises the static ThemeChanged event, so callers need both to update the screen and notify
 * listeners. WatchSystemThemeChanges subscribes handlers to WMI registry-change events for the
 * user's personalisation and DWM keys.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Management;
using System.Security.Principal;
using System.Windows;
using System.Windows.Media;

namespace Alvavex.UI.Neo
{
	public class Theme
	{
		public Color AccentBaseColor;
		public Color HighlightColor;
		public Color BackgroundColor;
		public Color BlackColor;
		public Color WhiteColor;
		public Color LightGreyColor;
		public Color DarkGreyColor;
		public Color MiddleLightGreyColor;
		public Color MiddleDarkGreyColor;
		public Boolean IsDark;
		/// <summary>
		/// Private, so new palettes come only from the static presets or from GetCopy.
		/// </summary>
		private Theme()
		{
		}
		/// <summary>
		/// Color is a struct, so all ten fields are copied by value, and changing the copy leaves
		/// the source untouched.
		/// </summary>
		public Theme GetCopy()
		{
			return new Theme()
			{
				AccentBaseColor = AccentBaseColor,
				HighlightColor = HighlightColor,
				BackgroundColor = BackgroundColor,
				BlackColor = BlackColor,
				WhiteColor = WhiteColor,
				LightGreyColor = LightGreyColor,
				DarkGreyColor = DarkGreyColor,
				MiddleLightGreyColor = MiddleLightGreyColor,
				MiddleDarkGreyColor = MiddleDarkGreyColor,
				IsDark = IsDark
			};
		}

		#region Enumeration Based Values

		public static object Notifier { get; } = new object();

		#endregion

		#region Theme Object Constants

		public static Theme HighContrast = new Theme();

		/// <summary>
		/// Six-digit strings such as "#818181" get full opacity from FromHTML, the same as strings
		/// with an explicit "FF" prefix.
		/// </summary>
		public static Theme Light = new Theme()
		{
			AccentBaseColor = FromHTML("#FF4D96E6"),
			HighlightColor = FromHTML("#FF65A9FF"),
			BackgroundColor = FromHTML("#FFFAFAFA"),
			BlackColor = FromHTML("#FF000000"),
			WhiteColor = FromHTML("#FFFFFFFF"),
			LightGreyColor = FromHTML("#FFD6D6D6"),
			MiddleLightGreyColor = FromHTML("#818181"),
			MiddleDarkGreyColor = FromHTML("#777777"),
			DarkGreyColor = FromHTML("#E8E8E8"),
			IsDark = false
		};

		/// <summary>
		/// From this preset on, HighlightColor is derived from the accent by ColorUtils instead of
		/// being given literally.
		/// </summary>
		public static Theme Dark = new Theme()
		{
			AccentBaseColor = FromHTML("#FF008B8B"),
			HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#FF008B8B")),
			BackgroundColor = FromHTML("#FF4F4F4F"),
			BlackColor = FromHTML("#FF000000"),
			WhiteColor = FromHTML("#FFFFFFFF"),
			LightGreyColor = FromHTML("#FFBBBBBB"),
			MiddleLightGreyColor = FromHTML("#393939"),
			MiddleDarkGreyColor = FromHTML("#777777"),
			DarkGreyColor = FromHTML("#222222"),
			IsDark = true
		};

		#region Additional Themes

		public static Theme Ocean = new Theme()
		{
			AccentBaseColor = FromHTML("#1B8BB1"),
			HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#1B8BB1")),
			BackgroundColor = FromHTML("#D9EDF1"),
			BlackColor = FromHTML("#FF000000"),
			WhiteColor = FromHTML("#FFFFFFFF"),
			LightGreyColor = FromHTML("#FFC4E0E4"),
			MiddleLightGreyColor = FromHTML("#81B1C2"),
			MiddleDarkGreyColor = FromHTML("#77A5AF"),
			DarkGreyColor = FromHTML("#ACE0E6"),
			IsDark = false
		};

		public static Theme Choco = new Theme()
		{
			AccentBaseColor = FromHTML("#774f38"),
			HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#774f38")),
			BackgroundColor = FromHTML("#e8dfd5"),
			BlackColor = FromHTML("#FF000000"),
			WhiteColor = FromHTML("#FFFFFFFF"),
			LightGreyColor = FromHTML("#feebdc"),
			MiddleLightGreyColor = FromHTML("#818181"),
			MiddleDarkGreyColor = FromHTML("#A2826B"),
			DarkGreyColor = FromHTML("#E8DBCF"),
			IsDark = false
		};

		public static Theme Pink = new Theme()
		{
			AccentBaseColor = FromHTML("#be437f"),
			HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#be437f")),
			BackgroundColor = FromHTML("#2f3640"),
			BlackColor = FromHTML("#000000"),
			WhiteColor = FromHTML("#FFFFFF"),
			LightGreyColor = FromHTML("#e0a5bf"),
			MiddleLightGreyColor = FromHTML("#818181"),

			MiddleDarkGreyColor = FromHTML("#777777"),
			DarkGreyColor = FromHTML("#E8BFCF"),
			IsDark = false
		};

		public static Theme Mint = new Theme()
		{
			AccentBaseColor = FromHTML("#4BE9B4"),
			HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#4BE9B4")),
			BackgroundColor = FromHTML("#64DEAD"),
			BlackColor = FromHTML("#000000"),
			WhiteColor = FromHTML("#F3DA65"),
			LightGreyColor = FromHTML("#ffd163"),
			MiddleLightGreyColor = FromHTML("#5BC194"),
			MiddleDarkGreyColor = FromHTML("#777777"),
			DarkGreyColor = FromHTML("#E8CFBF"),
			IsDark = false
		};

		public static Theme Space = new Theme()
		{
			AccentBaseColor = FromHTML("#03588C"),
			HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#03588C")),
			BackgroundColor = FromHTML("#03254C"),
			BlackColor = FromHTML("#FF000000"),
			WhiteColor = FromHTML("#ACDCF7"),
			LightGreyColor = FromHTML("#4A8EBF"),
			MiddleLightGreyColor = FromHTML("#574CEF"),
			MiddleDarkGreyColor = FromHTML("#37516C"),
			DarkGreyColor = FromHTML("#1A1A83"),
			IsDark = true
		};

		public static Theme Taxi = new Theme()
		{
			AccentBaseColor = FromHTML("#FF1921"),
			HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#FF1921")),
			BackgroundColor = FromHTML("#e6e9eb"),
			BlackColor = FromHTML("#FFFF07"),
			WhiteColor = FromHTML("#471003"),
			LightGreyColor = FromHTML("#1e272e"),
			MiddleLightGreyColor = FromHTML("#BA162E"),
			MiddleDarkGreyColor = FromHTML("#AB2F51"),
			DarkGreyColor = FromHTML("#151150"),
			IsDark = true
		};

		#endregion

		#endregion

		#region Theme Object Readers

		/// <summary>
		/// Static initializers run in textual order, so Light and Dark must stay declared above
		/// this line, or GetSystemTheme would call GetCopy on null. AvailableThemes likewise needs
		/// the presets above it, or it would store nulls.
		/// </summary>
		public static Theme CurrentTheme = GetSystemTheme();

		/// <summary>
		/// Lookup ignores case, so "ocean" finds Ocean. The values are the shared presets
		/// themselves, not copies, and HighContrast is not listed.
		/// </summary>
		public static Dictionary<String, Theme> AvailableThemes = new Dictionary<String, Theme>(StringComparer.OrdinalIgnoreCase)
		{
			{ "Light", Light },
			{ "Dark", Dark },
			{ "Ocean", Ocean },
			{ "Choco", Choco },
			{ "Pink", Pink },
			{ "Mint", Mint },
			{ "Space", Space },
			{ "Taxi", Taxi }
		};
		#endregion

		#region Static hooks

		public static event PropertyChangedEventHandler ThemeChanged;
		/// <summary>
		/// Sender is null and the property name is "Theme"; raising the event changes no resources.
		/// </summary>
		public static void IssueThemeChanged() => ThemeChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(Theme)));

		#endregion

		#region System Theme Helper Functions

		public static Theme GetSystemTheme()
		{
			// Falls to Light whenever the registry value cannot be read, because AppsUseLightTheme
			// then returns true.
			if (AppsUseLightTheme())
				return Light.GetCopy();
			else
				return Dark.GetCopy();
		}

		private static Color SystemDefaultAccentColor = Color.FromRgb(0, 120, 215);

		/// <summary>
		/// Each later channel gets a smaller range when the earlier ones are high. Example: red 200
		/// exceeds 176, so green is drawn from 0..175; with green 170 the sum 370 exceeds 352, so
		/// blue is drawn from 0..95. With red 100, green stays 0..255, and blue narrows only if
		/// green is 253 or more.
		/// </summary>
		public static Color RandomColor()
		{
			var rand = new Random();
			int iCutoff = 256;
			Byte bred = (Byte) rand.Next(iCutoff);
			if (bred > 176)
				iCutoff = iCutoff - 80;
			Byte bgreen = (Byte) rand.Next(iCutoff);
			if (bred + bgreen > 352)
				iCutoff = iCutoff - 80;
			Byte bblue = (Byte) rand.Next(iCutoff);

			return Color.FromRgb(bred, bgreen, bblue);
		}

		/// <summary>
		/// Accepts any string ColorConverter parses, such as "#RRGGBB" or "#AARRGGBB"; an
		/// unparsable string makes the converter throw.
		/// </summary>
		public static Color FromHTML(String Key)
		{
			return (Color) ColorConverter.ConvertFromString(Key);
		}

		/// <summary>
		/// Writes only red, green and blue as two upper-case hex digits each, so alpha is lost: a
		/// colour at alpha 80 hex comes back fully opaque through FromHTML.
		/// </summary>
		public static String ToHTML(Color Color)
		{
			return "#" + Color.R.ToString("X2") + Color.G.ToString("X2") + Color.B.ToString("X2");
		}

		public static Boolean AppsUseLightTheme()
		{
			try
			{
				Object rTheme;
				// A missing key leaves Key null, so GetValue throws, and the catch sends control
				// to the default.
				using (RegistryKey Key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize", false))
					rTheme = Key.GetValue("AppsUseLightTheme");
				// Only an int value of exactly 1 means light; 0 or any other int means dark, and a
				// non-int value falls through to true.
				if (rTheme != null && rTheme is int iTheme)
					return iTheme == 1;
			}
			catch { }

			return true;
		}

		public static Color GetSystemAccentColor()
		{
			try
			{
				// A missing key or value, or a value that is not an Int32, throws inside the cast
				// and is caught, which leaves the fixed fallback accent (0, 120, 215).
				using (RegistryKey Key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\DWM", false))
					return ColorUtils.GetColorFromRegDWord((Int32) Key.GetValue("AccentColor"));
			}
			catch { }

			return SystemDefaultAccentColor;
		}

		/// <summary>
		/// Shared by every caller, and created and started only on a call that finds it null.
		/// </summary>
		static ManagementEventWatcher Watcher = null;
		public static void WatchSystemThemeChanges(EventArrivedEventHandler Handler)
		{
			try
			{
				if (Watcher == null)
				{
					// The user's SID is needed because WMI registry events watch HKEY_USERS, not
					// HKEY_CURRENT_USER. The query fires for changes to either the Personalize key
					// or the DWM key.
					var USR_Identity = WindowsIdentity.GetCurrent().User.Value;
					Watcher = new ManagementEventWatcher(new WqlEventQuery(
						@"SELECT * FROM RegistryKeyChangeEvent WHERE Hive = 'HKEY_USERS' AND (KeyPath = '" +
						USR_Identity +
						@"\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize' OR KeyPath = '" +
						USR_Identity +
						@"\\Software\\Microsoft\\Windows\\DWM')"));
					Watcher.Start();
				}
				// Later calls only add their handler to the existing watcher. If an exception
				// occurs before this line, the handler is never attached and the caller is not
				// told.
				Watcher.EventArrived += Handler;
			}
			catch { }
		}

		#endregion

		public override bool Equals(Object Obj)
		{
			// Compares the nine colours but not IsDark, and GetHashCode uses the same nine, so
			// equal themes hash alike. A GetCopy of a preset equals that preset while being a
			// separate object.
			Theme Other = Obj as Theme;
			return Other != null &&
				AccentBaseColor.Equals(Other.AccentBaseColor) &&
				HighlightColor.Equals(Other.HighlightColor) &&
				BackgroundColor.Equals(Other.BackgroundColor) &&
				BlackColor.Equals(Other.BlackColor) &&
				WhiteColor.Equals(Other.WhiteColor) &&
				LightGreyColor.Equals(Other.LightGreyColor) &&
				DarkGreyColor.Equals(Other.DarkGreyColor) &&
				MiddleLightGreyColor.Equals(Other.MiddleLightGreyColor) &&
				MiddleDarkGreyColor.Equals(Other.MiddleDarkGreyColor);
		}
		public override int GetHashCode()
		{
			// Each colour is folded into the running value by multiply-then-add, so the field
			// order affects the result. Arithmetic wraps on overflow in the default unchecked
			// context.
			int HashCode = -931360205;
			HashCode = HashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(AccentBaseColor);
			HashCode = HashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(HighlightColor);
			HashCode = HashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(BackgroundColor);
			HashCode = HashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(BlackColor);
			HashCode = HashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(WhiteColor);
			HashCode = HashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(LightGreyColor);
			HashCode = HashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(DarkGreyColor);
			HashCode = HashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(MiddleLightGreyColor);
			HashCode = HashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(MiddleDarkGreyColor);
			return HashCode;
		}

		/// <summary>
		/// Needs a running WPF Application. Each value replaces the entry with that key in its
		/// resource dictionary, and IsDark is not written.
		/// </summary>
		public static void ApplyTheme(Theme Theme)
		{
			System.Windows.Application.Current.Resources["AccentBaseColor"] = Theme.AccentBaseColor;
			System.Windows.Application.Current.Resources["HighlightColor"] = Theme.HighlightColor;
			System.Windows.Application.Current.Resources["BackgroundColor"] = Theme.BackgroundColor;
			System.Windows.Application.Current.Resources["BlackColor"] = Theme.BlackColor;
			System.Windows.Application.Current.Resources["WhiteColor"] = Theme.WhiteColor;
			System.Windows.Application.Current.Resources["LightGreyColor"] = Theme.LightGreyColor;
			// DarkGreyColor is published under the ButtonHoverColor key, not under its own name.
			System.Windows.Application.Current.Resources["ButtonHoverColor"] = Theme.DarkGreyColor;
			System.Windows.Application.Current.Resources["MiddleLightGreyColor"] = Theme.MiddleLightGreyColor;
			System.Windows.Application.Current.Resources["MiddleDarkGreyColor"] = Theme.MiddleDarkGreyColor;
		}

		/// <summary>
		/// Keys of the theme choices stored in settings: every preset's AvailableThemes key, plus
		/// SYSTEM, which follows the system light or dark mode.
		/// </summary>
		public static class IdTheme
		{
			public const string SYSTEM = "System";
			public const string LIGHT = "Light";
			public const string DARK = "Dark";
			public const string OCEAN = "Ocean";
			public const string PINK = "Pink";
			public const string CHOCO = "Choco";
			public const string TAXI = "Taxi";
			public const string SPACE = "Space";
			public const string MINT = "Mint";
		}
	}
}
