/*
 * Converters for the print-date indicator and the priority marker. The first two make the same
 * DateUtils.IsDayClose test, so the text and the font family are chosen together from the same
 * branch. The third shows its element only for the WITHIN_24H priority.
 */
using FensaTo.Utils;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace FensaTo.UI.GridSettings
{
    public class PrintDateSettingConverter : IValueConverter
	{
		public object Convert(object value, Type targetType = default, object Param = default, CultureInfo culture = default)
		{
			// A value that is not a DateTime, including null, takes the else branch. Both date
			// converters branch identically, so the returned character always pairs with its
			// matching font.
			if (value is DateTime && DateUtils.IsDayClose((DateTime)value))
            {
                return "!";
            }
            else
            {
                return "e";
            }
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

    public class PrintDateSettingFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType = default, object Param = default, CultureInfo culture = default)
        {
            if (value is DateTime && DateUtils.IsDayClose((DateTime)value))
            {
                // The FontFamily is resolved against FontHelper.BaseUri; the part after '#'
                // selects the family inside the font resource.
                return new FontFamily(FontHelper.BaseUri, "Fonts/#fa-solid-900");
            }
            else
            {
                return new FontFamily(FontHelper.BaseUri, "Fonts/#fa-regular-400");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class PriorityVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType = default, object Param = default, CultureInfo culture = default)
		{
			// Takes no parameter; only WITHIN_24H gives Visible.
			if (value is Alvavex.Wrappers.VellatixPrinterSettings.Priority)
			{
				Alvavex.Wrappers.VellatixPrinterSettings.Priority Input = (Alvavex.Wrappers.VellatixPrinterSettings.Priority)value;
				if(Input == Alvavex.Wrappers.VellatixPrinterSettings.Priority.WITHIN_24H)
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
}
