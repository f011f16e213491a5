/*
 * Edits the alternative text and decorative flag of a chart object through PInvokeInterop. The
 * constructor takes a snapshot of both values and shows them in the text box and check box.
 * Customize swaps in localized strings, Ready tells the host whether the panel is filled in, and
 * Commit writes back only the values that differ from the snapshot. When the panel is hosted in
 * the wizard, loading selects the chart, runs the optional scroll callback and focuses the text
 * box.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using AddinRibbon.Utils;
using AddinRibbon.UA;

namespace SydeRel.UA.ObjectInspector
{
	/// <summary>
	/// Interaction logic for ObjectInspectorControlChart.xaml
	/// </summary>
	public partial class ObjectInspectorControlChart : ObjectInspectorControl
	{
		public override string ElementName { get; protected set; } =
			"The selected chart is missing alternative text.";

		/// <summary>
		/// Both values are read before the controls exist. Commit compares against them so that
		/// unchanged values are never written back.
		/// </summary>
		private string OriginalAltText;
		private bool OriginalDecorative;
		private object Chart;
		private Action BringImageIntoView;

		public ObjectInspectorControlChart(object Chart, Action BringImageIntoView = null)
		{
			this.Chart = Chart;
			this.BringImageIntoView = BringImageIntoView;

			OriginalAltText = PInvokeInterop.GetAlternativeText(Chart);
			OriginalDecorative = PInvokeInterop.GetDecorative(Chart);

			InitializeComponent();

			ChartAltText.Text = OriginalAltText;
			IsArtifact.IsChecked = OriginalDecorative;
		}

		public override void Customize(CustomResourceManager ResourceManager)
		{
			ElementName = ResourceManager.GetString("AccessibilityOverviewChartMissingAltText");
			ChartAltLabel.Text = ResourceManager.GetString("ChartAltTextLabel");
			IsArtifactLabel.Text = ResourceManager.GetString("ImageIsArtifactLabel");
			Link.Text = ResourceManager.GetString("LinkWebPageTooltip");
		}

		public override void Commit()
		{
			if (OriginalAltText != ChartAltText.Text)
			{
				PInvokeInterop.SetAlternativeText(Chart, ChartAltText.Text);
			}

			// IsChecked is bool?, so this comparison is lifted: a null check state never equals
			// the original and results in writing false.
			if (OriginalDecorative != IsArtifact.IsChecked)
			{
				PInvokeInterop.SetDecorative(Chart, IsArtifact.IsChecked.GetValueOrDefault());
			}
		}

		public override bool Ready()
		{
			// Returns true when the chart is marked decorative or the text is non-blank. With the
			// box unchecked and text made only of spaces, it returns false.
			return IsArtifact.IsChecked.GetValueOrDefault() || !string.IsNullOrWhiteSpace(ChartAltText.Text);
		}

		private void IsArtifactCheckedUnchecked(object Sender, RoutedEventArgs Event)
		{
			Notify("Marking an image as an artifact means that end users will not receive a text alternative for the image when using screen readers or braille devices.");
		}

		private void TextChanged(object Sender, TextChangedEventArgs Event)
		{
			Notify("Please provide a text telling readers what the chart shows.");
		}

		private void ControlLoaded(object sender, RoutedEventArgs e)
		{
			// A failure in selecting or scrolling is logged rather than thrown, so a load error
			// leaves the panel usable.
			try
			{
				if (HostedInWizard())
				{
					PInvokeInterop.Select(Chart);
					BringImageIntoView?.Invoke();
					FocusControl();
				}
			}
			catch (Exception Exception)
			{
				QuickLogger.LogError(new string[] { string.Format("{0}.ControlLoaded Exception: {1}", GetType().Name, Exception) });
			}
		}

		public override void FocusControl()
		{
			ChartAltText.Focus();
		}

		private void LinkClick(object sender, RoutedEventArgs e)
		{
			Process.Start("https://docs.example/en/aff-wz");
		}
	}
}
