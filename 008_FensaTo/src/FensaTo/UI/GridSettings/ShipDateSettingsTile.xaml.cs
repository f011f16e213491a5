/*
 * Lets the user pick a ship date or choose the earliest possible one, keeping Date as a dependency
 * property and exposing DateAux as the value the picker shows. Any change to Date, from code or
 * from a binding, raises notifications for DateAux and Tip through the static property callback.
 * The picker handlers recompute IsAsap from Date and set DateTip to a localized hint when the date
 * is close, or to null otherwise.
 */
using FensaTo.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Interaction logic for ShipDateSettingsTile.xaml
    /// </summary>
    public partial class ShipDateSettingsTile : UserControl, INotifyPropertyChanged
    {
        public bool IsAsap { get; set; } = true;

        public ShipDateSettingsTile()
        {
            InitializeComponent();
            // DateTip starts with a fixed value until a date selection replaces it.
            DateTip = "G";
            // Blocks every date from just after DateTime.MinValue through today plus
            // DateUtils.DaysMargin, so the earliest selectable day is DaysMargin + 1 days ahead.
            TheDatePicker.BlackoutDates.Add(new CalendarDateRange()
            {
                Start = DateTime.MinValue.AddDays(1),
                End = DateTime.Today.AddDays(DateUtils.DaysMargin)
            });
            TheDatePicker.DisplayDateStart = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        }

        /// <summary>
        /// The default DateTime.Now is evaluated once, when the static field is initialized. Every
        /// instance that never sets Date therefore shares that one moment rather than its own
        /// creation time.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date", typeof(DateTime), typeof(ShipDateSettingsTile),
                                                                                            new PropertyMetadata(DateTime.Now, new PropertyChangedCallback(OnDateChanged)));
        public static readonly DependencyProperty DateTipProperty = DependencyProperty.Register("DateTip", typeof(string), typeof(ShipDateSettingsTile));


        private static void OnDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = d as ShipDateSettingsTile;
            if (self != null)
            {
                self.OnDateChanged();
            }
        }

        private void OnDateChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DateAux"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Tip"));
        }


        /// <summary>
        /// A close Date falls inside the blackout range, so the getter returns the first day past
        /// it. For example, with a margin of 2 it returns now plus 3 days. The setter stores
        /// DateTime.Now for any close value, so the ASAP state always maps to the current moment.
        /// </summary>
        public DateTime DateAux
        {
            get
            {
                if (DateUtils.IsDayClose(Date))
                {
                    return DateTime.Now.AddDays(DateUtils.DaysMargin + 1);
                }
                return Date;
            }
            set
            {
                if (DateUtils.IsDayClose(value))
                {
                    Date = DateTime.Now;
                }
                else
                {
                    Date = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Date"));
            }
        }

        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set
            {
                SetValue(DateProperty, value);
            }
        }

        public string DateTip
        {
            get => (string)GetValue(DateTipProperty);
            set
            {
                SetValue(DateTipProperty, value);
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        private void AsapMouseUp(object sender, MouseButtonEventArgs e)
        {
            // IsAsap raises no change notification of its own, so only the Tip notification tells
            // bindings to refresh.
            IsAsap = true;
            Date = DateTime.Now;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Tip"));
        }

        private void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads Date rather than the picker's selection, so the result depends on Date already
            // holding the new value when this handler runs.
            IsAsap = DateUtils.IsDayClose(Date);
            DateTip = IsAsap ? Localization.Manager.Instance.GetLocalizedString("TodayTip") : null;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Tip"));
        }

        private void TheDatePickerClosed(object sender, RoutedEventArgs e)
        {
            var dp = (sender as DatePicker);
            // The pattern match skips a closed picker that has no selected date, leaving Date
            // unchanged.
            if (dp != null && dp.SelectedDate is DateTime selectedDate)
            {
                Date = selectedDate;
                IsAsap = DateUtils.IsDayClose(Date);
                DateTip = IsAsap ? Localization.Manager.Instance.GetLocalizedString("TodayTip") : null;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Tip"));
            }
        }
    }

    public class IsAsapConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is bool)
            {
                var v = (bool)value;
                // True gives Bold and false gives Regular; a non-bool value also gives Regular.
                return v ? FontWeights.Bold : FontWeights.Regular;
            }
            return FontWeights.Regular;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public class IsAsapInvertedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is bool)
            {
                var v = (bool)value;
                // Reverses IsAsapConverter for true and false, but a non-bool value still gives
                // Regular rather than Bold.
                return v ? FontWeights.Regular : FontWeights.Bold;
            }
            return FontWeights.Regular;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
