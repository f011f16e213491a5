using System.Linq;
using BrewerUI;
using Xunit;

namespace PellaNor.Tests
{
    [Collection("Engine")]
    public class ProfileTests : EngineTest
    {
        [Fact]
        public void ProfileSavedThroughManagerIsReadBackAfterRestart()
        {
            var Manager = new ProfileManager(new SettingsConnector("PDF Printer"));
            var Profile = new ProfileData("invoices", Manager.Connector, "Invoices", "For invoices", false, false);
            Profile.Model.SetProperty("UseTiff", true);
            Profile.Model.SetProperty("DestinationFilename", "<DocumentName>.pdf");
            Manager.AddProfile(Profile);
            Assert.True(Manager.SaveProfiles());
            Manager.dispose();

            var Reloaded = new ProfileManager(new SettingsConnector("PDF Printer"));
            Reloaded.LoadProfiles();
            ProfileData Read = Reloaded.GetProfiles().Single();
            Assert.Equal("invoices", Read.ID);
            Assert.Equal("Invoices", Read.Title);
            Assert.True(Read.Model.GetProperty("UseTiff").asBool());
            Assert.Equal("<DocumentName>.pdf", Read.Model.GetProperty("DestinationFilename").asString());
            Reloaded.dispose();
        }

        [Fact]
        public void RollbackDropsEditsAndRemovedProfileStaysAway()
        {
            var Manager = new ProfileManager(new SettingsConnector("PDF Printer"));
            Manager.AddProfile(new ProfileData("a", Manager.Connector, "A", "", false, false));
            Manager.AddProfile(new ProfileData("b", Manager.Connector, "B", "", true, false));
            Manager.GetProfiles().ToList().ForEach(P => P.SetChanged());
            Manager.SaveProfiles();

            ProfileData A = Manager.GetProfiles().First(P => P.ID == "a");
            A.Title = "Changed";
            A.Model.SetProperty("UseMarkup", true);
            Assert.True(A.HasModifications());
            A.Rollback();
            Assert.False(A.HasModifications());
            Assert.Equal("A", A.Title);
            Assert.False(A.Model.GetProperty("UseMarkup").asBool());

            ProfileData ReadOnly = Manager.GetProfiles().First(P => P.ID == "b");
            Assert.False(Manager.RemoveProfile(ReadOnly));
            Assert.True(Manager.RemoveProfile(A));
            Manager.LoadProfiles();
            Assert.Equal(new[] { "b" }, Manager.GetProfiles().Select(P => P.ID));
            Manager.dispose();
        }

        [Fact]
        public void NewProfileTakesOverTheModelWithItsPendingEdits()
        {
            var Manager = new ProfileManager(new SettingsConnector("PDF Printer"));
            var Source = new ProfileData("source", Manager.Connector, "Source", "", false, false);
            Source.Model.SetProperty("PdfVersion", "PDF1_7");
            Manager.AddProfile(Source);
            Manager.SaveProfiles();

            Source.Model.SetProperty("UseTiff", true);
            var Copy = new ProfileData("copy", Manager.Connector, "Copy", "", false, false);
            Copy.Model = Source.Model;
            Assert.True(Manager.Connector.copyProperties("Profiles/copy/Configuration", "Profiles/source/Configuration"));
            Source.reinitModel();
            Copy.SetChanged();
            Manager.AddProfile(Copy);
            Manager.SaveProfiles();

            Assert.Equal("PDF1_7", Manager.Connector.getProperty("Profiles/copy/Configuration/PdfVersion"));
            Assert.True(Manager.Connector.getPropertyAsBool("Profiles/copy/Configuration/UseTiff"));
            Assert.False(Manager.Connector.getPropertyAsBool("Profiles/source/Configuration/UseTiff"));
            Manager.dispose();
        }
    }
}
