using System.IO;
using Alvavex.Wrappers.BrewerApi;
using Xunit;

// The engine stand-in is reached through one process-wide kernel32 shim: the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Alvavex.Wrappers.Tests
{
    using AlvavexProperty = Alvavex.Wrappers.BrewerApi.AlvavexProperty;

    public class BrewerApiJobTests
    {
        /// <summary>An array element type of the setElement/getElement shape (004, 009).</summary>
        public class ElementAlias : ArrayBase
        {
            public string Name;
            internal override void setElement(string path, string value) { Name = value; }
        }

        /// <summary>An array element type of the SetField/GetField shape (006).</summary>
        public class FieldAlias : ArrayBase
        {
            public string Name;
            internal override void SetField(string propertyName, string propertyValue) { Name = propertyValue; }
        }

        [Fact]
        public void PrintWritesTheOutputAndPropertiesReadBack()
        {
            using (var pdf = new TestPdf())
            using (var job = new AlvavexPdfbrewerApiJob(0))
            {
                string output = Path.Combine(pdf.Folder, "out.pdf");
                job.setProperty(AlvavexProperty.InputFilename, pdf.Write("in.pdf", 2));
                job.setProperty(AlvavexProperty.OutputFilename, output);
                job.setSubProperty(AlvavexProperty.Statistics, AlvavexProperty.Author, "Ann");
                string longText = new string('x', 3000);
                job.setProperty(AlvavexProperty.Subject, longText);

                Assert.True(job.start());
                Assert.True(job.print());
                Assert.True(job.waitFor());

                Assert.Equal(output, job.getProperty(AlvavexProperty.OutputFilename));
                Assert.True(File.Exists(output));
                Assert.Equal(2L, job.getPropertyAsLong(AlvavexProperty.PageCount));
                Assert.Equal("Ann", job.getProperty("Statistics.Author"));
                Assert.Equal(longText, job.getProperty(AlvavexProperty.Subject));
            }
        }

        [Fact]
        public void FormfieldSettingsAreReadUnderTheAddinSection()
        {
            using (var job = new AlvavexPdfbrewerApiJob(0))
            {
                job.setProperty("Addin/FormfieldUseAutoTextHeight", "1");
                Assert.True(job.getPropertyAsBool(AlvavexProperty.FormfieldUseAutoTextHeight));
            }
        }

        [Fact]
        public void ArrayElementsReachEitherAccessorName()
        {
            using (var job = new AlvavexPdfbrewerApiJob(0))
            {
                job.setProperty("Addin/InvoiceAliases.count", "2");
                job.setProperty("Addin/InvoiceAliases.0.Name", "first");
                job.setProperty("Addin/InvoiceAliases.1.Name", "second");

                var elements = job.getPropertyAsArray<ElementAlias>(AlvavexProperty.InvoiceAliases, "Name");
                var fields = job.getPropertyAsArray<FieldAlias>(AlvavexProperty.InvoiceAliases, "Name");

                Assert.Equal(new[] { "first", "second" }, elements.ConvertAll(e => e.Name));
                Assert.Equal(new[] { "first", "second" }, fields.ConvertAll(e => e.Name));
            }
        }

        [Fact]
        public void FailingCallThrowsTheEngineErrorText()
        {
            using (var job = new AlvavexPdfbrewerApiJob(0))
            {
                var error = Assert.Throws<JobException>(() => job.setProperty("", "x"));
                Assert.Equal("The property name is empty.", error.Message);
                Assert.Equal(87u, error.ErrorCode);
            }
        }

        [Fact]
        public void PrintOfAMissingInputFailsWithItsErrorCode()
        {
            using (var job = new AlvavexPdfbrewerApiJob(0))
            {
                job.setProperty(AlvavexProperty.InputFilename, "/nonexistent/in.pdf");
                Assert.False(job.print());
                Assert.Equal(2, job.getError());
            }
        }
    }
}
