using System.IO;
using System.Text;
using Xunit;

namespace Alvavex.Wrappers.Tests
{
    public class Toolbox2Tests
    {
        [Fact]
        public void ReportsThePageCountAndWritesTheOutputFile()
        {
            using (var pdf = new TestPdf())
            using (var toolbox = new AlvavexPdfToolbox2(pdf.Write("three.pdf", 3)))
            {
                string output = Path.Combine(pdf.Folder, "shapes.pdf");
                Assert.Equal(3, toolbox.GetPageCount());

                toolbox.PlotShapesToFile("", output);

                Assert.StartsWith("%PDF-", File.ReadAllText(output));
            }
        }

        [Fact]
        public void MergeInMemoryReturnsTheDocumentBytes()
        {
            using (var pdf = new TestPdf())
            {
                string first = AlvavexPdfToolbox2.EscapeInputFilename(pdf.Write("a;1.pdf", 1));
                string second = pdf.Write("b.pdf", 2);

                byte[] merged = AlvavexPdfToolbox2.MergeInMemory(new[] { first, second }, "", "", false);

                Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(merged));
            }
        }

        [Fact]
        public void ExecuteOfAMissingInputThrowsTheErrorComment()
        {
            var error = Assert.Throws<JobException>(() => new AlvavexPdfToolbox2("/nonexistent/in.pdf"));
            Assert.Equal("Input file not found: /nonexistent/in.pdf", error.Message);
            Assert.Equal(2u, error.ErrorCode);
        }
    }
}
