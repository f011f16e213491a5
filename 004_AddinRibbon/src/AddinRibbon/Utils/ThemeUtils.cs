/*
 * Works out the active Office colour theme from registry values, chosen by an Office version
 * prefix, and maps the stored theme number to one of three fixed Theme tables. It falls back to
 * the key 0 entry of Themes16 when no prefix matches, a key is missing or a read throws. The O365
 * table is used when IsO365 finds a matching value name, and theme number 6 follows the Windows
 * app light or dark setting. Static WMI registry watchers, created once, pass later changes to the
 * handlers that callers attach.
 */
using kt;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Security.Principal;

namespace AddinRibbon.Utils
{
    public static class ThemeUtils
    {
        /// <summary>
        /// Only Excel changes a result, in ThemedLinkRGB.
        /// </summary>
        public enum OfficeApplication
        {
            Word,
            PowerPoint,
            Excel,
        }

        /// <summary>
        /// Used for the newer version prefix when IsO365 is true. Every entry passes all seven
        /// colours, so no button default applies. Entry 5 differs from entry 0 only in its Base
        /// flag.
        /// </summary>
        static Dictionary<int, Theme> Themes16_O365 = new Dictionary<int, Theme>
        {
            {
                0, 
                // Colorful aka Current Channel AKA Default
                new Theme(4280558628, 4294638330, 4279652778, true, 4280558628, 4294967295, 4287927444)
            },
            {
                3, 
                // White Theme
                new Theme(4294967295, 4283585106, 4286753777, false, 4280558628, 4290624957, 4287006342)
            },
            {
                4, 
                // Black Theme
                new Theme(4294967295, 4280229663, 4284059628, false, 4294967295, 4280887593, 4285822068)
            },
            {
                5, 
                // Dark Gray Theme
                new Theme(4280558628, 4294638330, 4279652778, false, 4280558628, 4294967295, 4287927444)
            },
        };
        /// <summary>
        /// Used for the same prefix when IsO365 is false; only three colours are given, so the
        /// button colours take the defaults in Theme.
        /// </summary>
        static Dictionary<int, Theme> Themes16 = new Dictionary<int, Theme>
        {
            {
                0,
                // Colorful aka Current Channel AKA Default
                new Theme(4282926660, 4293322470, 4279386232, true)
            },
            {
                3,
                // White Theme
                new Theme(4294967295, 4284900966, 4291160574)
            },
            {
                4,
                // Black Theme
                new Theme(4294967295, 4280690214, 4280526568)
            },
            {
                5,
                // Dark Gray Theme
                new Theme(4282926660, 4294967295, 4281030554)
            },
        };
        /// <summary>
        /// Used for the older version prefix. Its keys are 0 to 2, unlike the 0, 3, 4 and 5 of the
        /// other tables.
        /// </summary>
        static Dictionary<int, Theme> Themes15 = new Dictionary<int, Theme>
        {
            {
                0,
                // Colorful aka Current Channel AKA Default
                new Theme(4282664004, 4294901502, 4278216576, true)
            },
            {
                1,
                // White Theme
                new Theme(4282664004, 4293848814, 4278216576)
            },
            {
                2,
                // Black Theme
                new Theme(4282664004, 4292796126, 4278216576)
            },
        };

        /// <summary>
        /// Static fields are initialised in textual order, so Themes16 must stay declared above
        /// this line or this lookup would run against a null dictionary.
        /// </summary>
        static Theme Standard = Themes16[0];

        /// <summary>
        /// Colours for one Office theme, in the form of ARGB uint values, plus Drawing colours and
        /// WPF brushes built from them. The brushes are built when read, so that the theme tables
        /// (and the watchers beside them) load where WPF is absent (Mono).
        /// </summary>
        public class Theme
        {
            private const uint DefaultButtonForegroundRGB = 0xFF242424;
            private const uint DefaultButtonBackgroundRGB = 0xFFDDDDDD;
            private const uint DefaultButtonBorderRGB = 0xFFC4C4C4;

            /// <summary>
            /// An argument of 0 selects the default, so a button colour of exactly 0 cannot be
            /// requested. Each uint is reinterpreted bit for bit as an int, which makes values with
            /// the top bit set negative, and Color.FromArgb(int) reads that int back as the same
            /// alpha, red, green and blue.
            /// </summary>
            public Theme(uint ForegroundRGB, uint BackgroundRGB, uint LinkRGB, bool Base = false, 
                uint ButtonForegroundRGB = 0x0, uint ButtonBackgroundRGB = 0x0, uint ButtonBorderRGB = 0x0)
            {
                this.ForegroundRGB      = (int)ForegroundRGB;
                this.BackgroundRGB      = (int)BackgroundRGB;
                this.LinkRGB            = (int)LinkRGB;
                this.Base               = Base;
                this.ButtonForegroundRGB        = (int)(ButtonForegroundRGB == 0x0 ? DefaultButtonForegroundRGB : ButtonForegroundRGB);
                this.ButtonBackgroundRGB        = (int)(ButtonBackgroundRGB == 0x0 ? DefaultButtonBackgroundRGB : ButtonBackgroundRGB);
                this.ButtonBorderRGB            = (int)(ButtonBorderRGB == 0x0 ? DefaultButtonBorderRGB : ButtonBorderRGB);
                this.Foreground         = System.Drawing.Color.FromArgb(this.ForegroundRGB);
                this.Background         = System.Drawing.Color.FromArgb(this.BackgroundRGB);
                this.Link               = System.Drawing.Color.FromArgb(this.LinkRGB);
                this.ButtonForeground   = System.Drawing.Color.FromArgb(this.ButtonForegroundRGB);
                this.ButtonBackground   = System.Drawing.Color.FromArgb(this.ButtonBackgroundRGB);
                this.ButtonBorder       = System.Drawing.Color.FromArgb(this.ButtonBorderRGB);
            }

            /// <summary>
            /// Excel gets the link colour turned -76 degrees around the hue circle; Word and
            /// PowerPoint get LinkRGB unchanged.
            /// </summary>
            public int ThemedLinkRGB(OfficeApplication App)
            {
                switch(App)
                {
                    case OfficeApplication.Excel:
                        return this.RotateHUE(this.LinkRGB, -76);
                    default:
                        return this.LinkRGB;
                }
            }

            public int ForegroundRGB { get; }
            public int BackgroundRGB { get; }
            public int LinkRGB { get; }
            public int ButtonForegroundRGB { get; }
            public int ButtonBackgroundRGB { get; }
            public int ButtonBorderRGB { get; }

            public bool Base { get; }

            public System.Drawing.Color Foreground { get; }
            public System.Drawing.Color Background { get; }
            public System.Drawing.Color Link { get; }
            public System.Drawing.Color ButtonForeground { get; }
            public System.Drawing.Color ButtonBackground { get; }
            public System.Drawing.Color ButtonBorder { get; }

            /// <summary>
            /// Each read builds a new brush from the stored Drawing colour, so two reads never
            /// return the same object.
            /// </summary>
            public System.Windows.Media.SolidColorBrush ForegroundColorBrush => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Foreground.A, Foreground.R, Foreground.G, Foreground.B));
            public System.Windows.Media.SolidColorBrush BackgroundColorBrush => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Background.A, Background.R, Background.G, Background.B));
            public System.Windows.Media.SolidColorBrush LinkColorBrush => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Link.A, Link.R, Link.G, Link.B));
            public System.Windows.Media.SolidColorBrush ButtonForegroundColorBrush => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ButtonForeground.A, ButtonForeground.R, ButtonForeground.G, ButtonForeground.B));
            public System.Windows.Media.SolidColorBrush ButtonBackgroundColorBrush => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ButtonBackground.A, ButtonBackground.R, ButtonBackground.G, ButtonBackground.B));
            public System.Windows.Media.SolidColorBrush ButtonBorderColorBrush => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ButtonBorder.A, ButtonBorder.R, ButtonBorder.G, ButtonBorder.B));

            /// <summary>
            /// Rotate Color HUE by a number of degrees
            /// </summary>
            private int RotateHUE(int RGB, double Hue)
            {
                var cosA = Math.Cos(Hue * Math.PI / 180);
                var sinA = Math.Sin(Hue * Math.PI / 180);

                var oneThird = 1 / 3d;
                // Square root of one third, the weight of the sin parts.
                var sqrt_of_third = Math.Sqrt(1 / 3d);

                // These weights rotate a colour about the grey axis, where red, green and blue are
                // equal. At 0 degrees they are 1, 0 and 0, which returns the input unchanged. They
                // always sum to 1, so any grey keeps its value.
                double sameChannelWeight = cosA + (1 - cosA) * oneThird;
                double nextChannelWeight = (oneThird) * (1 - cosA) - sqrt_of_third * sinA;
                double previousChannelWeight = (oneThird) * (1 - cosA) + sqrt_of_third * sinA;

                // Alpha in the input is ignored; the result is always fully opaque.
                int r = (RGB>>16) & 0xFF;
                int g = (RGB>>8) & 0xFF;
                int b = (RGB) & 0xFF;

                // For -76 degrees the weights are about 0.495, 0.813 and -0.307, so each output
                // channel takes most of its value from the next channel; the mask keeps only the
                // low eight bits of each rounded value.
                int outR = (int)Math.Round(r * sameChannelWeight + g * nextChannelWeight + b * previousChannelWeight) & 0xFF;
                int outG = (int)Math.Round(r * previousChannelWeight + g * sameChannelWeight + b * nextChannelWeight) & 0xFF;
                int outB = (int)Math.Round(r * nextChannelWeight + g * previousChannelWeight + b * sameChannelWeight) & 0xFF;

                // The result is packed as red, green, blue, the same order the input is read in.
                return (int)(0xFF000000 | (outR << 16) | (outG << 8) | (outB));
            }

        }

        /// <summary>
        /// For the prefix from qq.DM() the stored number must be 4, and for the prefix from qq.Dn()
        /// it must be 2, the keys the tables label Black. Any other number, a missing key, an
        /// unmatched prefix or any exception, including a null Version, gives false.
        /// </summary>
        public static bool IsDarkThemeActive(string Version)
        {
            try
            {
                if(Version.StartsWith(qq.DM()))
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(qq.Dm()))
                    {
                        if (key != null)
                        {
                            // GetValue with default 0 makes a missing value read as theme 0; the
                            // int cast throws for a value that is not a DWORD, and the catch turns
                            // that into false.
                            return (int)key.GetValue(qq.DN(), 0) == 4;
                        }
                    }
                }
                if(Version.StartsWith(qq.Dn()))
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(qq.DO()))
                    {
                        if (key != null)
                        {
                            return (int)key.GetValue(qq.DN(), 0) == 2;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// True when any value name under the key from qq.Do(), lowered, contains the text from
        /// qq.ds(); the values themselves are not read. A missing key or any error gives false, and
        /// the registry is read again on every call.
        /// </summary>
        public static bool IsO365()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(qq.Do()))
                {
                    if (key != null)
                    {
                        return key.GetValueNames().Any(K => K.ToLower().Contains(qq.ds()));
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Every failure path ends at Standard, so the result is never null. If the first prefix
        /// matches but its key is absent, the second prefix is still checked.
        /// </summary>
        public static Theme GetActiveTheme(string Version)
        {
            try
            {
                if(Version.StartsWith(qq.DM()))
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(qq.Dm()))
                    {
                        if (key != null)
                        {
                            var ThemeNumber = (int)key.GetValue(qq.DN(), 0);
                            // Number 6 skips the table lookup and follows the Windows app mode:
                            // the key 0 entry for light apps and the key 4 entry otherwise.
                            if(ThemeNumber == 6)
                            {
                                if(ThemeUtils.AppsUseLightTheme())
                                {
                                    return ThemeUtils.IsO365() ? Themes16_O365[0] : Themes16[0]; //Colorful
                                }
                                else
                                {
                                    return ThemeUtils.IsO365() ? Themes16_O365[4] : Themes16[4]; //Black Theme.
                                }
                            }
                            else
                            {
                                if(ThemeUtils.IsO365())
                                {
                                    // A number with no entry, for example 1 or 2 in these tables,
                                    // falls back to key 0 of the same table.
                                    return Themes16_O365.ContainsKey(ThemeNumber) ? Themes16_O365[ThemeNumber] : Themes16_O365[0];
                                }
                                else
                                {
                                    return Themes16.ContainsKey(ThemeNumber) ? Themes16[ThemeNumber] : Themes16[0];
                                }
                            }
                        }
                    }
                }
                if(Version.StartsWith(qq.Dn()))
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(qq.DO()))
                    {
                        if (key != null)
                        {
                            var ThemeNumber = (int)key.GetValue(qq.DN(), 0);
                            return Themes15.ContainsKey(ThemeNumber) ? Themes15[ThemeNumber] : Themes15[0];
                        }
                    }
                }
            }
            catch { }
           
            return ThemeUtils.Standard;
        }

        /// <summary>
        /// Reads the value named by qq.Dp() under qq.DP(), opened read-only. Only 1 means light and
        /// any other int means dark. A missing key, a missing or non-int value, or an exception
        /// gives light.
        /// </summary>
        public static bool AppsUseLightTheme()
        {
            try
            {
                using (var Key = Registry.CurrentUser
                    .OpenSubKey(qq.DP(), false))
                {
                    var Value = Key?.GetValue(qq.Dp());

                    if (Value != null && Value is int)
                    {
                        return (int)Value == 1;
                    }
                }
            }
            catch { }
            return true;
        }

        /// <summary>
        /// One watcher per query, shared by the whole process and created by WatchThemeChanges on
        /// first use. A field stays null when creation failed, so the next call tries again.
        /// </summary>
        private static ManagementEventWatcher WatcherO15 = null;
        private static ManagementEventWatcher WatcherO16 = null;
        private static ManagementEventWatcher WatcherWT = null;

        /// <summary>
        /// Security identifier of the current Windows user, read once and placed in each theme
        /// watcher query.
        /// </summary>
        private static string SID = null;

        /// <summary>
        /// Detaches the handler from each theme watcher that exists. The watchers keep running, and
        /// the scale-factor watcher is left as it is. A null handler is ignored.
        /// </summary>
        public static void UnwatchThemeChanges(EventArrivedEventHandler Handler)
        {
            if(WatcherO15 != null && Handler != null)
            {
                WatcherO15.EventArrived -= Handler;
            }
            if (WatcherO16 != null && Handler != null)
            {
                WatcherO16.EventArrived -= Handler;
            }
            if (WatcherWT != null && Handler != null)
            {
                WatcherWT.EventArrived -= Handler;
            }
        }

        /// <summary>
        /// Returns a started WMI event watcher for the WQL query, or logs the error message and
        /// returns null when building or starting it fails.
        /// </summary>
        static ManagementEventWatcher CreateWatcher(string SID, string Query)
        {
            try
            {
                ManagementEventWatcher Watcher = new ManagementEventWatcher(
                    new WqlEventQuery(Query)
                );
                Watcher.Start();
                return Watcher;
            }
            catch(Exception WatchEx)
            {
                QuickLogger.LogWarning(qq.DQ() + WatchEx.Message);
            }
            
            return null;
        }

        private static ManagementEventWatcher Watcher = null;

        /// <summary>
        /// Creates the watcher once for the current user's WindowMetrics key, then attaches the
        /// handler on every call, so passing the same handler twice subscribes it twice. If
        /// creation fails, each later call tries again and returns without attaching.
        /// </summary>
        public static void WatchScaleFactor(EventArrivedEventHandler Handler)
        {
            //Start Watcher
            if (Watcher == null)
                try
                {
                    var CurrentUser = WindowsIdentity.GetCurrent().User.Value;
                    // WMI registry events address user keys under HKEY_USERS by SID, so the
                    // current user's SID leads the root path; the doubled backslashes are the
                    // escaping WQL needs inside the string.
                    Watcher = new ManagementEventWatcher(new WqlEventQuery(
                        @"SELECT * FROM RegistryTreeChangeEvent WHERE Hive='HKEY_USERS' AND RootPath='" + CurrentUser + @"\\Control Panel\\Desktop\\WindowMetrics'"));
                    Watcher.Start();
                    QuickLogger.LogInfo("[WatchScaleFactor()] Management Event Watcher created.");
                }
                catch (Exception Exception)
                {
                    QuickLogger.LogWarning("[WatchScaleFactor()] ManagementEventWatcher not created! -- " + Exception.Message);
                }

            if (Watcher == null)
            {
                QuickLogger.LogInfo("[WatchScaleFactor()] Cannot track the win dpi changes");
                return;
            }

            Watcher.EventArrived += Handler;
        }

        /// <summary>
        /// Each watcher is created only while its field is null, and the handler is then added to
        /// every watcher that exists, once per call. Repeated calls with the same handler therefore
        /// deliver each event to it more than once. An exception is logged and ends the call,
        /// possibly after only some watchers got the handler.
        /// </summary>
        public static void WatchThemeChanges(EventArrivedEventHandler Handler)
        {
            try
            {
                if (SID == null)
                {
                    SID = WindowsIdentity.GetCurrent().User.Value;
                }

                if (WatcherO15 == null)
                {
                    QuickLogger.LogInfo(qq.Dq());
                    // All three queries start with the text from qq.DR() followed by the SID, and
                    // differ only in their suffix.
                    WatcherO15 = CreateWatcher(SID,qq.DR() + SID + qq.Dr());
                }

                if (WatcherO16 == null)
                {
                    QuickLogger.LogInfo(qq.DS());
                    WatcherO16 = CreateWatcher(SID,qq.DR() + SID + qq.Ds());
                }

                if (WatcherWT == null)
                {
                    QuickLogger.LogInfo(qq.DT());
                    WatcherWT = CreateWatcher(SID,qq.DR() + SID + qq.Dt());
                }

                if (WatcherO15 != null)
                {
                    WatcherO15.EventArrived += Handler;
                }
                if (WatcherO16 != null)
                {
                    WatcherO16.EventArrived += Handler;
                }
                if (WatcherWT != null)
                {
                    WatcherWT.EventArrived += Handler;
                }
            }
            catch (Exception WatchEx)
            {
                QuickLogger.LogWarning($"Couldn't watch events for color theme changes: {WatchEx}");
            }
        }
    }
}
