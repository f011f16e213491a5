using System;
using System.Globalization;
using System.Windows.Data;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Between an enum value and its position among the enum's values, for a combo box listed with
    /// EnumUtils.GetEnumerableOf (the values need not run from zero, e.g. TiffStripSize).
    /// </summary>
    public class EnumIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Enum ? Array.IndexOf(Enum.GetValues(value.GetType()), value) : -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int Index && Index >= 0 ? Enum.GetValues(targetType).GetValue(Index) : Binding.DoNothing;
        }
    }
}
