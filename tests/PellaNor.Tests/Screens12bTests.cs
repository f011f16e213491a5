using Alvavex.Bellavex.Api;
using BrewerUI;
using BrewerUI.Compression;
using BrewerUI.Feedback;
using BrewerUI.Utils;
using Xunit;

namespace PellaNor.Tests
{
    [Collection("Engine")]
    public class Screens12bTests : EngineTest
    {
        [Fact]
        public void FreewareFeedbackIsAskedOnceTheLimitIsExceededButNotOnTheDayItWasClosed()
        {
            var Connector = new SettingsConnector("PDF Printer");
            Connector.setProperty("other:FreewareLimitExceeded", true);
            Connector.setProperty(Constants.FreewareFeedbackLastClosingDateProperty, 0);
            Assert.True(FeedbackUtils.FreewareFeedbackNeeded(Connector));

            Connector.setProperty(Constants.FreewareFeedbackLastClosingDateProperty, DateUtils.GetDaysSince1970());
            Assert.False(FeedbackUtils.FreewareFeedbackNeeded(Connector));
            Connector.dispose();
        }

        [Fact]
        public void CompressionLevelFallsBackToThreeOnceAfterAReset()
        {
            var Connector = new SettingsConnector("PDF Printer");
            var Model = new FileCompressionViewModel(Connector);
            Model.SliderValue = 5;
            Assert.Equal(5, Model.SliderValue);

            Connector.setProperty("Settings/Compression/SliderReset", true);
            Assert.Equal(3, Model.SliderValue);
            Assert.False(Connector.getPropertyAsBool("Settings/Compression/SliderReset"));
            Model.SliderValue = 1;
            Assert.Equal(1, Model.SliderValue);
            Connector.dispose();
        }

        [Fact]
        public void ZUGFeRDErrorsPairEachErrorWithItsKind()
        {
            var Model = new ZUGFeRDErrorsViewModel("Missing buyer\r\nRounded total\nNo due date", "E\nWarning");

            Assert.Equal(new[] { "Missing buyer", "Rounded total", "No due date" }, Model.Errors.ConvertAll(E => E.Message));
            Assert.Equal(new[] { "Error", "Warning", "Error" }, Model.Errors.ConvertAll(E => E.Type.ToString()));
        }

        [Fact]
        public void FeedbackEmailMustBeOneWholeAddress()
        {
            Assert.True(EmailUtils.IsValidEmail("anna@example.com"));
            Assert.False(EmailUtils.IsValidEmail("anna@example"));
            Assert.False(EmailUtils.IsValidEmail("Anna <anna@example.com>"));
            Assert.False(EmailUtils.IsValidEmail(""));
        }

        [Fact]
        public void BellavexUploadResultKeepsAShareIdBeyondTheIntRange()
        {
            // The share's files and mail are fetched by this id after the upload.
            var Result = BellavexUploadResult.fromJson(@"{ ""folderId"": ""F1"", ""viewUser"": ""V1"", ""manageUser"": ""M1"", ""shareId"": 3000000001 }");
            Assert.Equal(3000000001L, Result.ShareId);
        }
    }
}
