/*
 * Two one-way converters size grid rows or columns from a string and collapse them to zero when
 * the string is null, empty or whitespace. A tooltip control exposes its texts, preview image and
 * image width as bindable properties for its markup.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using FensaTo.UI.Localization;
using System.ComponentModel;

namespace FensaTo.UI.GridSettings
{
	public class TextMarginConverter : IValueConverter
	{
		public Object Convert(Object value, Type targetType = null, Object parameter = null, System.Globalization.CultureInfo culture = null)
		{
			String Check = value as String;
			// Non-blank text gets a fixed length of 10; anything else, including non-string
			// values, gets none.
			return Check != null && !String.IsNullOrWhiteSpace(Check) ? new GridLength(10) : new GridLength(0);
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Only source-to-target conversion is supported.
			throw new NotSupportedException();
		}
	}

	public class TextSizeConverter : IValueConverter
	{
		public Object Convert(Object value, Type targetType = null, Object parameter = null, System.Globalization.CultureInfo culture = null)
		{
			String Check = value as String;
			// Non-blank text takes one star share of the remaining space; otherwise the row or
			// column collapses to zero.
			return Check != null && !String.IsNullOrWhiteSpace(Check) ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	public partial class EnvelopeToolTip : UserControl
	{
		[Bindable(true)]
		public static readonly DependencyProperty MainTextProperty = DependencyProperty.Register(
			Strings.MainText,
			typeof(String),
			typeof(EnvelopeToolTip)
		);

		[Bindable(true)]
		public static readonly DependencyProperty SubTextProperty = DependencyProperty.Register(
			Strings.SubText,
			typeof(String),
			typeof(EnvelopeToolTip)
		);

		/// <summary>
		/// Null by default, like the two text properties.
		/// </summary>
		[Bindable(true)]
		public static readonly DependencyProperty ShowcaseProperty = DependencyProperty.Register(
			Strings.Showcase,
			typeof(BitmapSource),
			typeof(EnvelopeToolTip)
		);

		/// <summary>
		/// An Int32 with no metadata, so the width defaults to 0 until set.
		/// </summary>
		[Bindable(true)]
		public static readonly DependencyProperty ShowcaseMaxWidthProperty = DependencyProperty.Register(
			Strings.ShowcaseMaxWidth,
			typeof(Int32),
			typeof(EnvelopeToolTip)
		);

		public String MainText
		{
			get => (String)GetValue(MainTextProperty);
			set => SetValue(MainTextProperty, value);
		}

		public String SubText
		{
			get => (String)GetValue(SubTextProperty);
			set => SetValue(SubTextProperty, value);
		}

		public BitmapSource Showcase
		{
			get => (BitmapSource)GetValue(ShowcaseProperty);
			set => SetValue(ShowcaseProperty, value);
		}

		public Int32 ShowcaseWidth
		{
			get => (Int32)GetValue(ShowcaseMaxWidthProperty);
			set => SetValue(ShowcaseMaxWidthProperty, value);
		}

		public EnvelopeToolTip()
		{
			InitializeComponent();
		}
	}
}
