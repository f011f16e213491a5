/*
 * Converts an Envelope setting into Visibility, so an element shows only for the envelope type
 * named by its converter parameter.
 */
using Alvavex.Wrappers;
using FensaTo.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using static Alvavex.Wrappers.VellatixPrinterSettings;

namespace FensaTo.UI.GridSettings
{
    public class EnvelopeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Value and parameter must both be boxed Envelope values and equal. A string parameter,
        /// null or any mismatch gives Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType = null, object parameter = null, System.Globalization.CultureInfo culture = null)
        {
            if (value is Envelope)
            {
                var v = (Envelope)value;
                if (parameter is Envelope)
                {
                    var v2 = (Envelope)parameter;
                    if (v == v2)
                    {
                        return Visibility.Visible;
                    }
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
