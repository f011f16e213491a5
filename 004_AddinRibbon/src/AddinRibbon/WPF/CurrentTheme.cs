/*
 * Supplies WPF bindings with brushes for the active theme through one shared instance. The
 * constructor reads the theme and subscribes to theme changes. On each change it reloads the theme
 * and raises PropertyChanged for Notifier, and Convert maps a string parameter to the matching
 * brush of the current theme.
 */
using AddinRibbon.Utils;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace AddinRibbon.WPF
{
    public class CurrentTheme : INotifyPropertyChanged, IValueConverter
    {
        private ThemeUtils.Theme Theme { get; set; }

        private string AppVersion { get { return ThisAddinUtils.AppVersion; } }

        public object Notifier { get; } = new object();

        private CurrentTheme()
        {
            // Subscribes for the lifetime of the process. The private constructor is reached only
            // through Instance.
            Theme = ThemeUtils.GetActiveTheme(AppVersion);
            ThemeUtils.WatchThemeChanges((a, b) => this.CurrentThemeChange());
        }

        public void CurrentThemeChange()
        {
            Theme = ThemeUtils.GetActiveTheme(AppVersion);
            // The property name is Notifier, so bindings that also bind
            // to Notifier re-run Convert when the theme changes.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Notifier)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The bound Value is ignored, and the Parameter string alone picks the brush. An unknown
        /// or non-string parameter returns null.
        /// </summary>
        public object Convert(object Value, Type TargetType, object Parameter, CultureInfo Culture)
        {
            switch (Parameter as string)
            {
                case "Foreground": return Theme.ForegroundColorBrush;
                case "Background": return Theme.BackgroundColorBrush;
                case "Link": return Theme.LinkColorBrush;
                case "ButtonForeground": return Theme.ButtonForegroundColorBrush;
                case "ButtonBackground": return Theme.ButtonBackgroundColorBrush;
                case "ButtonBorder": return Theme.ButtonBorderColorBrush;
            }
            return null;
        }

        /// <summary>
        /// One-way only: returning UnsetValue tells WPF not to write anything back.
        /// </summary>
        public object ConvertBack(object Value, Type TargetType, object Parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Created once at type initialisation, so the theme is read when the class is first used.
        /// </summary>
        public static CurrentTheme Instance { get; } = new CurrentTheme();
    }
}
