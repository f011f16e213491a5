using System.Collections.Generic;
using BrewerUI;
using BrewerUI.Utils;
using Xunit;

namespace PellaNor.Tests
{
    /// <summary>
    /// The rules of the profile editor's screens that run without WPF. The card view models all
    /// implement ICard, whose View is a WPF UserControl, so Mono cannot load them: the security
    /// page's view model and the PDF-version rules it checks are what runs here.
    /// </summary>
    [Collection("Engine")]
    public class Screens12aTests : EngineTest
    {
        [Fact]
        public void SecuritySettingsAreWrittenToTheProfileUnderTheNamesTheSaveWorkflowReads()
        {
            var Manager = new ProfileManager(new SettingsConnector("PDF Printer"));
            var Profile = new ProfileData("secure", Manager.Connector, "Secure", "", false, false);
            var Security = new ProfileSecurityViewModel(Profile.Model);

            Security.UseEncryption = true;
            Security.OwnerPassword = "owner";
            Security.Printing = false;
            Security.CopyContents = true;
            Manager.AddProfile(Profile);
            Profile.SetChanged();
            Assert.True(Manager.SaveProfiles());

            Assert.True(Manager.Connector.getJobPropertyAsBool("secure", "EncryptUserPasswordEnabled"));
            Assert.True(Manager.Connector.getJobPropertyAsBool("secure", "EncryptOwnerPasswordEnabled"));
            Assert.Equal("owner", Manager.Connector.getJobProperty("secure", "EncryptOwnerPassword"));
            Assert.False(Manager.Connector.getJobPropertyAsBool("secure", "EncryptEnablePrinting"));
            Assert.True(Manager.Connector.getJobPropertyAsBool("secure", "EncryptEnableClipboard"));

            Security.UseEncryption = false;
            Assert.False(Security.UseEncryption);
            Manager.dispose();
        }

        [Fact]
        public void EncryptionRuleKeepsAFittingVersionAndRecommendsPdf20ForAnOlderOne()
        {
            var Rules = new List<HashSet<PdfVersion>> { DependencyHandler.Encryption };

            Assert.Equal(PdfVersion.PDF1_7, DependencyHandler.ComputeBestVersion(PdfVersion.PDF1_7, Rules));
            Assert.Equal(PdfVersion.PDF2_0, DependencyHandler.ComputeBestVersion(PdfVersion.PDF1_4, Rules));
        }

        [Fact]
        public void RulesWithoutACommonVersionThrowVersionException()
        {
            var Rules = new List<HashSet<PdfVersion>> { DependencyHandler.Encryption, DependencyHandler.ZUGFeRD };

            Assert.Throws<VersionException>(() => DependencyHandler.ComputeBestVersion(PdfVersion.PDF1_7, Rules));
        }
    }
}
