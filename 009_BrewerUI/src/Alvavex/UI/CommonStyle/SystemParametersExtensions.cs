/*
 * Supplies styling helpers that depend on the environment or on bound values. It provides an
 * inheritable high-contrast flag and a singleton converter that multiplies numbers given in XAML
 * by a factor read from the current user's registry. It also has a converter that drops the right
 * margin on the last DataGrid column and one that maps a 0–100 strength value to one of four
 * brushes. MakeTextBigger keeps its factor in an instance field, and a WMI event watcher refreshes
 * it and raises PropertyChanged. Convert always uses the factor current at call time.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Security.Principal;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using Microsoft.Win32;

namespace Alvavex.UI.CommonStyle
{
    public class SystemParametersExtensions
    {
        #region HighContrast

        /// <summary>
        /// Registered with Inherits = true, so setting the flag once on a root element makes it
        /// readable from every descendant. It defaults to false.
        /// </summary>
        public static readonly DependencyProperty HighContrastProperty = DependencyProperty.RegisterAttached(ala.bat.yO(), typeof(bool), typeof(SystemParametersExtensions), new FrameworkPropertyMetadata { Inherits = true });

        public static void SetHighContrast(DependencyObject obj, bool value) => obj.SetValue(HighContrastProperty, value);
        public static bool GetHighContrast(DependencyObject obj) => (bool)obj.GetValue(HighContrastProperty);

        #endregion
    }

    /// <summary>
    /// Acts both as a converter and as a change notifier, so one shared object converts values and
    /// also announces when its factor changes.
    /// </summary>
    public class MakeTextBigger : INotifyPropertyChanged, IValueConverter
    {
        public object Notifier { get; } = new object();

        /// <summary>
        /// Reads a percentage DWORD, divides it by 100, clamps it to [1, 2.25] and compresses it so
        /// the largest setting yields 1.9. Example: 150 gives 1.5, then 1 + 0.5 × 0.9 / 1.25 =
        /// 1.36. An absent value yields 1. An absent key makes OpenSubKey return null, and the
        /// resulting exception is caught and also yields 1, as does a value that fails the int
        /// cast.
        /// </summary>
        public double GetScaleFactor()
        {
            try
            {
                double ScaleFactor;
                using (RegistryKey Key = Registry.CurrentUser.OpenSubKey(ala.bat.yo(), false))
                    ScaleFactor = (int?)Key.GetValue(ala.bat.yP(), null) / 100D ?? 1D;
                if (ScaleFactor < 1D)
                    ScaleFactor = 1D;
                else if (ScaleFactor > 2.25D)
                    ScaleFactor = 2.25D;
                return 1D + (ScaleFactor - 1D) * 0.8999999999999999D / 1.25D;
            }
            catch (Exception)
            {
                return 1D;
            }
        }

        private double ScaleFactor = 1D;
        /// <summary>
        /// Must stay declared above Instance. Static initialisers run in textual order, so this =
        /// null runs before the constructor starts the watcher; if it were declared below Instance,
        /// it would overwrite the started watcher with null.
        /// </summary>
        private static ManagementEventWatcher Watcher = null;

        private MakeTextBigger()
        {
            ScaleFactor = GetScaleFactor();
            // The handler ignores the event's contents and simply re-reads the registry.
            WatchScaleFactor((a, _) => { ScaleFactorChange(); });
        }

        /// <summary>
        /// Creates and starts the shared watcher only on the first call, using a query built around
        /// the current user's SID; later calls only add handlers. If the watcher cannot be created,
        /// the exception is swallowed and no handler is attached, so the factor keeps its initial
        /// value.
        /// </summary>
        public void WatchScaleFactor(EventArrivedEventHandler Handler)
        {
            if (Watcher == null)
            {
                try
                {
                    string UserId = WindowsIdentity.GetCurrent().User.Value;
                    Watcher = new ManagementEventWatcher(new WqlEventQuery(ala.bat.yp() + UserId + ala.bat.yQ()));
                    Watcher.Start();
                }
                catch (Exception)
                {
                }
            }
            if (Watcher != null)
                Watcher.EventArrived += Handler;
        }

        public void ScaleFactorChange()
        {
            ScaleFactor = GetScaleFactor();
            // The event is raised after the field is updated, so anything that re-runs Convert in
            // response sees the new factor. Values already converted do not change by themselves.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(ala.bat.fb()));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Ignores the bound Value. The number comes from ConverterParameter, is parsed with the
        /// thread's current culture rather than the Culture argument, and is multiplied by the
        /// factor; for example, "12" at a factor of 1.36 gives 16.32. A parameter that is not a
        /// parseable string is returned unchanged.
        /// </summary>
        public object Convert(object Value, Type TargetType, object Parameter, System.Globalization.CultureInfo Culture)
        {
            if (Parameter is string ArgumentString && double.TryParse(ArgumentString, out double XAML_Value))
                return XAML_Value * ScaleFactor;
            return Parameter;
        }

        // Nothing to do
        public object ConvertBack(object Value, Type TargetType, object Parameter, System.Globalization.CultureInfo Culture) => DependencyProperty.UnsetValue;

        /// <summary>
        /// The constructor is private, so this is the only instance.
        /// </summary>
        public static MakeTextBigger Instance { get; } = new MakeTextBigger();
    }

    public class NoMarginOnLastCellConverter : IValueConverter
    {
        /// <summary>
        /// Accepts a DataGridCell or a DataGridColumnHeader. It returns a right margin of 2 except
        /// for the column that is last in display order. Example: with 4 columns, DisplayIndex 3
        /// gives 3 + 1 == 4, so the margin is zero.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DependencyObject Cell = null;
            int CellDisplayIndex = 0;

            // Cell
            if (value is System.Windows.Controls.DataGridCell DataGridCell)
            {
                Cell = DataGridCell;
                CellDisplayIndex = DataGridCell.Column.DisplayIndex;
            }
            // Header
            else if (value is System.Windows.Controls.Primitives.DataGridColumnHeader DataGridColumnHeader)
            {
                Cell = DataGridColumnHeader;
                CellDisplayIndex = DataGridColumnHeader.Column.DisplayIndex;
            }

            // Walks up to the nearest DataGrid ancestor and stops there, so an enclosing grid
            // never decides the result. Any other value, or a cell with no grid above it, gets the
            // default margin.
            if (Cell != null)
            {
                // No right margin for the last cell of the grid
                for (DependencyObject Panel = VisualTreeHelper.GetParent(Cell); Panel != null; Panel = VisualTreeHelper.GetParent(Panel))
                    if (Panel is System.Windows.Controls.DataGrid DataGrid)
                    {
                        if (CellDisplayIndex + 1 == DataGrid.Columns.Count) // 0-based
                            return new Thickness(0D);
                        break;
                    }
            }
            return new Thickness(0D, 0D, 2D, 0D);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
    }

    public class StrengthBarColorConverter : IValueConverter
    {
        public Brush WeakBrush { get; set; }
        public Brush AcceptableBrush { get; set; }
        public Brush StrongBrush { get; set; }
        public Brush SuccessBrush { get; set; }

        /// <summary>
        /// The buckets use inclusive upper bounds: up to 25 is Weak, up to 50 Acceptable, up to 75
        /// Strong and up to 100 Success, and negative values count as weak. Values above 100 and
        /// anything that is not a boxed double, including a boxed int, fall back to WeakBrush. A
        /// brush property left unset comes back as null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double doubleValue)
            {
                if (doubleValue <= 25D)
                    return WeakBrush;
                if (doubleValue <= 50D)
                    return AcceptableBrush;
                if (doubleValue <= 75D)
                    return StrongBrush;
                if (doubleValue <= 100D)
                    return SuccessBrush;
            }

            return WeakBrush;
        }

        // Nothing to do
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => DependencyProperty.UnsetValue;
    }
}
