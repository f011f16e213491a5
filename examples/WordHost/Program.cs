// Host example of the Word add-in SydeRel: does Word's part and no more. It installs the
// converter's files where the add-in looks for them (a per-user folder under APPDATA), creates the
// add-in as the VSTO runtime does (its constructor, Initialize, InitializeDataBindings, the ribbon,
// FinishInitialization), loads the ribbon (GetCustomUI, the onLoad callback), opens a document in
// the Word stand-in, presses the ribbon's form-field buttons (check box, edit box, signature),
// shows the form the add-in exports from them, presses the form-field toggle and the create-PDF
// control, shuts the add-in down and lists the PDFs written. Where the ribbon is not made, the
// example asks the add-in for what its buttons ask of it; where the export writes nothing (under
// Mono it stops at its WPF progress dialog), it shows the PDF that Word exports for the engine.
// Run it under xvfb-run (the add-in's start enables WinForms visual styles).
// Usage: WordHost.exe [document.docx] [control id, default Ribbon_QuickCreatePDF]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using AddinRibbon.BrewerSettings;
using AddinRibbon;
using AddinRibbon.Interfaces;
using Examples;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using SydeRel;
using Word = Microsoft.Office.Interop.Word;

namespace WordHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string work = Path.Combine(Path.GetTempPath(), "WordHost");
			Directory.CreateDirectory(work);
			HostMachine.Prepare("WordHost");

			Word.Application application = new Word.Application();
			string document = args.Length > 0 ? Path.GetFullPath(args[0]) : SampleDocument(application, work);
			string controlId = args.Length > 1 ? args[1] : "Ribbon_QuickCreatePDF";

			// The VSTO runtime creates the class marked [StartupObject] through its internal constructor.
			IEntryPoint addIn = (IEntryPoint)Activator.CreateInstance(typeof(ThisAddIn), BindingFlags.Instance | BindingFlags.NonPublic, null,
				new object[] { new Microsoft.Office.Tools.Word.ApplicationFactory(), new HostServices(application) }, null);
			addIn.Initialize();
			addIn.InitializeDataBindings();
			AddinRibbon.Ribbon ribbon = (AddinRibbon.Ribbon)addIn.CreateRibbonExtensibilityObject();
			addIn.FinishInitialization();
			XDocument ribbonXml = null;
			if (ribbon != null)
			{
				ribbonXml = XDocument.Parse(ribbon.GetCustomUI("Microsoft.Word.Document"));
				Console.WriteLine("Ribbon: " + ribbonXml.Descendants().Count(e => e.Attribute("id") != null) + " controls");
				Invoke(ribbon, ribbonXml.Root.Attribute("onLoad")?.Value, new RibbonUI());
			}
			else
			{
				Console.WriteLine("The add-in made no ribbon (AddinRibbon.Ribbon needs WPF, which Mono lacks): "
					+ "the buttons' work is asked of the add-in the way the ribbon's callbacks ask it.");
			}

			Word.Document opened = application.Documents.Open(document);
			Console.WriteLine("Opened " + document);

			// The user puts the cursor at the end of the first paragraph and adds three fields.
			opened.Paragraphs[1].Range.Select();
			application.Selection.Collapse(0);
			var fields = new[] { Tuple.Create("Ribbon_CheckBoxControl", FormField.CheckBox), Tuple.Create("Ribbon_EditBoxControl", FormField.EditBox), Tuple.Create("Ribbon_SignatureControl", FormField.Signature) };
			foreach (var field in fields)
			{
				if (ribbon != null) Press(ribbon, ribbonXml, field.Item1);
				else ((IFormFieldsHandler)addIn).AddFormField(field.Item2);
			}
			var form = ((IFormFieldsHandler)addIn).ExportFormFields(CheckBoxStyle.Check);
			Console.WriteLine("Form fields: " + form.Item1.ToString());
			Console.WriteLine("Redact: " + form.Item2.ToString());

			DateTime pressed = DateTime.Now;
			if (ribbon != null)
			{
				Press(ribbon, ribbonXml, "Ribbon_FormFieldsToggle");
				if (!Press(ribbon, ribbonXml, controlId))
				{
					return 1;
				}
			}
			if (!NewPdfs(document, pressed).Any())
			{
				// Under Mono the export stops at its first progress dialog (WPF): what the add-in
				// hands the engine is then asked of it directly.
				Console.WriteLine("The export wrote no PDF here (its progress dialogs need WPF); Word's PDF for the engine:");
				Console.WriteLine("Word exported " + ((IAlvavexPdfBrewerAddIn)addIn).GetPDF(Path.Combine(work, "brewer")));
			}
			HostMachine.Shutdown(addIn);

			string[] pdfs = NewPdfs(document, pressed);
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

		/// <summary>The PDFs written since the given time, in the temp folders or beside the document.</summary>
		private static string[] NewPdfs(string document, DateTime since)
		{
			return Directory.GetFiles(Path.GetTempPath(), "*.pdf", SearchOption.AllDirectories)
				.Concat(Directory.GetFiles(Path.GetDirectoryName(document), "*.pdf"))
				.Where(f => File.GetLastWriteTime(f) >= since).Distinct().ToArray();
		}

		/// <summary>Presses a ribbon control through the callback its ribbon XML names.</summary>
		private static bool Press(AddinRibbon.Ribbon ribbon, XDocument ribbonXml, string controlId)
		{
			XElement control = ribbonXml.Descendants().FirstOrDefault(e => (string)e.Attribute("id") == controlId);
			string callback = (string)control?.Attribute("onAction");
			if (callback == null)
			{
				Console.Error.WriteLine("The ribbon has no control " + controlId + " with an onAction callback.");
				return false;
			}
			Console.WriteLine("Pressing " + controlId + " (" + callback + ")");
			if (control.Name.LocalName == "toggleButton" || control.Name.LocalName == "checkBox")
			{
				Invoke(ribbon, callback, new RibbonControl(controlId), true);
			}
			else
			{
				Invoke(ribbon, callback, new RibbonControl(controlId));
			}
			return true;
		}

		/// <summary>A user's letter: a heading and two paragraphs, saved and closed.</summary>
		private static string SampleDocument(Word.Application application, string folder)
		{
			Word.Document document = application.Documents.Add();
			document.Content.Text = "Order form\rPlease tick the box, enter your name and sign.\rThank you.";
			document.Paragraphs[1].OutlineLevel = Word.WdOutlineLevel.wdOutlineLevel1;
			string path = Path.Combine(folder, "OrderForm.docx");
			document.SaveAs2(path);
			document.Close(false);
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

		/// <summary>What the runtime's service provider hands the add-in: Word's Application.</summary>
		private sealed class HostServices : IServiceProvider
		{
			private readonly Word.Application Application;
			public HostServices(Word.Application application) { Application = application; }
			public object GetService(Type serviceType) => serviceType == typeof(Word.Application) ? Application : null;
		}
	}
}
