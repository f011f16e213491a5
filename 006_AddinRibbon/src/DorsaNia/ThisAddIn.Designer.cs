// The designer part of ThisAddIn that Visual Studio generates for a PowerPoint add-in: the
// fields ThisAddIn.cs uses (CustomTaskPanes among them, which
// ThisAddIn.cs creates and disposes), the constructor the runtime calls, and
// TaskPaneHost, the add-in's Globals class (the add-in and the factory of its task panes).
namespace DorsaNia
{
	public sealed partial class ThisAddIn
	{
		internal Microsoft.Office.Interop.PowerPoint.Application AddIn;
		internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;

		private AddinRibbon.Ribbon ribbon;
		private System.Globalization.CultureInfo uiCultureInfo;
		/// <summary>Drawn shapes for the engine; the PowerPoint add-in collects none.</summary>
		private string Shapes;

		[System.Diagnostics.DebuggerNonUserCode()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ThisAddIn(Microsoft.Office.Tools.Factory factory, System.IServiceProvider serviceProvider) :
			base(factory, serviceProvider, "AddIn", "ThisAddIn")
		{
			TaskPaneHost.Factory = factory;
		}
	}

	internal sealed partial class TaskPaneHost
	{
		private TaskPaneHost() { }

		internal static ThisAddIn ThisAddIn { get; set; }

		internal static Microsoft.Office.Tools.Factory Factory { get; set; }
	}
}
