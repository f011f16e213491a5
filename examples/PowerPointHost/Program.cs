// Host example of the PowerPoint add-in DorsaNia: does PowerPoint's part and no more. It lays down
// the host machine (../HostMachine.cs), opens a .pptx in the PowerPoint stand-in, creates the
// add-in as the VSTO runtime does (constructor, Initialize, InitializeDataBindings,
// FinishInitialization), asks for the ribbon (CreateRibbonExtensibilityObject, GetCustomUI, the
// onLoad callback), presses "create PDF" through the ribbon callback and shuts the add-in down, as
// the runtime does. The export runs inside WPF progress dialogs: under Mono it stops there.
// Usage: xvfb-run -a mono PowerPointHost.exe <presentation.pptx>
using System;
using DorsaNia;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace PowerPointHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: PowerPointHost <presentation.pptx>");
				return 2;
			}
			Examples.HostMachine.Prepare("PowerPointHost");
			PowerPoint.Application application = new PowerPoint.Application();
			PowerPoint.Presentation presentation = application.Presentations.Open(args[0]);
			Console.WriteLine("Opened " + presentation.FullName + ": " + presentation.Slides.Count + " slides.");

			IEntryPoint addIn = new ThisAddIn(new Microsoft.Office.Tools.Factory(), new HostServices(application));
			addIn.Initialize();
			addIn.InitializeDataBindings();
			addIn.FinishInitialization();
			Console.WriteLine("Add-in started.");

			AddinRibbon.Ribbon ribbon = (AddinRibbon.Ribbon)addIn.CreateRibbonExtensibilityObject();
			if (ribbon == null)
			{
				Console.WriteLine("The add-in made no ribbon.");
			}
			else
			{
				Console.WriteLine("Ribbon XML: " + ribbon.GetCustomUI("Microsoft.PowerPoint.Presentation").Length + " characters");
				ribbon.RibbonLoad(new Examples.RibbonUI());
				Examples.HostMachine.Press("Create PDF", () => ribbon.CreatePDFPress(new Examples.RibbonControl("Ribbon_CreatePDF"), true));
			}
			return Examples.HostMachine.Shutdown(addIn) && ribbon != null ? 0 : 1;
		}

		/// <summary>What the runtime's service provider hands the add-in: PowerPoint's Application.</summary>
		private sealed class HostServices : IServiceProvider
		{
			private readonly PowerPoint.Application Application;
			public HostServices(PowerPoint.Application application) { Application = application; }
			public object GetService(Type serviceType) => serviceType == typeof(PowerPoint.Application) ? Application : null;
		}
	}
}
