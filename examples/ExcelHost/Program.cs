// Host example of the Excel add-in ValbeVio: does Excel's part and no more. It installs the
// converter's files where the add-in looks for them (a per-user folder under APPDATA), creates the
// add-in as the VSTO runtime does (its constructor, Initialize, InitializeDataBindings, the ribbon,
// FinishInitialization), loads the ribbon (GetCustomUI, the onLoad callback), opens a workbook in
// the Excel stand-in, presses a ribbon control through the callback its ribbon XML names, shuts
// the add-in down and lists the PDFs written.
// Usage: ExcelHost.exe [workbook.xlsx] [control id, default Ribbon_QuickCreatePDF]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Examples;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using ValbeVio;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string work = Path.Combine(Path.GetTempPath(), "ExcelHost");
			Directory.CreateDirectory(work);
			HostMachine.Prepare("ExcelHost");

			Excel.Application application = new Excel.Application();
			string workbook = args.Length > 0 ? Path.GetFullPath(args[0]) : SampleWorkbook(application, work);
			string controlId = args.Length > 1 ? args[1] : "Ribbon_QuickCreatePDF";

			// The VSTO runtime creates the class marked [StartupObject] through its internal constructor.
			IEntryPoint addIn = (IEntryPoint)Activator.CreateInstance(typeof(ThisAddIn), BindingFlags.Instance | BindingFlags.NonPublic, null,
				new object[] { new Microsoft.Office.Tools.Excel.ApplicationFactory(), new HostServices(application) }, null);
			addIn.Initialize();
			addIn.InitializeDataBindings();
			AddinRibbon.Ribbon ribbon = (AddinRibbon.Ribbon)addIn.CreateRibbonExtensibilityObject();
			addIn.FinishInitialization();
			if (ribbon == null)
			{
				Console.Error.WriteLine("The add-in made no ribbon.");
				return 1;
			}

			XDocument ribbonXml = XDocument.Parse(ribbon.GetCustomUI("Microsoft.Excel.Workbook"));
			Console.WriteLine("Ribbon: " + ribbonXml.Descendants().Count(e => e.Attribute("id") != null) + " controls");
			Invoke(ribbon, ribbonXml.Root.Attribute("onLoad")?.Value, new RibbonUI());

			application.Workbooks.Open(workbook);
			Console.WriteLine("Opened " + workbook);

			XElement control = ribbonXml.Descendants().FirstOrDefault(e => (string)e.Attribute("id") == controlId);
			string callback = (string)control?.Attribute("onAction");
			if (callback == null)
			{
				Console.Error.WriteLine("The ribbon has no control " + controlId + " with an onAction callback.");
				return 1;
			}
			DateTime pressed = DateTime.Now;
			Console.WriteLine("Pressing " + controlId + " (" + callback + ")");
			if (control.Name.LocalName == "toggleButton" || control.Name.LocalName == "checkBox")
			{
				HostMachine.Press(controlId, () => Invoke(ribbon, callback, new RibbonControl(controlId), true));
			}
			else
			{
				HostMachine.Press(controlId, () => Invoke(ribbon, callback, new RibbonControl(controlId)));
			}
			HostMachine.Shutdown(addIn);

			string[] pdfs = Directory.GetFiles(Path.GetTempPath(), "*.pdf", SearchOption.AllDirectories)
				.Concat(Directory.GetFiles(Path.GetDirectoryName(workbook), "*.pdf"))
				.Where(f => File.GetLastWriteTime(f) >= pressed).Distinct().ToArray();
			foreach (string pdf in pdfs)
			{
				Console.WriteLine("PDF: " + pdf + " (" + new FileInfo(pdf).Length + " bytes)");
			}
			if (pdfs.Length == 0)
			{
				Console.WriteLine("No PDF was written.");
			}
			return pdfs.Length > 0 ? 0 : 1;
		}

		/// <summary>A user's workbook: a small invoice, saved and closed.</summary>
		private static string SampleWorkbook(Excel.Application application, string folder)
		{
			Excel.Workbook workbook = application.Workbooks.Add();
			Excel.Worksheet sheet = workbook.ActiveSheet;
			sheet.Name = "Invoice";
			string[,] rows = { { "Item", "Quantity", "Price" }, { "Paper", "2", "4.5" }, { "Toner", "1", "39.9" } };
			for (int row = 0; row < rows.GetLength(0); row++)
			{
				for (int column = 0; column < rows.GetLength(1); column++)
				{
					sheet.Cells[row + 1, column + 1].Value = row == 0 || column == 0 ? (object)rows[row, column] : double.Parse(rows[row, column], System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			sheet.Cells[4, 1].Value = "Total";
			sheet.Cells[4, 3].Formula = "=B2*C2+B3*C3";
			string path = Path.Combine(folder, "Invoice.xlsx");
			workbook.SaveAs(path);
			workbook.Close(false);
			return path;
		}

		private static void Invoke(object ribbon, string callback, params object[] arguments)
		{
			if (callback == null) return;
			try
			{
				ribbon.GetType().GetMethod(callback).Invoke(ribbon, arguments);
			}
			catch (TargetInvocationException ex)
			{
				Console.Error.WriteLine(callback + " failed: " + ex.InnerException);
			}
		}

		/// <summary>What the runtime's service provider hands the add-in: Excel's Application.</summary>
		private sealed class HostServices : IServiceProvider
		{
			private readonly Excel.Application Application;
			public HostServices(Excel.Application application) { Application = application; }
			public object GetService(Type serviceType) => serviceType == typeof(Excel.Application) ? Application : null;
		}
	}
}
