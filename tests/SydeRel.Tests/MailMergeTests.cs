using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Tests
{
    /// <summary>"Send letter": the merge loop over the records of the mail merge data source.</summary>
    public class MailMergeTests
    {
        [Fact]
        public void EachChosenRecordIsPrintedToThePdfPrinterUntilCancelledAndTheActiveRecordAndPrinterAreKept()
        {
            // The engine stand-in names the PDF printer that this machine plays.
            Environment.SetEnvironmentVariable("ALVAVEX_BREWER_PRINTER", "Brewer PDF");
            try
            {
                using (var host = new WordTestHost())
                {
                    Word.Document letter = host.Open(body => body.Append(WordTestHost.Paragraph("Dear customer")), "Letter.docx");
                    string source = Path.Combine(host.Folder, "Customers.csv");
                    File.WriteAllLines(source, new[] { "Name,City", "Ann,Bonn", "Ben,Kiel", "Cem,Ulm" });
                    letter.MailMerge.OpenDataSource(source);
                    Assert.True(host.AddIn.IsMailMergeReady());
                    string printer = host.Application.ActivePrinter;

                    var progress = new List<string>();
                    ThisAddIn.SendLetters(letter, 2, 3, (step, steps) => progress.Add(step + "/" + steps), () => false);

                    Assert.Equal(new[] { "Letter.docx#2 on Brewer PDF", "Letter.docx#3 on Brewer PDF" }, host.Application.PrintedJobs);
                    Assert.Equal(new[] { "1/2", "2/2" }, progress);
                    Assert.Equal(1, (int)letter.MailMerge.DataSource.ActiveRecord);
                    Assert.Equal(printer, host.Application.ActivePrinter);

                    host.Application.PrintedJobs.Clear();
                    ThisAddIn.SendLetters(letter, 1, 3, (step, steps) => { }, () => host.Application.PrintedJobs.Count == 1);
                    Assert.Equal(new[] { "Letter.docx#1 on Brewer PDF" }, host.Application.PrintedJobs);
                    Assert.Equal(printer, host.Application.ActivePrinter);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("ALVAVEX_BREWER_PRINTER", null);
            }
        }
    }
}
