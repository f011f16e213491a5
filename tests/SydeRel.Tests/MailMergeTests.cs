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
        public void EachChosenRecordIsPrintedUntilCancelledAndTheActiveRecordIsKept()
        {
            using (var host = new WordTestHost())
            {
                Word.Document letter = host.Open(body => body.Append(WordTestHost.Paragraph("Dear customer")), "Letter.docx");
                string source = Path.Combine(host.Folder, "Customers.csv");
                File.WriteAllLines(source, new[] { "Name,City", "Ann,Bonn", "Ben,Kiel", "Cem,Ulm" });
                letter.MailMerge.OpenDataSource(source);
                Assert.True(host.AddIn.IsMailMergeReady());

                var progress = new List<string>();
                ThisAddIn.SendLetters(letter, 2, 3, (step, steps) => progress.Add(step + "/" + steps), () => false);

                Assert.Equal(new[] { "Letter.docx#2", "Letter.docx#3" }, host.Application.PrintedJobs);
                Assert.Equal(new[] { "1/2", "2/2" }, progress);
                Assert.Equal(1, letter.MailMerge.DataSource.ActiveRecord);

                host.Application.PrintedJobs.Clear();
                ThisAddIn.SendLetters(letter, 1, 3, (step, steps) => { }, () => host.Application.PrintedJobs.Count == 1);
                Assert.Equal(new[] { "Letter.docx#1" }, host.Application.PrintedJobs);
            }
        }
    }
}
