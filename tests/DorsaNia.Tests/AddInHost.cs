using System;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

// The engine stand-in is reached through one process-wide kernel32 shim: the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DorsaNia.Tests
{
	/// <summary>Plays the VSTO runtime and PowerPoint: opens the file and starts the add-in on it.</summary>
	internal sealed class AddInHost : IServiceProvider
	{
		public readonly PowerPoint.Application Application = new PowerPoint.Application();
		public readonly ThisAddIn AddIn;

		public AddInHost(string presentation)
		{
			Display.Ensure();
			Application.Presentations.Open(presentation);
			AddIn = new ThisAddIn(new Microsoft.Office.Tools.Factory(), this);
			IEntryPoint entry = AddIn;
			entry.Initialize();
			entry.InitializeDataBindings();
			entry.FinishInitialization();
		}

		public object GetService(Type serviceType) => serviceType == typeof(PowerPoint.Application) ? Application : null;
	}
}
