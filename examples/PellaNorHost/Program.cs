// Host example of PellaNor, the UI library that the native engine loads: does the engine's part
// and no more. It loads PellaNor from its own folder, creates a job in the engine (here the
// engine stand-in, through the converter library PellaNor wraps), and calls LibraryInterface's
// static entry points by reflection, as a native host reaches the internal class. Under Mono it
// calls the ones that need no WPF: isLocked on a free and a held file, setLibrarySuffix,
// uiTrackCtxMenuConversion (then reads the engine's counter back) and getBrewerHWND. Where WPF is
// (Windows) it also switches the language and reads a text (setLanguage, getLocalizeText), notes a
// second concurrent invoke after a first and asks for the remaining ones, and opens the window of the entry point
// named on the command line (one that takes only the job: editGlobals, editProfile, ...).
// Usage: PellaNorHost.exe [entry point taking the job, Windows only]
using System;
using System.IO;
using System.Reflection;
using BrewerUI;

namespace PellaNorHost
{
	public static class Program
	{
		private static Type LibraryInterface;

		private static object Call(string name, params object[] args) =>
			LibraryInterface.GetMethod(name, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);

		public static int Main(string[] args)
		{
			string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
			LibraryInterface = Assembly.LoadFrom(Path.Combine(folder, "PellaNor.dll")).GetType("LibraryInterface", true);
			bool hasWpf = Type.GetType("Mono.Runtime") == null;

			IntPtr job = IntPtr.Zero;
			AlvavexConverter.Instance.createJob(ref job, "PDF Printer");
			Console.WriteLine("Job created: " + (job != IntPtr.Zero));

			Call("setLibrarySuffix", "_64");
			string file = Path.Combine(Path.GetTempPath(), "PellaNorHost.pdf");
			File.WriteAllText(file, "%PDF-1.4");
			Console.WriteLine("isLocked(free file) = " + Call("isLocked", file));
			using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
			{
				Console.WriteLine("isLocked(held file) = " + Call("isLocked", file));
			}
			File.Delete(file);

			Console.WriteLine("uiTrackCtxMenuConversion(ContextMenu) = " + Call("uiTrackCtxMenuConversion", job, "ContextMenu"));
			Console.WriteLine("Engine counter Statistics/All/ContextMenu = " + AlvavexConverter.Instance.getJobProperty(job, "Statistics/All/ContextMenu", 1024));
			Console.WriteLine("getBrewerHWND() = " + Call("getBrewerHWND"));

			if (hasWpf)
			{
				Call("setLanguage", 1031);
				Console.WriteLine("getLocalizeText(GlobalOk) = " + Call("getLocalizeText", "GlobalOk"));
				// The first invoke is taken by the window that opens; a later one waits among the remaining.
				foreach (string input in new[] { "first.pdf", "second.pdf" })
					Console.WriteLine("notifyConcurrentInvoke(" + input + ") = " + Call("notifyConcurrentInvoke", job, "{\"InputFile\":\"" + input + "\"}"));
				Console.WriteLine("getRemainingConcurrentInvokes = " + Call("getRemainingConcurrentInvokes", job));
				if (args.Length > 0)
					Call(args[0], job);
			}
			else
			{
				Console.WriteLine("Mono has no WPF: setLanguage, getLocalizeText, the concurrent invokes and every window need Windows.");
			}

			AlvavexConverter.Instance.freeJob(ref job);
			return 0;
		}
	}
}
