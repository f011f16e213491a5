/*
 * Edits the display text of a Word hyperlink. The constructor records the current TextToDisplay,
 * Commit assigns the text box value only if it differs from that record, and Ready accepts any
 * non-blank text.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using Microsoft.Office.Interop.Word;
using AddinRibbon.UA;
using AddinRibbon.Utils;

namespace SydeRel.UA.ObjectInspector
{
	/// <summary>
	/// Interaction logic for ObjectInspectorControlHyperlink.xaml
	/// </summary>
	public partial class ObjectInspectorControlHyperlink : ObjectInspectorControl
	{
		public override string ElementName { get; protected set; } = "Selected is a link";

		private string OriginalTextToDisplay;
		private Hyperlink Hyperlink;

		public ObjectInspectorControlHyperlink(Hyperlink Hyperlink)
		{
			this.Hyperlink = Hyperlink;

			// The text box is filled from this value, so it opens with the current text. Ready stays
			// false while the text is blank.
			OriginalTextToDisplay = Hyperlink.TextToDisplay;

			InitializeComponent();

			HyperlinkTextToDisplay.Text = OriginalTextToDisplay;
		}

		public override void Customize(CustomResourceManager ResourceManager)
		{
			ElementName = ResourceManager.GetString("AccessibilityOverviewHyperlink");
			HyperlinkTextToDisplayLabel.Text = ResourceManager.GetString("HyperlinkTextToDisplay");
		}

		public override void Commit()
		{
			// Uses ordinal string equality, so retyping the identical value skips the write.
			if (OriginalTextToDisplay != HyperlinkTextToDisplay.Text)
			{
				Hyperlink.TextToDisplay = HyperlinkTextToDisplay.Text;
			}
		}

		public override bool Ready()
		{
			return !string.IsNullOrWhiteSpace(HyperlinkTextToDisplay.Text);
		}

		private void TextChanged(object Sender, TextChangedEventArgs Event)
		{
			Notify("Please provide a descriptive text of at least 5 characters to display instead of the URL.");
		}
	}
}
