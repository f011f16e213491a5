/*
 * Edits the alternative text and decorative flag of an image through PInvokeInterop and tolerates
 * failing reads and writes. Each value is recorded after the controls are built, with a fallback
 * when a read throws. Commit writes only changed values. If setting the decorative flag fails
 * while the box is checked, Commit clears the alternative text instead. When the panel is in the
 * wizard, loading selects the image, runs the optional scroll callback and focuses the text box.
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
	/// Interaction logic for ObjectInspectorControlImage.xaml
	/// </summary>
	public partial class ObjectInspectorControlImage : ObjectInspectorControl
	{
		public override string ElementName { get; protected set; } =
			"The selected image is missing alternative text.";

		private string OriginalAltText;
		private bool OriginalDecorative;
		private object Image;
		private Action BringImageIntoView;

		public ObjectInspectorControlImage(object Image, Action BringImageIntoView = null)
		{
			this.Image = Image;
			this.BringImageIntoView = BringImageIntoView;

			InitializeComponent();

			try { OriginalAltText = PInvokeInterop.GetAlternativeText(Image); } catch { OriginalAltText = string.Empty; }
			// If this read fails, the flag is derived from the text. A failed text read gives an
			// empty string, which in turn makes the image count as decorative.
			try { OriginalDecorative = PInvokeInterop.GetDecorative(Image); } catch { OriginalDecorative = OriginalAltText == string.Empty; }

			ImageAltText.Text = OriginalAltText;
			IsArtifact.IsChecked = OriginalDecorative;
		}

		public override void Customize(CustomResourceManager ResourceManager)
		{
			ElementName = ResourceManager.GetString("AccessibilityOverviewImageMissingAltText");
			ImageAltLabel.Text = ResourceManager.GetString("ImageAltTextLabel");
			IsArtifactLabel.Text = ResourceManager.GetString("ImageIsArtifactLabel");
			Link.Text = ResourceManager.GetString("LinkWebPageTooltip");
		}

		public override void Commit()
		{
			if (OriginalAltText != ImageAltText.Text)
			{
				PInvokeInterop.SetAlternativeText(Image, ImageAltText.Text);
			}

			if (OriginalDecorative != IsArtifact.IsChecked)
			{
				try
				{
					PInvokeInterop.SetDecorative(Image, IsArtifact.IsChecked.GetValueOrDefault());
				}
				catch
				{
					// Fallback for a failed decorative write: when the box is checked, the
					// alternative text is set to empty, overwriting any new text written just
					// above. When it is unchecked, nothing else is written.
					if (IsArtifact.IsChecked.GetValueOrDefault())
					{
						PInvokeInterop.SetAlternativeText(Image, string.Empty);
					}
				}
			}
		}

		public override bool Ready()
		{
			// A checked box is enough on its own, so an image with empty text passes once it is
			// marked decorative.
			return IsArtifact.IsChecked.GetValueOrDefault() || !string.IsNullOrWhiteSpace(ImageAltText.Text);
		}

		private void IsArtifactCheckedUnchecked(object Sender, RoutedEventArgs Event)
		{
			Notify("Marking an image as an artifact means that end users will not receive a text alternative for the image when using screen readers or braille devices.");
		}

		private void TextChanged(object Sender, TextChangedEventArgs Event)
		{
			Notify("Please provide the text that screen readers and braille devices would need to announce instead of the image (to an individual experiencing a vision disability).");
		}

		private void ControlLoaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if (HostedInWizard())
				{
					PInvokeInterop.Select(Image);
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
			ImageAltText.Focus();
		}

		private void LinkClick(object sender, RoutedEventArgs e)
		{
			Process.Start("https://docs.example/en/alt-pictures");
		}
	}
}
