/*
 * Start of the print service: it listens on the address of the ListenPrefix setting (this
 * machine by default) until it is stopped with Ctrl+C.
 */
using System;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Threading;

[assembly: InternalsVisibleTo("PrintService.Tests")]

namespace App.PrintService
{
	static class Program
	{
		const string DefaultPrefix = "http://127.0.0.1:8731/";

		static void Main()
		{
			string prefix = ConfigurationManager.AppSettings["ListenPrefix"] ?? DefaultPrefix;
			Logger.Initialize("PrintService.log");
			Logger.TrimLog();
			using (var stop = new ManualResetEvent(false))
			using (var listener = new Listener(prefix, new PingHandler(), new LaunchHandler(), new PrintHandler()))
			{
				Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
				listener.Start();
				Console.WriteLine("Listening on " + prefix);
				stop.WaitOne();
			}
		}
	}
}
