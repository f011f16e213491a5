using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using App.PrintService;
using Resources;
using Xunit;

namespace PrintService.Tests
{
	public class ListenerTests
	{
		// the service as Program starts it, on a free loopback port
		static Listener Start(out string prefix)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			prefix = "http://127.0.0.1:" + port + "/";
			var listener = new Listener(prefix, new PingHandler(), new LaunchHandler(), new PrintHandler());
			listener.Start();
			return listener;
		}

		static HttpWebResponse Send(string url, string method)
		{
			var request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = method;
			try { return (HttpWebResponse)request.GetResponse(); }
			catch (WebException e) when (e.Response != null) { return (HttpWebResponse)e.Response; }
		}

		static string Body(HttpWebResponse response)
		{
			using (var reader = new StreamReader(response.GetResponseStream()))
				return reader.ReadToEnd();
		}

		[Fact]
		public void PingAnswersUnderItsLabel()
		{
			using (Start(out string prefix))
			using (var ping = Send(prefix + new PingHandler().GetLabel(), "GET"))
			{
				Assert.Equal(HttpStatusCode.OK, ping.StatusCode);
				Assert.Equal(StringTable.GetText202(), Body(ping));
			}
		}

		[Fact]
		public void LaunchStartsTheEngineProgramOfTheEngineFolder()
		{
			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			string folder = Path.Combine(root, StringTable.GetText144(), StringTable.GetText145());
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, StringTable.GetText146()), "");
			string program = Path.Combine(folder, StringTable.GetText151());
			File.WriteAllText(program, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/launched\"\n");
			Process.Start("chmod", "+x " + program).WaitForExit();
			Environment.SetEnvironmentVariable(StringTable.GetText143(), root);

			using (Start(out string prefix))
			using (var launch = Send(prefix + new LaunchHandler().GetLabel(), StringTable.GetText195()))
				Assert.Equal(HttpStatusCode.OK, launch.StatusCode);

			string launched = Path.Combine(folder, "launched");
			for (int wait = 0; wait < 100 && !File.Exists(launched); wait++)
				Thread.Sleep(100);
			Assert.Equal(StringTable.GetText197(), File.ReadAllText(launched).Trim());
			Directory.Delete(root, true);
		}

		[Fact]
		public void PrintRunsUpToTheLicenceWhichStaysInForce()
		{
			// where Logger puts its file
			string name = Guid.NewGuid() + ".log";
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + StringTable.GetText133();
			string log = folder + StringTable.GetText132() + name;
			Logger.Initialize(name);
			using (Start(out string prefix))
			{
				var request = (HttpWebRequest)WebRequest.Create(prefix + new PrintHandler().GetLabel());
				request.Method = StringTable.GetText195();
				using (var body = new StreamWriter(request.GetRequestStream()))
					body.Write(PrintRequestTests.Json("<p>form</p>", "order"));
				using (var response = (HttpWebResponse)request.GetResponse())
					Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				for (int wait = 0; wait < 100 && !File.ReadAllText(log).Contains("LicenseProvider"); wait++)
					Thread.Sleep(100);
			}
			Logger.ClearFileName();
			string text = File.ReadAllText(log);
			File.Delete(log);
			Directory.Delete(folder);
			Assert.Contains("FormatException", text);
			Assert.Contains("LicenseProvider.LicenseCompany", text);
		}

		[Fact]
		public void RefusedMethodsAndUnknownRoutesGetErrors()
		{
			using (Start(out string prefix))
			{
				using (var refused = Send(prefix + new PrintHandler().GetLabel(), "GET"))
				{
					Assert.Equal(HttpStatusCode.MethodNotAllowed, refused.StatusCode);
					Assert.Contains(StringTable.GetText200(), Body(refused));
				}

				using (var preflight = Send(prefix + new PrintHandler().GetLabel(), StringTable.GetText196()))
				{
					Assert.Equal(HttpStatusCode.OK, preflight.StatusCode);
					Assert.Equal(StringTable.GetText198(), preflight.Headers[StringTable.GetText134()]);
				}

				using (var unknown = Send(prefix + "unknown", "GET"))
				{
					Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
					Assert.Contains("/unknown", Body(unknown));
				}
			}
		}
	}
}
