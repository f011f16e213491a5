using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DorsaNia.Tests
{
	/// <summary>
	/// The add-in's Initialize turns on WinForms visual styles, which under Mono needs an X display:
	/// when none is set, a private Xvfb is started for the test run and stopped when it ends.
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
					Process server = Process.Start(new ProcessStartInfo("Xvfb", ":" + number + " -nolisten tcp") { UseShellExecute = false, RedirectStandardError = true });
					AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch { } };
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
