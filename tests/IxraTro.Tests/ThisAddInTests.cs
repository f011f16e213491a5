using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxraTro;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Xunit;

public class ThisAddInTests
{
    static ThisAddInTests()
    {
        // Windows gives every process APPDATA; the settings and ribbon utilities read it.
        if (Environment.GetEnvironmentVariable("APPDATA") == null)
            Environment.SetEnvironmentVariable("APPDATA", Path.Combine(Path.GetTempPath(), "IxraTro.Tests.AppData"));
    }

    private sealed class Host : IServiceProvider
    {
        public readonly Application Application = new Application();
        public object GetService(Type ServiceType) => ServiceType == typeof(Application) ? Application : null;
    }

    /// <summary>Starts the add-in as VSTO does, with two mails selected in Outlook.</summary>
    private static ThisAddIn StartWithTwoMails()
    {
        var Outlook = new Host();
        foreach (string To in new[] { "Ann Lee", "Bob Ray" })
        {
            var Mail = new MailItem { Subject = "Quarterly report", SenderName = "Cy Dee", SenderEmailAddress = "cy@example.com", Body = "Figures attached." };
            Mail.Recipients.Add(To).Address = To.Split(' ')[0].ToLower() + "@example.com";
            Outlook.Application.ActiveExplorer().Selection.Add(Mail);
        }
        Outlook.Application.ActiveExplorer().Selection.Add(new object());

        var AddIn = new ThisAddIn(new Factory(), Outlook);
        IEntryPoint Entry = AddIn;
        Entry.Initialize();
        Entry.InitializeDataBindings();
        Entry.FinishInitialization();
        Entry.CreateRibbonExtensibilityObject();
        return AddIn;
    }

    private static string NewFolder()
    {
        string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Folder);
        return Folder;
    }

    [Fact]
    public void CreatePdf_TwoSelectedMails_BothReachTheJoinedPdf()
    {
        ThisAddIn AddIn = StartWithTwoMails();
        string TempPath = NewFolder();
        var Steps = new List<string>();
        var Pdfs = new List<string>();

        // What the batch window's worker runs, then what GetPDF hands to the pipeline's merge (pdftk, not here).
        AddIn.ConvertMails(AddIn.GetSelectedItems(), TempPath, Pdfs, (Current, Total) => Steps.Add(Current + "/" + Total), () => false);
        var Joined = AddIn.JoinPdfs(Pdfs, TempPath);

        Assert.Equal(new[] { "1/2", "2/2" }, Steps);
        Assert.Equal(new[] { Path.Combine(TempPath, "Quarterly report.pdf"), Path.Combine(TempPath, "Quarterly report (2).pdf") }, Joined.ExportedDocumentsToMerge);
        Assert.All(Joined.ExportedDocumentsToMerge, Pdf => Assert.StartsWith("%PDF", File.ReadAllText(Pdf)));
        Assert.Equal("Quarterly report.pdf", Path.GetFileName(Joined.ExportedDocument));
        Assert.DoesNotContain(Joined.ExportedDocument, Joined.ExportedDocumentsToMerge);
        Assert.True(Directory.Exists(Path.GetDirectoryName(Joined.ExportedDocument)));
    }

    [Fact]
    public void ConvertMails_StopsWhenTheBatchWindowCloses()
    {
        ThisAddIn AddIn = StartWithTwoMails();
        var Pdfs = new List<string>();

        AddIn.ConvertMails(AddIn.GetSelectedItems(), NewFolder(), Pdfs, (Current, Total) => { }, () => Pdfs.Count == 1);

        Assert.Single(Pdfs);
    }

    [Fact]
    public void PrepareMail_SavesHtmlWithSenderAndRecipients()
    {
        ThisAddIn AddIn = StartWithTwoMails();
        var Mail = new MailItem { Subject = "Q1/Q2 plan", SenderName = "Cy Dee", SenderEmailAddress = "cy@example.com" };
        Mail.Recipients.Add("Ann Lee").Address = "ann@example.com";
        Mail.Recipients.Add("bob@example.com").Type = (int)OlMailRecipientType.olBCC;

        PreparedMailItem Prepared = AddIn.PrepareMail(OutlookAddinFactory.Build(Mail), NewFolder());

        Assert.Equal("Q1_Q2 plan.htm", Path.GetFileName(Prepared.HtmlPath));
        Assert.Contains("<span>Ann Lee</span>", File.ReadAllText(Prepared.HtmlPath));
        Assert.Equal("Cy Dee <cy@example.com>", Prepared.Sender.ToString());
        Assert.Equal(new[] { "Recipient Ann Lee <ann@example.com>", "BCC bob@example.com <bob@example.com>" },
            Prepared.Recipients.Select(R => R.Type + " " + R));
    }
}
