using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DorsaNia.Tests
{
	/// <summary>
	/// The add-in's Initialize turns on WinForms visual styles, which under Mono needs an X display:
	/// when none is set, a private Xvfb is started for the test run, and a watcher stops it once
	/// the test process has gone.
	/// </summary>
	internal static class Display
	{
		private static readonly object Gate = new object();

		public static void Ensure()
		{
			lock (Gate)
			{
				if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) || Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					return;
				}
				for (int number = 90 + Process.GetCurrentProcess().Id % 100; ; number++)
				{
					if (File.Exists("/tmp/.X11-unix/X" + number) || File.Exists("/tmp/.X" + number + "-lock"))
					{
						continue;
					}
					string watch = "Xvfb :" + number + " -nolisten tcp 2>/dev/null & x=$!; while kill -0 " + Process.GetCurrentProcess().Id + " 2>/dev/null; do sleep 1; done; kill $x; wait $x";
					Process.Start(new ProcessStartInfo("sh", "-c \"" + watch + "\"") { UseShellExecute = false });
					for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + number); i++)
					{
						Thread.Sleep(50);
					}
					Environment.SetEnvironmentVariable("DISPLAY", ":" + number);
					return;
				}
			}
		}
	}
}
