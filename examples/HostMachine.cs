/*
 * The host machine's part, shared by the Office host examples: what Windows and an installed
 * product would already hold. Where Windows' APPDATA is missing (Mono on Linux), APPDATA and the
 * per-user application data folder (XDG_CONFIG_HOME) point at one fresh temporary folder, so
 * nothing is written into $HOME. In it lie the installed engine's files that
 * AddinRibbon.Utils.RibbonUtils looks for (%APPDATA%\Fabrikam\BPOW\Bin: Pdf.ico, which selects
 * this folder, and the converter BPOWBrewer.exe; empty files here, no converter is run) and the
 * settings folder that SettingsWriter writes into. The add-in's own log (QuickLogger) is turned
 * on, so that Press can print the errors that the ribbon logs and swallows.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AddinRibbon.Utils;
using Microsoft.Office.Core;

namespace Examples
{
	internal static class HostMachine
	{
		private static string Log;

		/// <summary>Lays the machine down; call before the add-in is created.</summary>
		public static void Prepare(string Name)
		{
			if (Environment.GetEnvironmentVariable("APPDATA") == null)
			{
				string AppData = Path.Combine(Path.GetTempPath(), Name + ".AppData");
				if (Directory.Exists(AppData))
					Directory.Delete(AppData, true);
				Environment.SetEnvironmentVariable("APPDATA", AppData);
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
			}
			// The same path rule as RibbonUtils (its static constructor has not run yet).
			string Bin = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "Fabrikam\\BPOW", "Bin");
			Directory.CreateDirectory(Bin);
			File.WriteAllBytes(Path.Combine(Bin, "Pdf.ico"), new byte[0]);
			File.WriteAllBytes(Path.Combine(Bin, "BPOWBrewer.exe"), new byte[0]);
			Directory.CreateDirectory(Path.GetDirectoryName(Private<string>(typeof(AddinRibbon.BrewerSettings.SettingsWriter), "ConfigPath")));

			Log = Private<string>(typeof(QuickLogger), "_LogDirectory") + "\\" + Name + ".log";
			File.Delete(Log);
			QuickLogger.LogStart(Name + ".log");
		}

		private static T Private<T>(Type Type, string Field) =>
			(T)Type.GetField(Field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

		/// <summary>Shuts the add-in down as the VSTO runtime does; false when the add-in throws.</summary>
		public static bool Shutdown(Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint AddIn)
		{
			try
			{
				AddIn.OnShutdown();
				Console.WriteLine("Add-in shut down.");
				return true;
			}
			catch (Exception E)
			{
				Console.WriteLine("The add-in failed on shutdown: " + E.GetType().Name + ": " + E.Message);
				return false;
			}
		}

		/// <summary>Runs a ribbon callback and prints the first error that the add-in logged meanwhile.</summary>
		public static void Press(string What, Action Callback)
		{
			int Before = File.Exists(Log) ? File.ReadAllLines(Log).Length : 0;
			Callback();
			string Error = File.ReadAllLines(Log).Skip(Before).FirstOrDefault(Line => Line.Contains("(ERROR)"));
			Console.WriteLine(Error == null ? What + ": done."
				: What + ": needs Windows (WPF, user32): the add-in logged: " + Error.Substring(Error.IndexOf("(ERROR)") + 8).Trim());
		}
	}

	/// <summary>Office's ribbon, as the add-in's onLoad callback receives it.</summary>
	internal sealed class RibbonUI : IRibbonUI
	{
		public void Invalidate() { }
		public void InvalidateControl(string ControlID) { }
		public void ActivateTabMso(string ControlID) { }
		public void ActivateTabQ(string ControlID, string Namespace) { }
	}

	/// <summary>A ribbon control, as Office hands it to a callback.</summary>
	internal sealed class RibbonControl : IRibbonControl
	{
		public RibbonControl(string id) { Id = id; }
		public string Id { get; }
		public object Context => null;
		public string Tag => "";
	}
}
