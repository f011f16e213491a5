using System.Diagnostics;
using System.IO;
using BrewerUI;
using BrewerUI.BatchProgress;
using BrewerUI.Encryption;
using BrewerUI.Utils;
using Xunit;

namespace PellaNor.Tests
{
    [Collection("Engine")]
    public class BatchJobTests : EngineTest
    {
        [Fact]
        public void EncryptJobRunsToCompletedWithItsOutputFile()
        {
            string Input = Path.Combine(Folder, "report.pdf");
            File.WriteAllText(Input, "%PDF-1.4\n1 0 obj << /Type /Page >> endobj\n%%EOF\n");
            var Connector = new SettingsConnector("PDF Printer");
            var Job = new EncryptJobEntry(Connector, Input, false, "report_encrypted.pdf", "user", "owner");

            Job.Execute();

            Assert.Equal(BatchJobStatus.Completed, Job.Status);
            Assert.Equal(100, Job.Progress);
            Assert.True(File.Exists(Path.Combine(Folder, "report_encrypted.pdf")));
            Assert.Equal("user", Connector.getProperty("Settings/Crypt/UserPassword"));
            Connector.dispose();
        }

        [Fact]
        public void EncryptJobOfMissingFileEndsInErrorAndCanceledJobDoesNotRun()
        {
            var Connector = new SettingsConnector("PDF Printer");
            var Failing = new EncryptJobEntry(Connector, Path.Combine(Folder, "missing.pdf"), false, "out.pdf", "user", "owner");
            Failing.Execute();
            Assert.Equal(BatchJobStatus.Error, Failing.Status);
            Assert.False(File.Exists(Path.Combine(Folder, "out.pdf")));

            var Canceled = new EncryptJobEntry(Connector, Path.Combine(Folder, "other.pdf"), false, "other_out.pdf", "user", "owner");
            Canceled.CancelExecute();
            Canceled.Execute();
            Assert.Equal(BatchJobStatus.Canceled, Canceled.Status);
            Connector.dispose();
        }

        [Fact]
        public void RemovingAConversionWhoseConverterHasEndedDropsItsTrackFile()
        {
            var Converter = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false });
            Converter.WaitForExit();
            string TrackFile = Path.Combine(Folder, "report.track");
            File.WriteAllText(TrackFile, "{\"CurrentStep\": 2, \"AmountSteps\": 4, \"PID\": " + Converter.Id + "}");
            var Job = new ConversionJobEntry(TrackFile, Path.Combine(Folder, "report.pdf"), Path.Combine(Folder, "report.result"));
            Assert.Equal(50, Job.GetProgress());

            new BatchProgressViewModel().RemoveCommand.Execute(Job);

            Assert.False(File.Exists(TrackFile));
        }
    }
}
