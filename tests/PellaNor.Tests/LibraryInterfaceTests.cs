using System.ComponentModel;
using System.IO;
using BrewerUI;
using Xunit;

namespace PellaNor.Tests
{
    /// <summary>
    /// The engine's entry points, called as the engine calls them. Under Mono only those that need
    /// no WPF run: LocalizationManager and InvokerManager hold WPF-typed fields and do not load.
    /// </summary>
    [Collection("Engine")]
    public class LibraryInterfaceTests : EngineTest
    {
        [Fact]
        public void IsLockedTellsAHeldFileFromAFreeOne()
        {
            string Document = Path.Combine(Folder, "report.pdf");
            File.WriteAllText(Document, "%PDF-1.4");

            Assert.Equal("0", LibraryInterface.isLocked(Document));
            using (new FileStream(Document, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.Equal("1", LibraryInterface.isLocked(Document));
            }
        }

        [Fact]
        public void ContextMenuConversionsAreCountedInTheEngine()
        {
            var Connector = new SettingsConnector("PDF Printer");

            Assert.True(LibraryInterface.uiTrackCtxMenuConversion(Connector.Job, "ContextMenu"));
            Assert.True(LibraryInterface.uiTrackCtxMenuConversion(Connector.Job, "ContextMenu"));

            Assert.Equal("2", Connector.getProperty("Statistics/All/ContextMenu"));
            Connector.dispose();
        }

        [Fact]
        public void EngineProgressReachesTheRunningConversion()
        {
            var Worker = new BackgroundWorker { WorkerReportsProgress = true };
            ProgressChangedEventArgs Reported = null;
            Worker.ProgressChanged += (Sender, Args) => Reported = Args;
            BrewerUi.GetBrewerUi().BackgroundWorker = Worker;
            try
            {
                LibraryInterface.notifyProgress(3, 4f, "page 3");
            }
            finally
            {
                BrewerUi.GetBrewerUi().BackgroundWorker = null;
            }

            Assert.Equal(75, Reported.ProgressPercentage);
            Assert.Equal("page 3", Reported.UserState);
        }
    }
}
