/*
 * Edits the alternative text of a form field element and switches the host's design mode around
 * the edit. When the panel is hosted in the wizard, loading turns design mode on and selects the
 * element, and Commit turns it off again, so the two calls form a pair. The text box gets focus on
 * every load, whether or not the panel is in the wizard. Commit writes the text only when it
 * differs from the value read at construction, and Ready requires non-blank text.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using AddinRibbon.Utils;
using AddinRibbon.UA;

using SydeRel.FormFields;


namespace SydeRel.UA.ObjectInspector
{
	/// <summary>
	/// Interaction logic for ObjectInspectorControlFormField.xaml
	/// </summary>
	public partial class ObjectInspectorControlFormField : ObjectInspectorControl
	{
		public override string ElementName { get; protected set; } =
			"The selected form field is missing its text alternative.";

		private string OriginalAltText;

		private FormFieldElement Element;

		private Action<bool> SetDesignMode;

		public ObjectInspectorControlFormField(FormFieldElement Element, Action<bool> SetDesignMode)
		{
			this.Element = Element;
			this.SetDesignMode = SetDesignMode;

			// The value is read before InitializeComponent, and the text box is filled only after
			// the controls exist.
			OriginalAltText = Element.AlternativeText;

			InitializeComponent();

			FormFieldAltText.Text = OriginalAltText;
		}

		public override void Customize(CustomResourceManager ResourceManager)
		{
			ElementName = ResourceManager.GetString("AccessibilityOverviewFormFieldMissingAltText");
			FormFieldMeaning.Text = ResourceManager.GetString("FormFieldMeaning");
			FormFieldAltLabel.Text = ResourceManager.GetString("FormFieldAlternativeText");
		}

		public override void Commit()
		{
			if (OriginalAltText != FormFieldAltText.Text)
			{
				Element.AlternativeText = FormFieldAltText.Text;
			}

			if (HostedInWizard())
			{
				SetDesignMode(false);
			}
		}

		public override bool Ready()
		{
			return !string.IsNullOrWhiteSpace(FormFieldAltText.Text);
		}

		private void TextChanged(object Sender, TextChangedEventArgs Event)
		{
			Notify("Please provide the text that screen readers and braille would need to announce instead of the content of this form field (to an individual experiencing a vision disability).");
		}

		private void ControlLoaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if(HostedInWizard())
				{
					// Design mode is switched on before Select. An exception from either call is
					// logged and skips the focus call below.
					SetDesignMode(true);
					Element.Select();
				}

				FormFieldAltText.Focus();
			}
			catch (Exception Exception)
			{
				QuickLogger.LogError(new string[] { string.Format("{0}.ControlLoaded Exception: {1}", GetType().Name, Exception) });
			}
		}
	}
}
