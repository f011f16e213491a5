/*
 * Placeholder panel shown when nothing is selected: a logo and a focusable body text, both filled
 * from resources.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using AddinRibbon.Utils;
using AddinRibbon.UA;

namespace SydeRel.UA.ObjectInspector
{
	/// <summary>
	/// Defines the 'None' view of the Object Inspector.
	/// </summary>
	public partial class ObjectInspectorControlNone : ObjectInspectorControl
	{
		public ObjectInspectorControlNone()
		{
			InitializeComponent();
		}

		public override string ElementName { get; protected set; } = "No element is selected.";
		private bool Customized;

		public override void Customize(CustomResourceManager ResourceManager)
		{
			// Only the first call loads resources and moves focus, and later calls return at once.
			// ElementName keeps its default text because it is never replaced here.
			if (Customized) return;

			Logo.Source = ResourceManager.GetBitmapSource("LogoRibbon16");
			Body.Text = ResourceManager.GetString("NoElementSelectedBody");

			FocusControl();

			Customized = true;
		}

		public override void FocusControl()
		{
			Body.Focus();
		}
	}
}
