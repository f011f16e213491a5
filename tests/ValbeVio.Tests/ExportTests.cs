using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

namespace ValbeVio.Tests
{
    public class ExportTests
    {
        [Fact]
        public void Export_WritesThePdfOfTheActiveSheet()
        {
            using (ExcelHost host = new ExcelHost())
            {
                host.Open(part =>
                {
                    ExcelHost.AddSheet(part, "Invoice", new[] { new object[] { "Item", "Price" }, new object[] { "Paper", 4.5 } });
                    ExcelHost.AddSheet(part, "Notes", new[] { new object[] { "Other sheet" } });
                }, "Invoice.xlsx");

                string pdf = host.AddIn.GetPDF(Path.Combine(host.Folder, "out"));

                Assert.Equal(Path.Combine(host.Folder, "out", "Invoice.pdf"), pdf);
                string text = File.ReadAllText(pdf);
                Assert.StartsWith("%PDF-", text);
                Assert.Contains("(Paper  4.5)", text);
                Assert.DoesNotContain("Other sheet", text);
            }
        }
    }
}
