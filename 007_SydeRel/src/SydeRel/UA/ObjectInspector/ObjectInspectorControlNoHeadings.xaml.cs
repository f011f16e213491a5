/*
 * Tells the user that a region has no headings and offers one button that runs the caller's
 * outline-view callback. Customize fills the body text and the button label from resources. Every
 * load moves focus to that button, whether or not the panel is in the wizard.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Markup;

using AddinRibbon.Utils;
using AddinRibbon.UA;

namespace SydeRel.UA.ObjectInspector
{
	/// <summary>
	/// Interaction logic for ObjectInspectorControlNoHeadings.xaml
	/// </summary>
	public partial class ObjectInspectorControlNoHeadings : ObjectInspectorControl
	{
		public override string ElementName { get; protected set; } =
			"The selected region of this document contains no headings.";

		private Action ActivateOutlineView;

		public ObjectInspectorControlNoHeadings(Action ActivateOutlineView)
		{
			this.ActivateOutlineView = ActivateOutlineView;

			InitializeComponent();
		}

		public override void Customize(CustomResourceManager ResourceManager)
		{
			ElementName = ResourceManager.GetString("AccessibilityOverviewNoHeadings");
			NoHeadingsBody.Text = ResourceManager.GetString("NoHeadingsBody");
			ViewHeadingsLabel.Text = ResourceManager.GetString("ViewHeadingsLabel");
		}

		private void ViewHeadingsClick(object sender, RoutedEventArgs e)
		{
			// Precondition: the callback passed to the constructor must be non-null.
			ActivateOutlineView();
		}

		private void ControlLoaded(object sender, RoutedEventArgs e)
		{
			ViewHeadingsButton.Focus();
		}
	}
}
