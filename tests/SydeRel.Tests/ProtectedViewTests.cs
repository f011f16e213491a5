using System.IO;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Tests
{
    /// <summary>
    /// A file open in protected view: the ribbon's document controls are disabled and the
    /// e-invoice wizard counts as active, as in Excel (Word raises for its active protected view
    /// window when none is open).
    /// </summary>
    public class ProtectedViewTests
    {
        [Fact]
        public void AProtectedViewWindowDisablesTheDocumentControlsUntilItCloses()
        {
            using (var host = new WordTestHost())
            {
                host.Open(body => body.Append(WordTestHost.Paragraph("Invoice")));
                Assert.False(host.AddIn.IsProtectedView());
                Assert.False(host.AddIn.IsWizardActive());
                Assert.True(host.Enabled("Ribbon_CreatePDF"));
                Assert.True(host.Enabled("Ribbon_FetchLettersButton"));

                string mailed = Path.Combine(host.Folder, "Mailed.docx");
                File.WriteAllBytes(mailed, new byte[0]);
                Word.ProtectedViewWindow window = host.Application.ProtectedViewWindows.Open(mailed);

                Assert.True(host.AddIn.IsProtectedView());
                Assert.True(host.AddIn.IsWizardActive());
                Assert.False(host.Enabled("Ribbon_CreatePDF"));
                Assert.False(host.Enabled("Ribbon_FetchLettersButton"));
                Assert.False(host.Enabled("Ribbon_EInvoicesToggle"));

                window.Close();
                Assert.True(host.Enabled("Ribbon_CreatePDF"));
            }
        }
    }
}
