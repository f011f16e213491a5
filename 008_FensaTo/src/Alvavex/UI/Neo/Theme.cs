/*
 * Holds named color palettes for the UI and tracks the one in use. Static initializers build the
 * preset instances once. GetSystemTheme picks Light or Dark from the per-user Windows setting and
 * returns a copy, which becomes CurrentTheme, so later edits leave the presets intact. Static
 * helpers convert between colors and "#RRGGBB" strings, read the system accent color, and attach
 * handlers to one shared WMI watcher on the light/dark registry value. Consumers learn of a change
 * only when IssueThemeChanged raises ThemeChanged.
 */
using FensaTo.UI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Management;
using System.Security.Principal;
using System.Windows.Media;

namespace Alvavex.UI.Neo
{
    public class Theme
    {
        /// <summary>
        /// Raised only through IssueThemeChanged. Assigning CurrentTheme or changing a color field
        /// raises nothing, so callers must call that method after a change.
        /// </summary>
        public static event PropertyChangedEventHandler ThemeChanged;

        public static object Notifier { get; } = new object();

        public Color AccentBaseColor;
        public Color HighlightColor;
        public Color BackgroundColor;
        /// <summary>
        /// In every preset in AvailableThemes this is the text color and WhiteColor equals
        /// BackgroundColor, so the names fit light palettes only; the dark ones store #FFFFFF here.
        /// </summary>
        public Color BlackColor;
        public Color WhiteColor;
        public Color LightGreyColor;
        public Color DarkGreyColor;
        public Color MiddleLightGreyColor;
        public Color MiddleDarkGreyColor;

        /// <summary>
        /// Overridable flag for everything that needs to know whether Dark theme is on.
        /// While this might need to go into Predefined themes instead of Theme, it leaves us
        /// flexible to add such custom requirements in the future.
        /// </summary>
        public bool IsDark;

        private Theme()
        {
        }

        /// <summary>
        /// Copies all ten fields by value, since Color is a struct, so editing the result leaves
        /// the source preset unchanged.
        /// </summary>
        public Theme GetCopy()
        {
            return new Theme()
            {
                AccentBaseColor = this.AccentBaseColor,
                HighlightColor = this.HighlightColor,
                BackgroundColor = this.BackgroundColor,
                BlackColor = this.BlackColor,
                WhiteColor = this.WhiteColor,
                LightGreyColor = this.LightGreyColor,
                DarkGreyColor = this.DarkGreyColor,
                MiddleLightGreyColor = this.MiddleLightGreyColor,
                MiddleDarkGreyColor = this.MiddleDarkGreyColor,
                IsDark = this.IsDark
            };
        }

        /// <summary>
        /// Every color keeps its default value and IsDark is false. It is not entered in
        /// AvailableThemes, so a lookup by name never returns it.
        /// </summary>
        public static Theme HighContrast = new Theme();

        public static Theme Light = new Theme()
        {
            AccentBaseColor = FromHTML("#1ba1e2"), // Windows 10 Accent
            HighlightColor = FromHTML("#006AB4"), // Darkblue Accent
            BackgroundColor = FromHTML("#FFFFFF"),
            BlackColor = FromHTML("#000000"), // Some kind of black
            WhiteColor = FromHTML("#FFFFFF"), // Pure white
            LightGreyColor = FromHTML("#606060"),
            MiddleLightGreyColor = FromHTML("#d3d3d3"),
            MiddleDarkGreyColor = FromHTML("#333333"),
            DarkGreyColor = FromHTML("#e0e0e0"),

            IsDark = false
        };

        public static Theme Dark = new Theme()
        {
            AccentBaseColor = FromHTML("#E03030"), 
            HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#E03030")), // Automatically make highlightcolor
            BackgroundColor = FromHTML("#232120"), // Hammered Stone Gray
            BlackColor = FromHTML("#FFFFFF"), // White antialias for fonts
            WhiteColor = FromHTML("#232120"), // Background because we are switching black/white between themes
            LightGreyColor = FromHTML("#A0A0A0"),
            MiddleLightGreyColor = FromHTML("#b4b4b4"),
            MiddleDarkGreyColor = FromHTML("#cccccc"),
            DarkGreyColor = FromHTML("#4c4c4c"),

            IsDark = true
        };

        public static Theme Ocean = new Theme()
        {
            AccentBaseColor = FromHTML("#316357"), // Ocean Browse Green
            HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#316357")),
            BackgroundColor = FromHTML("#FFFFFF"), // White
            BlackColor = FromHTML("#000000"), // Old Black
            WhiteColor = FromHTML("#FFFFFF"), // White
            LightGreyColor = FromHTML("#707070"), // Old Gray
            MiddleLightGreyColor = FromHTML("#d3d3d3"),
            MiddleDarkGreyColor = FromHTML("#333333"),
            DarkGreyColor = FromHTML("#e0e0e0"),

            IsDark = false
        };

        public static Theme Choco = new Theme()
        {
            AccentBaseColor = FromHTML("#4c2b05"), // Choco Pie Brown 
            HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#4c2b05")),
            BackgroundColor = FromHTML("#FFFFFF"), // White
            BlackColor = FromHTML("#000000"), // Old Black
            WhiteColor = FromHTML("#FFFFFF"), // White
            LightGreyColor = FromHTML("#707070"), // Old Gray
            MiddleLightGreyColor = FromHTML("#d3d3d3"),
            MiddleDarkGreyColor = FromHTML("#333333"),
            DarkGreyColor = FromHTML("#e0e0e0"),

            IsDark = false
        };

        public static Theme Pink = new Theme()
        {
            AccentBaseColor = FromHTML("#9c2c77"), // Berry Orchard Pink 
            HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#9c2c77")),
            BackgroundColor = FromHTML("#FFFFFF"), // White
            BlackColor = FromHTML("#000000"), // Old Black
            WhiteColor = FromHTML("#FFFFFF"), // White
            LightGreyColor = FromHTML("#707070"), // Old Gray
            MiddleLightGreyColor = FromHTML("#d3d3d3"),
            MiddleDarkGreyColor = FromHTML("#333333"),
            DarkGreyColor = FromHTML("#e0e0e0"),

            IsDark = false
        };

        public static Theme Mint = new Theme()
        {
            AccentBaseColor = FromHTML("#324f05"), // Mint condition green
            HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#324f05")),
            BackgroundColor = FromHTML("#FFFFFF"), // White
            BlackColor = FromHTML("#000000"), // Old Black
            WhiteColor = FromHTML("#FFFFFF"), // White
            LightGreyColor = FromHTML("#707070"), // Old Gray
            MiddleLightGreyColor = FromHTML("#d3d3d3"),
            MiddleDarkGreyColor = FromHTML("#333333"),
            DarkGreyColor = FromHTML("#e0e0e0"),

            IsDark = false
        };

        public static Theme Space = new Theme()
        {
            AccentBaseColor = FromHTML("#8281c0"), // E.T. Indigo
            HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#8281c0")),
            BackgroundColor = FromHTML("#232120"), // Hammered Stone Gray
            BlackColor = FromHTML("#FFFFFF"), // White antialias for fonts
            WhiteColor = FromHTML("#232120"), // Background because we are switching black/white between themes
            LightGreyColor = FromHTML("#454545"), // Old Graypurple
            MiddleLightGreyColor = FromHTML("#b4b4b4"),
            MiddleDarkGreyColor = FromHTML("#cccccc"),
            DarkGreyColor = FromHTML("#4c4c4c"),

            IsDark = true
        };

        public static Theme Taxi = new Theme()
        {
            AccentBaseColor = FromHTML("#FFFF00"), // Taxi Yellow
            HighlightColor = ColorUtils.GetHighlightColor(FromHTML("#FFFF00")),
            BackgroundColor = FromHTML("#000000"), // Black
            BlackColor = FromHTML("#FFFFFF"), // White antialias for fonts
            WhiteColor = FromHTML("#000000"), // Background because we are switching black/white between themes
            LightGreyColor = FromHTML("#a2a2a2"), // Taxi Metal
            MiddleLightGreyColor = FromHTML("#c2c2c2"),
            MiddleDarkGreyColor = FromHTML("#000000"),
            DarkGreyColor = FromHTML("#ffffff"),

            IsDark = true
        };

        /// <summary>
        /// Static field initializers run in text order, so this line must stay after Light and
        /// Dark. Moved above them, GetSystemTheme would call GetCopy on a null field and the type
        /// initializer would fail.
        /// </summary>
        public static Theme CurrentTheme = GetSystemTheme();

        /// <summary>
        /// Get the current system theme (light, dark, etc) based on OS settings.
        /// </summary>
        public static Theme GetSystemTheme()
        {
            // AppsUseLightTheme returns true whenever the setting can't be read, so a missing or
            // unreadable value gives the Light palette.
            if (AppsUseLightTheme())
                return Theme.Light.GetCopy();
            else 
                return Theme.Dark.GetCopy();

        }

        /// <summary>
        /// Narrows later channels when earlier ones are bright. With red 200, which is over 176,
        /// the limit drops to 176 and green is drawn from 0 to 175. If green is then 160, red plus
        /// green is 360, which is over 352, so blue is drawn from 0 to 95. With red 100 and green
        /// 255, only the second cut applies and blue is drawn from 0 to 175.
        /// </summary>
        private static Color RandomColor()
        {
            Random rand = new Random();
            int maxColorIntensity = 256;
            byte red = (byte)rand.Next(maxColorIntensity);
            if (red > 176)
                maxColorIntensity -= 80;
            byte green = (byte)rand.Next(maxColorIntensity);
            if (red + green > 352)
                maxColorIntensity -= 80;
            byte blue = (byte)rand.Next(maxColorIntensity);

            return Color.FromRgb(red, green, blue);
        }

        /// <summary>
        /// Parses with WPF's ColorConverter, which also accepts forms such as "#AARRGGBB". An
        /// unparsable string throws, and since the presets call this in static initializers, a bad
        /// literal there makes the whole type fail to initialize.
        /// </summary>
        public static Color FromHTML(string Key)
        {
            return (Color)ColorConverter.ConvertFromString(Key);
        }

        public static string ToHTML(Color Color)
        {
            // Writes each channel as two uppercase hex digits and drops alpha. For example, R
            // 0x1b, G 0xa1 and B 0xe2 give "#1BA1E2", so a round trip through FromHTML yields an
            // opaque color.
            return "#" + Color.R.ToString("X2") + Color.G.ToString("X2") + Color.B.ToString("X2");
        }

        public static bool AppsUseLightTheme()
        {
            try
            {
                object value;
                // OpenSubKey returns null when the key is absent, and GetValue then throws. The
                // empty catch turns that, and any registry error, into the default below.
                using (var appsUseLightTheme = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\Personalize", false))
                    value = appsUseLightTheme.GetValue("AppsUseLightTheme");
                // The DWORD comes back as an int. A value of 1 means light and any other integer
                // means dark, while a missing or non-integer value falls through to true.
                if (value != null && value is int)
                {
                    int theme = (int)value;
                    return theme == 1;
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Fallback returned by GetSystemAccentColor whenever the DWM registry read fails.
        /// </summary>
        static Color SystemDefaultAccentColor = Color.FromRgb(0x00, 0x78, 0xD7);

        public static Color GetSystemAccentColor()
        {
            try
            {
                // A missing key leaves dwmKey null, and a missing or non-integer value makes the
                // int cast throw. Each failure is swallowed and the default is returned.
                using (var dwmKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\DWM", false))
                    return ColorUtils.GetColorFromRegDWord((int)dwmKey.GetValue("AccentColor"));
            }
            catch
            {
            }
            return SystemDefaultAccentColor;
        }

        /// <summary>
        /// One watcher shared by every caller of WatchSystemThemeChanges; it is created and started
        /// on the first call only.
        /// </summary>
        static ManagementEventWatcher Watcher = null;

        public static void WatchSystemThemeChanges(EventArrivedEventHandler Handler)
        {
            try
            {
                if (Watcher == null)
                {
                    // RegistryValueChangeEvent does not accept HKEY_CURRENT_USER, so the query
                    // targets the current user's branch under HKEY_USERS by SID. Backslashes in
                    // the key path are doubled because WQL string literals escape them.
                    string sUserSID = WindowsIdentity.GetCurrent().User.Value;
                    Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_USERS' AND KeyPath='" + sUserSID + @"\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize' AND ValueName='AppsUseLightTheme'"));
                    Watcher.Start();
                }
                // Runs on every call, so passing the same handler twice makes it fire twice per
                // change. If creating or starting the watcher throws, the error is swallowed and
                // no handler is attached.
                Watcher.EventArrived += Handler;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps names to the preset instances themselves, not copies, so changing a color on a
        /// looked-up value changes the preset. Names compare case-insensitively, so "dark" finds
        /// Dark. It must stay after the presets, or its values would be null.
        /// </summary>
        public static Dictionary<string, Theme> AvailableThemes = new Dictionary<string, Theme>(StringComparer.OrdinalIgnoreCase) 
        { 
            { "Light", Theme.Light },
            { "Dark", Theme.Dark },
            { "Ocean", Theme.Ocean },
            { "Choco", Theme.Choco },
            { "Pink", Theme.Pink },
            { "Mint", Theme.Mint },
            { "Space", Theme.Space },
            { "Taxi", Theme.Taxi },
        };

        /// <summary>
        /// Compares the nine color fields and ignores IsDark, so themes that differ only in that
        /// flag count as equal.
        /// </summary>
        public override bool Equals(object Obj)
        {
            Theme Theme = Obj as Theme;
            if (Theme == null) return false;
            if (!this.AccentBaseColor.Equals(Theme.AccentBaseColor)) return false;
            if (!this.HighlightColor.Equals(Theme.HighlightColor)) return false;
            if (!this.BackgroundColor.Equals(Theme.BackgroundColor)) return false;
            if (!this.BlackColor.Equals(Theme.BlackColor)) return false;
            if (!this.WhiteColor.Equals(Theme.WhiteColor)) return false;
            if (!this.LightGreyColor.Equals(Theme.LightGreyColor)) return false;
            if (!this.DarkGreyColor.Equals(Theme.DarkGreyColor)) return false;
            if (!this.MiddleLightGreyColor.Equals(Theme.MiddleLightGreyColor)) return false;
            if (!this.MiddleDarkGreyColor.Equals(Theme.MiddleDarkGreyColor)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Combines the same nine colors that Equals compares, so equal themes hash alike, and
            // the multiplications wrap under default unchecked arithmetic. The fields are
            // writable, so a theme used as a hash key must not change afterwards.
            var hashCode = -931360205;
            hashCode = hashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(AccentBaseColor);
            hashCode = hashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(HighlightColor);
            hashCode = hashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(BackgroundColor);
            hashCode = hashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(BlackColor);
            hashCode = hashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(WhiteColor);
            hashCode = hashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(LightGreyColor);
            hashCode = hashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(DarkGreyColor);
            hashCode = hashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(MiddleLightGreyColor);
            hashCode = hashCode * -1521134295 + EqualityComparer<Color>.Default.GetHashCode(MiddleDarkGreyColor);
            return hashCode;
        }

        public static void IssueThemeChanged()
        {
            // The sender is null because the event is static, and an empty property name signals
            // by convention that all properties changed. With no subscribers the null-conditional
            // call does nothing.
            ThemeChanged?.Invoke(null, new PropertyChangedEventArgs(""));
        }
    }
}
