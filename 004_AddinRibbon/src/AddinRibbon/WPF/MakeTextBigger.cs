/*
 * Scales numeric sizes in WPF markup by the user's display scaling. The factor is read from the
 * registry at startup and read again whenever ThemeUtils reports a change, and the change is then
 * announced through Notifier. Convert multiplies a numeric string parameter by that factor.
 */
using AddinRibbon.Utils;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Management;
using System.Security.Principal;
using System.Windows;
using System.Windows.Data;

namespace AddinRibbon.WPF
{
    public class MakeTextBigger : INotifyPropertyChanged, IValueConverter
    {
        /// <summary>
        /// Reads AppliedDPI, divides it by 100 and clamps the result to the range 1 to 2.25. For
        /// example, 120 gives 1.2, 96 gives 1 and 300 gives 2.25. A missing value returns 1. A
        /// missing key or a value that is not an int throws, which is caught and logged, and the
        /// method then returns 1.
        /// </summary>
        public double GetScaleFactor()
        {
            try
            {
                int? Response;
                using (var Key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop\WindowMetrics", false))
                    Response = (int?)Key.GetValue("AppliedDPI", null);
                if (Response is int Value)
                {
                    var Factor = ((double)Value) / 100;
                    if (Factor < 1) return 1;
                    else if (Factor > 2.25) return 2.25;
                    return Factor;
                }
            }
            catch { QuickLogger.LogInfo("[GetScaleFactor()] registry is not readable"); }
            return 1;
        }

        private double ScaleFactor = 1;

        public object Notifier { get; } = new object();

        private MakeTextBigger()
        {
            this.ScaleFactor = GetScaleFactor();
            ThemeUtils.WatchScaleFactor((a, b) => this.ScaleFactorChange());
        }

        public void ScaleFactorChange()
        {
            ScaleFactor = GetScaleFactor();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Notifier)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Parameter "12" with a factor of 1.5 returns 18. A parameter that is not a string or does
        /// not parse is returned unchanged. Parsing uses the current culture.
        /// </summary>
        public object Convert(object Value, Type TargetType, object Parameter, CultureInfo Culture)
        {
            if (Parameter is string StrValue && double.TryParse(StrValue, out double Number))
                return Number * ScaleFactor;
            else return Parameter;
        }

        public object ConvertBack(object Value, Type TargetType, object Parameter, CultureInfo Culture)
        {
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// The single shared instance. Its constructor reads the scale factor and starts watching
        /// for changes.
        /// </summary>
        public static MakeTextBigger Instance { get; } = new MakeTextBigger();
    }
}
