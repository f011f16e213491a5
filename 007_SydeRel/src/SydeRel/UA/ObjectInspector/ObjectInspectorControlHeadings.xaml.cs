/*
 * Points the user at text that is not marked up as a heading. When the panel is hosted in the
 * wizard, loading selects the given range in Word and logs any failure instead of throwing it. One
 * button runs the caller's outline-view callback, and another opens a help page in the default
 * browser. The class overrides neither Commit nor Ready, so it edits nothing in the document
 * directly.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

using Microsoft.Office.Interop.Word;
using AddinRibbon.Utils;
using AddinRibbon.UA;

namespace SydeRel.UA.ObjectInspector
{
	/// <summary>
	/// Interaction logic for ObjectInspectorControlHeadings.xaml
	/// </summary>
	public partial class ObjectInspectorControlHeadings : ObjectInspectorControl
	{
		public override string ElementName { get; protected set; } =
			"The currently selected text is not correctly marked up as a heading.";

		private Range HeadingRange;
		private string Feedback;
		private Action ActivateOutlineView;

		public ObjectInspectorControlHeadings(Range HeadingRange, string Feedback, Action ActivateOutlineView)
		{
			this.HeadingRange = HeadingRange;
			this.Feedback = Feedback;

			this.ActivateOutlineView = ActivateOutlineView;

			InitializeComponent();
		}

		public override void Customize(CustomResourceManager ResourceManager)
		{
			ElementName = ResourceManager.GetString("AccessibilityOverviewHeading");
			HeadingsNotCompliant.Text = ResourceManager.GetString("HeadingsNotCompliant");
			HeadingsFix.Text = ResourceManager.GetString("HeadingsFix");
			Link.Text = ResourceManager.GetString("LinkWebPageTooltip");
		}

		private void ControlLoaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if (HostedInWizard())
				{
					HeadingRange.Select();
				}
			}
			catch (Exception Exception)
			{
				QuickLogger.LogError(new string[] { string.Format("{0}.ControlLoaded Exception: {1}", GetType().Name, Exception) });
			}
		}

		private void HeadingsFixClick(object sender, RoutedEventArgs e)
		{
			// Precondition: the callback passed to the constructor must be non-null, or this click
			// throws.
			ActivateOutlineView();
		}

		private void LinkClick(object sender, RoutedEventArgs e)
		{
			Process.Start("https://docs.example/en/aff-wz");
		}
	}
}
