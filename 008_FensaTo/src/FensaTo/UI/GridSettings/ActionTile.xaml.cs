/*
 * Code-behind for a tile that edits a group of print jobs, plus one-way value converters that map
 * printer-setting values to font weights, visibility and enabled flags for XAML bindings. The tile
 * holds a bound Jobs collection. Setting Description copies the text onto every job, and the trash
 * handler clears the collection only after a modal dialog confirms it. CloseAction first closes
 * the tile's popup and then invokes any CloseParent callback bound by the container. The
 * converters compare the bound value either with the binding's ConverterParameter or with fixed
 * Certified values, and every ConvertBack throws.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Interaction logic for ActionTile.xaml
    /// </summary>
    public partial class ActionTile : UserControl
    {
        /// <summary>
        /// The field initializer runs at construction, so the starting description is read from the
        /// shared settings once; later changes to those settings do not reach this tile.
        /// </summary>
        private string InternalDescription = SettingsManager.Instance.Settings.Description;

        public ActionTile()
        {
            InitializeComponent();

            // CloseAction is a multicast delegate that runs in the order added: popup first, then
            // parent. CloseParent is read when the action runs, not when it is built, so a
            // callback bound after construction is still used and a null one is skipped.
            CloseAction = () =>
            {
                Popup.IsOpen = false;
            };

            CloseAction += () =>
            {
                CloseParent?.Invoke();
            };
        }

        /// <summary>
        /// Registered without metadata, so Jobs stays null until it is bound or set.
        /// </summary>
        [Bindable(true)]
        public static readonly DependencyProperty JobsProperty =
    DependencyProperty.Register("Jobs", typeof(ObservableCollection<JobData>), typeof(ActionTile));

        public ObservableCollection<JobData> Jobs
        {
            get => (ObservableCollection<JobData>)GetValue(JobsProperty);
            set => SetValue(JobsProperty, value);
        }

        /// <summary>
        /// Callback supplied by the containing view; it runs as the second step of CloseAction.
        /// </summary>
        [Bindable(true)]
        public static readonly DependencyProperty CloseParentProperty =
    DependencyProperty.Register("CloseParent", typeof(Action), typeof(ActionTile));

        public Action CloseParent
        {
            get => (Action)GetValue(CloseParentProperty);
            set => SetValue(CloseParentProperty, value);
        }

        /// <summary>
        /// Plain CLR property, not a dependency property, so setting it raises no change
        /// notification for bindings. The setter stores the value and then writes it to each job.
        /// Jobs must be non-null by then, because Parallel.ForEach throws ArgumentNullException on
        /// a null source; an empty collection only stores the value.
        /// </summary>
        public string Description
        {
            get
            {
                return InternalDescription;
            }
            set
            {
                InternalDescription = value;

                // Parallel.ForEach returns only after every iteration has finished, so all jobs
                // hold the new description when the setter returns, although the assignments
                // themselves run on worker threads.
                Parallel.ForEach(Jobs, J =>
                {
                    J.Description = value;
                });
            }
        }

        public Action CloseAction { get; }

        void DescriptionClick(object sender, MouseButtonEventArgs e)
        {
            // Only opens the popup; closing goes through CloseAction.
            Popup.IsOpen = true;
        }

        void TrashClick(object sender, MouseButtonEventArgs e)
        {
            // The dialog is told whether the tile holds more than one job.
            RemoveDialog Dialog = new RemoveDialog(Jobs.Count > 1);
            // Setting Owner keeps the modal dialog over the main window; ShowDialog blocks until
            // the dialog closes.
            Dialog.Owner = Application.Current.MainWindow;
            Dialog.ShowDialog();

            // If the dialog does not report RemoveSelected, the jobs are left untouched. Clear
            // raises a single Reset notification on the ObservableCollection for bound views.
            if (Dialog.RemoveSelected)
            {
                QuickLogger.LogInfo(new string[] { "User deleted actions" });
                Jobs.Clear();

                // Fix delete print Jobs 
                GC.Collect();
            }
        }

    }

    /// <summary>
    /// Returns Bold when the bound Priority equals the ConverterParameter, for example WITHIN_24H
    /// against WITHIN_24H; otherwise it returns Regular. A parameter that is not a Priority, such
    /// as a plain XAML string, also yields Regular.
    /// </summary>
    public class PriorityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = default, object parameter = default, CultureInfo culture = default)
        {
            if (value is Alvavex.Wrappers.VellatixPrinterSettings.Priority && (parameter is Alvavex.Wrappers.VellatixPrinterSettings.Priority))
            {
                Alvavex.Wrappers.VellatixPrinterSettings.Priority Input = (Alvavex.Wrappers.VellatixPrinterSettings.Priority)value;
                Alvavex.Wrappers.VellatixPrinterSettings.Priority Expected = (Alvavex.Wrappers.VellatixPrinterSettings.Priority)parameter;

                return Input == Expected ? FontWeights.Bold : FontWeights.Regular;
            }

            return FontWeights.Regular;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way; a two-way binding that writes back would throw here.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Returns Visible when the value equals the parameter or is BOTH. For example, BOTH shows both
    /// the PAPER and the DIGITAL indicator, while NONE shows only an indicator whose parameter is
    /// NONE.
    /// </summary>
    public class ReceiptNotificationVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = default, object parameter = default, CultureInfo culture = default)
        {
            if (value is Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification && (parameter is Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification))
            {
                Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification Input = (Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification)value;
                Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification Expected = (Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification)parameter;

                if (Input == Expected || Input == Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification.BOTH)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Uses the same match rule as the visibility converter above, including BOTH counting as a
    /// match for either parameter, but returns a font weight.
    /// </summary>
    public class ReceiptNotificationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object parameter = null, CultureInfo culture = null)
        {
            if (value is Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification && (parameter is Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification))
            {
                Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification Input = (Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification)value;
                Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification Expected = (Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification)parameter;

                return Input == Expected || Input == Alvavex.Wrappers.VellatixPrinterSettings.ReceiptNotification.BOTH ? FontWeights.Bold : FontWeights.Regular;
            }

            return FontWeights.Regular;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Visible only when both values are boxed ints and equal: value 2 with parameter 2 is Visible,
    /// and value 1 with parameter 2 is Collapsed. A string parameter "2" fails the int check and
    /// gives Collapsed.
    /// </summary>
    public class DeliveryAttemptTwoVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object parameter = null, CultureInfo culture = null)
        {
            if (value is int && (parameter is int))
            {
                int Input = (int)value;
                int Expected = (int)parameter;
                if (Input == Expected)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Bold when the int value equals the int parameter, with the same type requirement as the
    /// visibility variant.
    /// </summary>
    public class DeliveryAttemptConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object parameter = null, CultureInfo culture = null)
        {
            if (value is int && (parameter is int))
            {
                int Input = (int)value;
                int Expected = (int)parameter;

                return Input == Expected ? FontWeights.Bold : FontWeights.Regular;
            }

            return FontWeights.Regular;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Enabled for every Certified value except DIRECT; a value that is not a Certified, including
    /// null, gives false.
    /// </summary>
    public class ReceiptNotificationEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object parameter = null, CultureInfo culture = null)
        {
            if (value is Alvavex.Wrappers.VellatixPrinterSettings.Certified)
            {
                Alvavex.Wrappers.VellatixPrinterSettings.Certified Certified = (Alvavex.Wrappers.VellatixPrinterSettings.Certified)value;
                return Certified != Alvavex.Wrappers.VellatixPrinterSettings.Certified.DIRECT;
            }

            return false;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// True only for STANDARD and THROW_IN.
    /// </summary>
    public class DeliveryAttemptOneEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object parameter = null, CultureInfo culture = null)
        {
            if (value is Alvavex.Wrappers.VellatixPrinterSettings.Certified)
            {
                Alvavex.Wrappers.VellatixPrinterSettings.Certified Certified = (Alvavex.Wrappers.VellatixPrinterSettings.Certified)value;
                return Certified == Alvavex.Wrappers.VellatixPrinterSettings.Certified.STANDARD || Certified == Alvavex.Wrappers.VellatixPrinterSettings.Certified.THROW_IN;
            }
            return false;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// True only for STANDARD. This matches ShipServicesSettingsTile, whose delivery-attempt
    /// toggles act only when Certified is STANDARD.
    /// </summary>
    public class DeliveryAttemptTwoEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object parameter = null, CultureInfo culture = null)
        {
            if (value is Alvavex.Wrappers.VellatixPrinterSettings.Certified)
            {
                Alvavex.Wrappers.VellatixPrinterSettings.Certified Certified = (Alvavex.Wrappers.VellatixPrinterSettings.Certified)value;
                return Certified == Alvavex.Wrappers.VellatixPrinterSettings.Certified.STANDARD;
            }
            return false;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The exact complement of DeliveryAttemptTwoEnabledConverter for Certified values: true for
    /// anything except STANDARD.
    /// </summary>
    public class UrgentEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = null, object parameter = null, CultureInfo culture = null)
        {
            if (value is Alvavex.Wrappers.VellatixPrinterSettings.Certified)
            {
                Alvavex.Wrappers.VellatixPrinterSettings.Certified Certified = (Alvavex.Wrappers.VellatixPrinterSettings.Certified)value;
                return Certified != Alvavex.Wrappers.VellatixPrinterSettings.Certified.STANDARD;
            }
            return false;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
