/*
 * Plays Outlook for the Outlook add-in, and no more: lays down the host machine
 * (../HostMachine.cs), starts the add-in as the VSTO runtime does, asks it for its ribbon (GetCustomUI,
 * onLoad), selects two mails in the Outlook stand-in and presses "create PDF" through the ribbon
 * callback. The export runs inside WPF progress windows, which do not run under Mono; so the
 * example then runs what those windows' worker runs (the add-in's batch loop) and prints the PDFs
 * the engine wrote. Usage: OutlookHost.exe [output folder]
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxraTro;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace OutlookHost
{
    internal static class Program
    {
        private sealed class Host : IServiceProvider
        {
            public readonly Application Application = new Application();
            public object GetService(Type ServiceType) => ServiceType == typeof(Application) ? Application : null;
        }

        private static int Main(string[] args)
        {
            Examples.HostMachine.Prepare("OutlookHost");
            string Output = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "OutlookHost"));
            Directory.CreateDirectory(Output);

            var Outlook = new Host();
            var First = new MailItem { Subject = "Quarterly report", SenderName = "Cy Dee", SenderEmailAddress = "cy@example.com", Body = "The figures are in.\nRegards, Cy" };
            First.Recipients.Add("Ann Lee").Address = "ann@example.com";
            var Second = new MailItem { Subject = "Re: Quarterly report", SenderName = "Ann Lee", SenderEmailAddress = "ann@example.com", BodyFormat = OlBodyFormat.olFormatHTML, HTMLBody = "<html><body><p>Thanks, <b>Cy</b>.</p></body></html>" };
            Second.Recipients.Add("Cy Dee").Address = "cy@example.com";
            Second.Recipients.Add("Bob Ray").Type = (int)OlMailRecipientType.olCC;

            // The VSTO runtime: create, initialize, start, then Outlook asks for the ribbon.
            var AddIn = new ThisAddIn(new Factory(), Outlook);
            IEntryPoint Entry = AddIn;
            Entry.Initialize();
            Entry.InitializeDataBindings();
            Entry.FinishInitialization();
            var Ribbon = (AddinRibbon.Ribbon)Entry.CreateRibbonExtensibilityObject();
            Console.WriteLine("Ribbon XML: " + Ribbon.GetCustomUI("Microsoft.Outlook.Explorer").Length + " characters");
            Ribbon.RibbonLoad(new Examples.RibbonUI());

            // The user selects the two mails and presses "create PDF".
            Outlook.Application.ActiveExplorer().Selection.Add(First);
            Outlook.Application.ActiveExplorer().Selection.Add(Second);
            Examples.HostMachine.Press("Create PDF", () => Ribbon.CreatePDFPress(new Examples.RibbonControl("Ribbon_CreatePDF"), true));
            var Pdfs = new List<string>();
            AddIn.ConvertMails(AddIn.GetSelectedItems(), Output, Pdfs,
                (Current, Total) => Console.WriteLine("Converting mail {0} of {1}", Current, Total), () => false);
            foreach (string Pdf in Pdfs)
                Console.WriteLine("PDF: " + Pdf + " (" + new FileInfo(Pdf).Length + " bytes)");

            return Examples.HostMachine.Shutdown(Entry) && Pdfs.Count == 2 ? 0 : 1;
        }
    }
}
