using System;
using System.IO;
using AddinRibbon.BrewerSettings;
using AddinRibbon.Interfaces;
using Xunit;

namespace AddinRibbon.Tests
{
	/// <summary>
	/// A temporary roaming folder (APPDATA, and XDG_CONFIG_HOME that Mono reads for it) with the
	/// add-in's spool folder in it. The library reads both once, in static constructors, so every
	/// test that touches them runs in this one collection, set up before any of them.
	/// </summary>
	public static class TestEnvironment
	{
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "AddinRibbonTests-" + Guid.NewGuid().ToString("N"));
		public static readonly string AppData = Path.Combine(Root, "AppData");
		/// <summary>Where RibbonUtils looks for the per-user install (its Pdf.ico marks it).</summary>
		public static readonly string SpoolDir = Path.Combine(AppData, "Fabrikam\\BPOW", "Bin");

		static TestEnvironment()
		{
			Directory.CreateDirectory(SpoolDir);
			File.WriteAllText(Path.Combine(SpoolDir, "Pdf.ico"), "");
			Environment.SetEnvironmentVariable("APPDATA", AppData);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
		}

		public static void Ensure()
		{
			Assert.Equal(SpoolDir, Utils.RibbonUtils.SpoolDir);
		}
	}

	[CollectionDefinition("AppData")]
	public class AppDataCollection { }

	/// <summary>Settings with the built-in defaults.</summary>
	public class TestSettings : SettingsReader { }
}
