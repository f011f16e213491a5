using System;
using Xunit;

namespace Alvavex.Wrappers.Tests
{
    public class TextToolboxTests
    {
        [Fact]
        public void SubPropertyRoundTripsAndExecuteRuns()
        {
            using (var pdf = new TestPdf())
            using (var job = new TextToolboxJob())
            {
                job.SetProperty(TextToolboxProperty.InputFilename, pdf.Write("letter.pdf", 1));
                job.SetProperty(TextToolboxProperty.AddressRecognition, TextToolboxProperty.Output, "json");

                job.Execute();

                Assert.Equal("json", job.GetProperty(TextToolboxProperty.AddressRecognition, TextToolboxProperty.Output));
                Assert.Equal("json", job.GetProperty("AddressRecognition_Output"));
            }
        }

        [Fact]
        public void ExecuteOfAMissingInputThrowsWithTheCode()
        {
            using (var job = new TextToolboxJob())
            {
                job.SetProperty(TextToolboxProperty.InputFilename, "/nonexistent/letter.pdf");
                var error = Assert.Throws<Exception>(() => job.Execute());
                Assert.Equal(string.Format(Localization.TEXT_TOOLBOX_ERROR_EXECUTE, 2), error.Message);
            }
        }
    }
}
