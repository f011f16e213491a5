/*
 * One-way converters keyed on the Certified shipment type. Two compare the bound Certified with
 * the ConverterParameter and return a visibility or a font weight. The third asks an IFeatures
 * object whether a given Certified option is available and shows or collapses it. Every
 * ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FensaTo.UI.GridSettings
{
	/// <summary>
	/// Visible only when the value equals the parameter. For example, STANDARD with parameter
	/// DIRECT is Collapsed. A parameter that is not a Certified also gives Collapsed.
	/// </summary>
	public class CertifiedVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType = default, object parameter = default, CultureInfo culture = default)
		{
			if (value is Alvavex.Wrappers.VellatixPrinterSettings.Certified && (parameter is Alvavex.Wrappers.VellatixPrinterSettings.Certified))
			{
				Alvavex.Wrappers.VellatixPrinterSettings.Certified Input = (Alvavex.Wrappers.VellatixPrinterSettings.Certified)value;
				Alvavex.Wrappers.VellatixPrinterSettings.Certified Expected = (Alvavex.Wrappers.VellatixPrinterSettings.Certified)parameter;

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
	/// Bold for the Certified option that matches the bound value, Regular otherwise.
	/// </summary>
	public class CertifiedConverter : IValueConverter
	{
		public object Convert(object value, Type targetType = default, object parameter = default, CultureInfo culture = default)
		{
			if (value is Alvavex.Wrappers.VellatixPrinterSettings.Certified && (parameter is Alvavex.Wrappers.VellatixPrinterSettings.Certified))
			{
				Alvavex.Wrappers.VellatixPrinterSettings.Certified Input = (Alvavex.Wrappers.VellatixPrinterSettings.Certified)value;
				Alvavex.Wrappers.VellatixPrinterSettings.Certified Expected = (Alvavex.Wrappers.VellatixPrinterSettings.Certified)parameter;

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
	/// Here the bound value is the IFeatures object, not a Certified value, and the parameter names
	/// the option to test. A null Features fails the type check and gives Collapsed.
	/// </summary>
	public class CertifiedEnabledConverter : IValueConverter
	{
		public object Convert(object value, Type targetType = default, object parameter = default, CultureInfo culture = default)
		{
			if (value is Alvavex.Wrappers.IFeatures && (parameter is Alvavex.Wrappers.VellatixPrinterSettings.Certified))
			{
				// The as cast cannot yield null here, because the is check above has already
				// passed.
				Alvavex.Wrappers.IFeatures Features = value as Alvavex.Wrappers.IFeatures;
				Alvavex.Wrappers.VellatixPrinterSettings.Certified Certified = (Alvavex.Wrappers.VellatixPrinterSettings.Certified)parameter;
				return Features.IsCertifiedEnabled(Certified) ? Visibility.Visible : Visibility.Collapsed;
			}

			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
