/*
 * Supplies WPF bindings with a text scale factor read from a per-user registry value, through one
 * shared converter and change notifier. The factor is read when the instance is created and again
 * on each change event from a WMI watcher built around the current user's security identifier.
 * Each reread raises PropertyChanged so bindings run Convert again. Convert multiplies a numeric
 * converter parameter by the factor.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Management;
using System.Security.Principal;
using System.Windows;
using System.Windows.Data;
using Microsoft.Win32;
using AddinRibbon.Utils;
using App.Strings;

namespace AddinRibbon.WPF
{
    using
        global::AddinRibbon.Utils;
    using
        global::Microsoft.Win32;
    using
        global::System;
    using
        global::System.ComponentModel;
    using
        global::System.Globalization;
    using
        global::System.Management;
    using
        global::System.Security.Principal;
    using
        global::System.Windows.Data;

    public class MakeTextBigger : INotifyPropertyChanged, IValueConverter
    {
        private static readonly MakeTextBigger instance = new MakeTextBigger();
        /// <summary>
        /// Static and created once. The first successful call to WatchScaleFactor creates and
        /// starts it, and later calls only attach more handlers.
        /// </summary>
        private static ManagementEventWatcher scaleFactorWatcher = null;
        /// <summary>
        /// Held between 1.0 and 2.25 by GetScaleFactor.
        /// </summary>
        private double ScaleFactor = 1.0;
        private readonly object syncRoot = new object();
        private PropertyChangedEventHandler propertyChanged;

        private MakeTextBigger()
        {
            ScaleFactor = GetScaleFactor();
            WatchScaleFactor(ScaleFactorChanged);
        }
        public static MakeTextBigger Instance => instance;

        /// <summary>
        /// Handlers are added and removed with a compare-and-swap loop that retries whenever
        /// another thread changed the delegate first.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                var handler = propertyChanged;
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
                var handler = propertyChanged;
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
        /// The stored value is a percentage: 125 becomes 1.25, 90 is raised to 1, and 300 is capped
        /// at 2.25. If the value is missing, 1 is returned without logging. If the key is missing
        /// or the value is not an integer, an exception is thrown inside the try, logged, and 1 is
        /// returned.
        /// </summary>
        public double GetScaleFactor()
        {
            try
            {
                int? scaleFactor;
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(StringTable.Text24(), false))
                {
                    scaleFactor = (int?)regKey.GetValue(StringTable.Text25(), null);
                }
                if (scaleFactor.HasValue)
                {
                    double ret = scaleFactor.Value / 100.0;
                    if (ret < 1)
                    {
                        return 1;
                    }
                    if (ret > 2.25)
                    {
                        return 2.25;
                    }
                    return ret;
                }
            }
            catch
            {
                QuickLogger.LogInfo(StringTable.Text26());
            }
            return 1;
        }

        /// <summary>
        /// When building the watcher throws before it is assigned, scaleFactorWatcher stays null.
        /// The handler is then not attached, and a later call tries again.
        /// </summary>
        public static void WatchScaleFactor(EventArrivedEventHandler Handler)
        {
            if (scaleFactorWatcher == null)
            {
                try
                {
                    string user = WindowsIdentity.GetCurrent().User.Value;
                    // The current user's security identifier is placed between two query fragments
                    // from the string table.
                    scaleFactorWatcher = new ManagementEventWatcher(new WqlEventQuery(StringTable.Text27() + user + StringTable.Text28()));
                    scaleFactorWatcher.Start();
                    QuickLogger.LogInfo(StringTable.Text29());
                }
                catch (Exception StartException)
                {
                    QuickLogger.LogWarning(StringTable.Text30() + StartException.Message);
                }
            }

            if (scaleFactorWatcher == null)
            {
                QuickLogger.LogInfo(StringTable.Text31());
                return;
            }

            scaleFactorWatcher.EventArrived += Handler;
        }

        /// <summary>
        /// Rereads the factor and raises PropertyChanged so bindings that use this converter call
        /// Convert again with the new factor.
        /// </summary>
        public void ScaleFactorChange()
        {
            ScaleFactor = GetScaleFactor();

            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(StringTable.Text17()));
        }

        public object Notifier => syncRoot;

        /// <summary>
        /// The bound value is ignored and the size comes from the parameter. With parameter "12"
        /// and factor 1.25 the result is the double 15.0. A parameter that is not a string, or does
        /// not parse, is returned unchanged.
        /// </summary>
        public object Convert(object Value, Type TargetType, object Parameter, CultureInfo Culture)
        {
            // Parsing uses the invariant culture, so a decimal separator in the parameter is always
            // a dot, whatever the user's locale.
            if (Parameter is string P && double.TryParse(P, NumberStyles.Float, CultureInfo.InvariantCulture, out double val))
            {
                return val * ScaleFactor;
            }
            return Parameter;
        }

        /// <summary>
        /// Bindings are one-way: returning UnsetValue means nothing is written back to the source.
        /// </summary>
        public object ConvertBack(object Value, Type TargetType, object Parameter, CultureInfo Culture)
        {
            return DependencyProperty.UnsetValue;
        }

        void ScaleFactorChanged(object sender, EventArrivedEventArgs e)
        {
            ScaleFactorChange();
        }
    }
}
