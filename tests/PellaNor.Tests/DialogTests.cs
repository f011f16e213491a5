using System;
using System.IO;
using System.Windows.Threading;
using Alvavex.Bellavex.Api;
using BrewerUI;
using BrewerUI.Bellavex;
using BrewerUI.Utils;
using Xunit;
using FileExists = Alvavex.UI.FileExists;

namespace PellaNor.Tests
{
    [Collection("Engine")]
    public class DialogTests : EngineTest
    {
        [Fact]
        public void ExistingFileTakesTheActionChosenAmongThoseTheOutputAllows()
        {
            string Existing = Path.Combine(Folder, "report.pdf");
            File.WriteAllText(Existing, "%PDF-1.4");
            FileExists[] Offered = null;

            Assert.True(BrewerUI.SaveFileDialog.ChooseAction(Existing, true, Actions => { Offered = Actions; return FileExists.Prepend; }, out FileExists Action));
            Assert.Equal(FileExists.Prepend, Action);
            Assert.Equal(new[] { FileExists.Overwrite, FileExists.Append, FileExists.Prepend, FileExists.Rename }, Offered);

            Assert.True(BrewerUI.SaveFileDialog.ChooseAction(Existing, false, Actions => { Offered = Actions; return FileExists.Rename; }, out Action));
            Assert.Equal(FileExists.Rename, Action);
            Assert.Equal(new[] { FileExists.Overwrite, FileExists.Rename }, Offered);

            Assert.False(BrewerUI.SaveFileDialog.ChooseAction(Existing, true, Actions => null, out Action));
        }

        [Fact]
        public void NewFileIsWrittenWithoutAQuestion()
        {
            Assert.True(BrewerUI.SaveFileDialog.ChooseAction(Path.Combine(Folder, "new.pdf"), true, Actions => throw new InvalidOperationException(), out FileExists Action));
            Assert.Equal(FileExists.Overwrite, Action);
        }

        [Fact]
        public void BellavexUploadUsesTheSettingsAddressWhenTheRedirectFails()
        {
            var Connector = new SettingsConnector("PDF Printer");
            Connector.setProperty(BrewerUi.BellavexAddressSetting, "http://localhost:8080/");
            // As the upload window builds it from the address the facade passes.
            var Address = new Lazy<string>(() => URLProxyUtils.GetRedirectedAddress("bellavex", Connector.getProperty(BrewerUi.BellavexAddressSetting)));
            var Model = new BellavexUploadViewModel(Address, Dispatcher.CurrentDispatcher);

            Assert.Equal("http://localhost:8080/", Model.BellavexAddress.Value);
            Assert.Same(Dispatcher.CurrentDispatcher, Model.Dispatcher);
            Assert.NotNull(new BellavexProcessor(Model.BellavexAddress.Value));
            Connector.dispose();
        }

        [Fact]
        public void BellavexCodeRefusedByTheServiceShowsItsMessage()
        {
            var Model = new BellavexUploadViewModel(new Lazy<string>(() => ""), Dispatcher.CurrentDispatcher) { CodeText = "taken" };
            Assert.Null(Model.Error);

            Model.AddKnownInvalidCode("taken", "The code is in use.");
            Assert.Equal("The code is in use.", Model.Error);
            Model.CodeText = "free";
            Assert.Null(Model[nameof(Model.CodeText)]);
        }
    }
}
