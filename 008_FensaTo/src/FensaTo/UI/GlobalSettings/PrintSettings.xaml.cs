/*
 * Runs the print options screen against a PrintSettingsViewModel, which it saves when the control
 * is unloaded if the model reports changes. The date combo switches between ASAP and a custom date
 * picked in an embedded DatePicker. Its handlers keep VM.DateSelection and VM.PrintDate consistent
 * and raise their change notifications by hand so bindings re-read them. The envelope and
 * certified combos are redrawn when the localization manager reports a property change.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Alvavex.Wrappers;
using FensaTo.Utils;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Returns Visible only for Dates.ASAP; any other value, including null or a non-Dates object,
    /// gives Collapsed. DatesCustomVisConverter below does the same for CUSTOM.
    /// </summary>
    public class DatesAsapVisConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            return value is PrintSettingsViewModel.Dates && (PrintSettingsViewModel.Dates)value == PrintSettingsViewModel.Dates.ASAP ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class DatesCustomVisConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            return value is PrintSettingsViewModel.Dates && (PrintSettingsViewModel.Dates)value == PrintSettingsViewModel.Dates.CUSTOM ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Interaction logic for PrintSettings.xaml
    /// </summary>
    public partial class PrintSettings : UserControl
    {
        private readonly SettingsManager Manager = SettingsManager.Instance;
        private PrintSettingsViewModel VM;

        public PrintSettings()
        {
            VM = new PrintSettingsViewModel();
            Unloaded += (a, b) => { Localization.Manager.Instance.PropertyChanged -= PrintSettingsLanguageChanged; if (VM.Changed()) VM.Save(); };
            InitializeComponent();
            DataContext = VM;
            // The Spanish services block is shown only when the features provider is Spain.
            SpanishServices.Visibility = Manager.Settings.Features.Provider == FeaturesProvider.Spain ? Visibility.Visible : Visibility.Collapsed;
            // The handler is attached while the page is shown; a language chosen meanwhile on
            // another page is applied when this one is shown again.
            Loaded += (a, b) =>
            {
                Localization.Manager.Instance.PropertyChanged -= PrintSettingsLanguageChanged;
                Localization.Manager.Instance.PropertyChanged += PrintSettingsLanguageChanged;
                PrintSettingsLanguageChanged(null, null);
            };
        }

        ~PrintSettings()
        {
            Localization.Manager.Instance.PropertyChanged -= PrintSettingsLanguageChanged;
        }

        private void PrintSettingsLanguageChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshCurrentItemInCombo(EnvelopesCombo);
            RefreshCurrentItemInCombo(CertifiedCombo);
        }

        /// <summary>
        /// Clearing the selection before refreshing and then restoring the old index makes the
        /// combo redraw its selected item in the new language. For example, index 2 becomes -1 and
        /// then 2 again.
        /// </summary>
        private void RefreshCurrentItemInCombo(ComboBox ComboBox)
        {
            var AuxIndex = ComboBox.SelectedIndex;
            ComboBox.SelectedIndex = -1;
            ComboBox.Items.Refresh();
            ComboBox.SelectedIndex = AuxIndex;
        }

        /// <summary>
        /// The order matters: a custom date that DateUtils.IsDayClose reports as close is first
        /// turned into ASAP, and the second block then resets PrintDate to the current time.
        /// </summary>
        private void DateComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (VM.DateSelection == PrintSettingsViewModel.Dates.CUSTOM && DateUtils.IsDayClose(VM.PrintDate))
            {
                VM.DateSelection = PrintSettingsViewModel.Dates.ASAP;
                VM.OnPropertyChanged("DateSelection");
            }

            if (VM.DateSelection == PrintSettingsViewModel.Dates.ASAP)
            {
                VM.PrintDate = DateTime.Now;
                VM.OnPropertyChanged("PrintDate");
            }
        }

        private void TheDatePickerSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            VM.OnPropertyChanged("PrintDate");
        }

        /// <summary>
        /// When the picker has no selected date, the previous PrintDate is kept and is still
        /// reclassified as ASAP or CUSTOM.
        /// </summary>
        private void TheDatePickerCalendarClosed(object sender, RoutedEventArgs e)
        {
            if (sender is DatePicker datePicker)
            {
                if (datePicker.SelectedDate != null)
                    VM.PrintDate = datePicker.SelectedDate.GetValueOrDefault();
            }

            VM.DateSelection = DateUtils.IsDayClose(VM.PrintDate) ? PrintSettingsViewModel.Dates.ASAP : PrintSettingsViewModel.Dates.CUSTOM;
            VM.OnPropertyChanged("DateSelection");
            VM.OnPropertyChanged("PrintDate");

            DateCombo.IsDropDownOpen = false;
        }

        private void TheDatePickerCalendarOpened(object sender, RoutedEventArgs e)
        {
            // The Count check adds the blackout range only on the first opening, so reopening does
            // not stack ranges. The range blocks every date from the day after DateTime.MinValue
            // up to today plus DateUtils.DaysMargin, and the calendar starts at the first day of
            // the current month.
            if (sender is DatePicker datePicker)
                if (datePicker.BlackoutDates.Count < 1)
                {
                    datePicker.BlackoutDates.Add(new CalendarDateRange()
                    {
                        Start = DateTime.MinValue.AddDays(1),
                        End = DateTime.Today.AddDays(DateUtils.DaysMargin)
                    });

                    datePicker.DisplayDateStart = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                }
        }
    }
}
