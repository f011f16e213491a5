/*
 * Applies ship settings to a whole batch of jobs at once. Each property setter stores a local copy
 * and then pushes the value into every JobData in Jobs through ExecuteChange. Certified drives the
 * others: it resets delivery attempts, receipt notification and priority to combinations that fit
 * the chosen type before the jobs receive the new Certified value. Initial values are read from
 * the saved settings when the control is built, but they do not pass through the setters, so no
 * rule is applied and no job is touched until a property is set.
 */
using Alvavex.Wrappers;
using FensaTo.Utils;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static Alvavex.Wrappers.VellatixPrinterSettings;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Interaction logic for ShipSettingsHeader.xaml
    /// </summary>
    public partial class ShipSettingsHeader : UserControl, INotifyPropertyChanged
    {
        public ShipSettingsHeader()
        {
            InitializeComponent();
        }
        [System.ComponentModel.Bindable(true)]
        public static readonly DependencyProperty JobsProperty = DependencyProperty.Register("Jobs", typeof(ObservableCollection<JobData>), typeof(ShipSettingsHeader));
        public ObservableCollection<JobData> Jobs
        {
            get => (ObservableCollection<JobData>)GetValue(JobsProperty);
            set
            {
                SetValue(JobsProperty, value);
            }
        }

        /// <summary>
        /// Runs the action on the jobs in parallel, so ChangeFunc must tolerate concurrent calls on
        /// different jobs and must not depend on list order. Jobs has to be set before any setter
        /// runs, since Parallel.ForEach rejects a null source.
        /// </summary>
        public void ExecuteChange(Action<JobData> ChangeFunc)
        {
            Parallel.ForEach(Jobs, (J) =>
            {
                ChangeFunc(J);
            });
        }
        DateTime InternalDate = DateTime.Now;
        public DateTime Date
        {
            get
            {
                return InternalDate;
            }
            set
            {
                // Every job receives the same DateTime as PrintDate. This setter raises no
                // PropertyChanged, so bindings to Date are not refreshed by it.
                InternalDate = value;
                ExecuteChange(Job =>
                {
                    Job.PrintDate = value;
                });
            }
        }

        /// <summary>
        /// The enum value is copied from the saved settings at construction, so later changes to
        /// the saved settings do not alter it.
        /// </summary>
        Certified InternalCertified = SettingsManager.Instance.Settings.Certified;
        public Certified Certified
        {
            get
            {
                return InternalCertified;
            }
            set
            {
                // Certified is stored first because the nested setters below consult it. Trace for
                // STANDARD: Priority becomes STANDARD. ReceiptNotification is forced to PAPER,
                // whose rule asks for one attempt, but the DeliveryAttempts setter keeps 2, and
                // the final assignment of 2 confirms it. NONE clears attempts and notification and
                // resets priority. THROW_IN clears only the attempts and keeps the current
                // priority and notification.
                InternalCertified = value;
                switch (InternalCertified)
                {
                    case Certified.NONE:
                        DeliveryAttempts = 0;
                        ReceiptNotification = ReceiptNotification.NONE;
                        Priority = Priority.STANDARD;
                        break;
                    case Certified.THROW_IN:
                        DeliveryAttempts = 0;
                        break;
                    case Certified.STANDARD:
                        Priority = Priority.STANDARD;
                        ReceiptNotification = ReceiptNotification.PAPER;
                        DeliveryAttempts = 2;
                        break;
                }
                // A null property name tells listeners that every property changed. This is needed
                // because the Priority and DeliveryAttempts setters raise no notifications of
                // their own.
                NotifyAllPropertiesHaveChanged();
                ExecuteChange(Job =>
                {
                    Job.Certified = value;
                });
            }
        }
        VellatixPrinterSettings.Priority InternalPriority = SettingsManager.Instance.Settings.Priority;
        public VellatixPrinterSettings.Priority Priority
        {
            get
            {
                return InternalPriority;
            }
            set
            {
                InternalPriority = value;
                ExecuteChange(Job =>
                {
                    Job.Priority = value;
                });
            }
        }

        VellatixPrinterSettings.ReceiptNotification InternalReceiptNotification = SettingsManager.Instance.Settings.ReceiptNotification;
        public VellatixPrinterSettings.ReceiptNotification ReceiptNotification
        {
            get
            {
                return InternalReceiptNotification;
            }
            set
            {
                // Under STANDARD the incoming value is ignored and PAPER is kept, matching the
                // reset in the Certified setter.
                if (Certified == Certified.STANDARD)
                {
                    InternalReceiptNotification = ReceiptNotification.PAPER;
                }
                else
                {
                    InternalReceiptNotification = value;
                }
                // Choosing PAPER asks for one attempt, which the DeliveryAttempts setter turns
                // into 2 under STANDARD. The explicit notification follows because that setter
                // raises none.
                if (InternalReceiptNotification == ReceiptNotification.PAPER)
                {
                    DeliveryAttempts = 1;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DeliveryAttempts)));
                }
                ExecuteChange(Job =>
                {
                    // The jobs receive the same value that is kept locally.
                    Job.ReceiptNotification = InternalReceiptNotification;
                });
            }
        }

        int InternalDeliveryAttempts;
        public int DeliveryAttempts
        {
            get
            {
                return InternalDeliveryAttempts;
            }
            set
            {
                // STANDARD always keeps 2 attempts, locally and in the jobs.
                if (Certified == Certified.STANDARD)
                {
                    InternalDeliveryAttempts = 2;
                }
                else
                {
                    InternalDeliveryAttempts = value;
                }
                ExecuteChange(Job =>
                {
                    Job.DeliveryAttempts = InternalDeliveryAttempts;
                });
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyAllPropertiesHaveChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        private void Popup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the mouse-down as handled for any sender that is not a CheckBox, so it stops
            // routing further; a CheckBox sender is left alone.
            if (!(sender is CheckBox))
            {
                e.Handled = true;
            }
        }
    }

    public class AdditionalServicesConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            // Any value that is not an IFeatures, including null, is treated as hiding additional
            // settings.
            var features = value as IFeatures;
            return features != null && features.ShowAdditionalSettings ? Visibility.Visible : Visibility.Collapsed ;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class AdditionalServicesSizeGroupConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType = null, object Param = null, System.Globalization.CultureInfo culture = null)
        {
            var features = value as IFeatures;
            // Picks between two fixed size-group names. The first is used when there is no feature
            // set or additional settings are hidden, and the concatenated second is used
            // otherwise.
            return features == null || !features.ShowAdditionalSettings ? "G" : "J" + "K";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
