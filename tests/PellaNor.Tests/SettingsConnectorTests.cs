using System;
using System.Collections.ObjectModel;
using System.Linq;
using BrewerUI;
using Xunit;

namespace PellaNor.Tests
{
    [Collection("Engine")]
    public class SettingsConnectorTests : EngineTest
    {
        private class FileEntry : ArrayBase
        {
            public string File;

            internal override void setElement(string path, string value) => File = value;

            internal override string getElement(string name) => File;
        }

        [Fact]
        public void JobValueOverridesProfileOnlyOnceSetOnTheJob()
        {
            var Connector = new SettingsConnector("PDF Printer");
            Connector.setProperty("Profiles/p/Configuration/DestinationDirectory", "/profile");

            Assert.Equal("/profile", Connector.getJobProperty("p", "DestinationDirectory"));
            Connector.setProperty("Job/Configuration/DestinationDirectory", "/job");
            Assert.Equal("/job", Connector.getJobProperty("p", "DestinationDirectory"));

            var Other = new SettingsConnector("PDF Printer");
            Assert.Equal("/profile", Other.getJobProperty("p", "DestinationDirectory"));
            Other.dispose();
            Connector.dispose();
        }

        [Fact]
        public void ShorterArrayReplacesTheWholeOldOne()
        {
            var Connector = new SettingsConnector("PDF Printer");
            var Model = new SettingsModel(Connector, "Profiles/p/Configuration");
            Model.SetPropertyArray("CoverFilesList", new ObservableCollection<FileEntry>(new[] { "a.pdf", "b.pdf", "c.pdf" }.Select(F => new FileEntry { File = F })), new[] { "File" });
            Model.SetPropertyArray("CoverFilesList", new ObservableCollection<FileEntry> { new FileEntry { File = "d.pdf" } }, new[] { "File" });

            var Read = Model.GetPropertyArray<FileEntry>("CoverFilesList", null, new[] { "File" });
            Assert.Equal(new[] { "d.pdf" }, Read.Select(E => E.File));
            Assert.Equal(new[] { "d.pdf" }, Connector.getJobPropertyArray<FileEntry>("p", "CoverFilesList", true, "File").Select(E => E.File));
            Connector.dispose();
        }

        [Fact]
        public void OverwriteOptionChosenByPositionIsTheActionTheSaveWorkflowReads()
        {
            var Connector = new SettingsConnector("PDF Printer");
            var Options = Connector.OverWritingOptions;

            Assert.Equal(Enum.GetValues(typeof(FileExists)).Length, Options.Count);
            for (int I = 0; I < Options.Count; I++)
            {
                // The save page stores the chosen position as FileExistsAction.
                Connector.setProperty("Profiles/p/Configuration/FileExistsAction", I);
                Assert.Equal((FileExists)Options[I].OptionValue, Connector.getJobPropertyAsEnum<FileExists>("p", "FileExistsAction"));
            }
            Connector.dispose();
        }

        [Fact]
        public void PrintersListTheInstalledPdfPrinterByName()
        {
            var Connector = new SettingsConnector("PDF Printer");
            Assert.Empty(Connector.Printers);
            Environment.SetEnvironmentVariable("ALVAVEX_BREWER_PRINTER", "Brewer PDF");
            try
            {
                var Printer = Assert.Single(Connector.Printers);
                Assert.Equal("Brewer PDF", Printer.NameString);
                Assert.Equal(1, BrewerUI.Utils.Printers.BrewerPrinterCount());
            }
            finally
            {
                Environment.SetEnvironmentVariable("ALVAVEX_BREWER_PRINTER", null);
                Connector.dispose();
            }
        }

        [Fact]
        public void ValueLongerThanTheBufferComesBackWhole()
        {
            var Connector = new SettingsConnector("PDF Printer");
            string Long = new string('x', 3000) + "end";
            Assert.True(Connector.setProperty("Job/Configuration/MailSubject", Long));
            Assert.Equal(Long, Connector.getProperty("Job/Configuration/MailSubject"));
            Connector.dispose();
        }
    }
}
