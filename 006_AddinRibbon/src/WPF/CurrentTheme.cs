/*
 * Exposes the active theme to WPF through one shared instance that acts as both a value converter
 * and a change notifier. The constructor loads the theme for the host application's version and
 * subscribes to theme change events. Each event reloads the theme and raises PropertyChanged, so
 * bindings that use this converter are evaluated again. Convert maps the converter parameter to
 * one of the theme's brushes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Management;
using System.Windows;
using System.Windows.Data;
using App.Strings;

namespace AddinRibbon.WPF
{
    using
        global::AddinRibbon.Utils;
    using
        global::System;
    using
        global::System.Management;
    using
        global::System.Windows.Data;
    public class CurrentTheme : INotifyPropertyChanged, IValueConverter
    {
        /// <summary>
        /// Built by the static initializer, so the theme is loaded and the change subscription is
        /// made a single time.
        /// </summary>
        private static readonly CurrentTheme instance = new CurrentTheme();
        private ThemeUtils.Theme theme;
        private readonly object syncRoot = new object();
        private PropertyChangedEventHandler propertyChanged;

        private CurrentTheme()
        {
            Theme = ThemeUtils.GetActiveTheme(AppVersion);
            ThemeUtils.WatchThemeChanges(ThemeChanged);
        }
        ThemeUtils.Theme Theme
        {
            get => theme;
            set => theme = value;
        }

        string AppVersion => ThisAddinUtils.AppVersion;
        public static CurrentTheme Instance => instance;

        /// <summary>
        /// Can also be called directly. The PropertyChanged name comes from the same string table
        /// entry that MakeTextBigger uses.
        /// </summary>
        public void CurrentThemeChange()
        {
            Theme = ThemeUtils.GetActiveTheme(AppVersion);

            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(StringTable.Text17()));
        }
        public object Notifier => syncRoot;

        /// <summary>
        /// Handlers are added and removed with a compare-and-swap loop that retries whenever
        /// another thread changed the delegate first.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = propertyChanged;
                PropertyChangedEventHandler assumed;
                do
                {
                    assumed = handler;
                    PropertyChangedEventHandler desired = (PropertyChangedEventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, desired, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                PropertyChangedEventHandler handler = propertyChanged;
                PropertyChangedEventHandler assumed;
                do
                {
                    assumed = handler;
                    PropertyChangedEventHandler desired = (PropertyChangedEventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, desired, assumed);
                }
                while (handler != assumed);
            }
        }

        /// <summary>
        /// The bound value is ignored and only the parameter picks the brush. A missing, non-string
        /// or unrecognised parameter yields null. Each brush is read from Theme at call time, so
        /// evaluating again after a theme change returns the new brush.
        /// </summary>
        public object Convert(object Value, Type TargetType, object Parameter, CultureInfo Culture)
        {
            string key = Parameter as string;
            if (key == null)
            {
                return null;
            }
            if (key == StringTable.Text18())
            {
                return Theme.ForegroundColorBrush;
            }
            if (key == StringTable.Text19())
            {
                return Theme.BackgroundColorBrush;
            }
            if (key == StringTable.Text20())
            {
                return Theme.LinkColorBrush;
            }
            if (key == StringTable.Text21())
            {
                return Theme.ButtonForegroundColorBrush;
            }
            if (key == StringTable.Text22())
            {
                return Theme.ButtonBackgroundColorBrush;
            }
            if (key == StringTable.Text23())
            {
                return Theme.ButtonBorderColorBrush;
            }
            return null;
        }

        /// <summary>
        /// Bindings are one-way: returning UnsetValue means nothing is written back to the source.
        /// </summary>
        public object ConvertBack(object Value, Type TargetType, object Parameter, CultureInfo Culture)
        {
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Adapts the watcher's event signature to CurrentThemeChange.
        /// </summary>
        void ThemeChanged(object sender, EventArrivedEventArgs e)
        {
            CurrentThemeChange();
        }
    }
}
