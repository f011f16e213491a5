using System;
using System.Linq;
using Alvavex.Wrappers;
using FensaTo.UI;
using FensaTo.UI.GlobalSettings;
using Xunit;

namespace FensaTo.Tests
{
    public class SettingsTests
    {
        static Settings Settings => TestSetup.Settings;

        [Fact]
        public void Settings_SavedAndLoadedBack()
        {
            Settings.UseAIAddressDetection = true;
            Settings.Envelope = VellatixPrinterSettings.Envelope.C6;
            Settings.Username = "erika";
            Settings.ProxyPort = 3128;
            Settings.PrintDate = new DateTime(2030, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            Settings.Theme = new SettingsTheme { Predefined = "Ocean", AccentBaseColor = "#123456" };
            Settings.Server.ServerList.Add("http://localhost:8781/");
            Settings.Server.SetCurrentServer(1);
            SettingsManager.Instance.Save();

            SettingsManager.Instance.Load();

            Settings Loaded = SettingsManager.Instance.Settings;
            Assert.True(Loaded.UseAIAddressRecognition);
            Assert.Equal(VellatixPrinterSettings.Envelope.C6, Loaded.Envelope);
            Assert.Equal("erika", Loaded.Username);
            Assert.Equal(3128, Loaded.ProxyPort);
            Assert.Equal(new DateTime(2030, 5, 6, 7, 8, 9, DateTimeKind.Utc), Loaded.PrintDate);
            Assert.Equal(new SettingsTheme { Predefined = "Ocean", AccentBaseColor = "#123456" }, Loaded.Theme);
            Assert.Equal("http://localhost:8781/", Loaded.Server.CurrentServer);
        }

        [Fact]
        public void PrintSettingsPage_CouplesCertifiedOptions_AndSavesThem()
        {
            Settings.Provider = FeaturesProvider.Spain;
            Settings.Certified = VellatixPrinterSettings.Certified.NONE;
            var Page = new PrintSettingsViewModel();
            Assert.Contains(VellatixPrinterSettings.Certified.STANDARD, Page.AvailableCertified);

            Page.Certified = VellatixPrinterSettings.Certified.STANDARD;

            Assert.Equal(2, Page.DeliveryAttempts);
            Assert.Equal(VellatixPrinterSettings.ReceiptNotification.PAPER, Page.ReceiptNotification);
            Assert.Equal(VellatixPrinterSettings.Priority.ETR31, Page.Priority);
            Assert.True(Page.Changed());
            Page.Save();
            Assert.Equal(VellatixPrinterSettings.Certified.STANDARD, Settings.Certified);
            Assert.Equal(2, Settings.DeliveryAttempts);
            Assert.False(Page.Changed());
            Settings.Provider = FeaturesProvider.Germany;
        }

        [Fact]
        public void AddressDetectionPage_ForcesManualPrintForAnOwnMaskWithAutoPositioning()
        {
            Settings.Provider = FeaturesProvider.Germany;
            Settings.ForceManualPrint = false;
            var Page = new AddressDetectionViewModel { AutoPositionAddresses = true, CheckMask = "[First;Mandatory;1mm;1mm;2mm;2mm;sender]" };
            Page.Save();
            Assert.True(Settings.ForceManualPrint);

            Page.CheckMask = Settings.Features.CheckMask.ToUpper();
            Page.Save();
            Assert.False(Settings.ForceManualPrint);
        }

        [Fact]
        public void PrintSettingsPage_NoticesDuplexAndColourSwitchedTogether()
        {
            Settings.Duplex = true;
            Settings.Color = false;
            var Page = new PrintSettingsViewModel { Duplex = false, Color = true };
            Assert.True(Page.Changed());
        }

        [Fact]
        public void AddressDetectionPage_KeepsTheStoredMaskWhileManualPrintIsForced()
        {
            Settings.Provider = FeaturesProvider.Germany;
            Settings.AutoPrint = true;
            Settings.ForceManualPrint = true;
            Settings.CheckMask = "[First;Mandatory;1mm;1mm;2mm;2mm;sender]";

            new AddressDetectionViewModel().Save();

            Assert.Equal("[First;Mandatory;1mm;1mm;2mm;2mm;sender]", Settings.CheckMask);
            Settings.ForceManualPrint = false;
            Settings.CheckMask = Settings.Features.CheckMask;
        }

        [Fact]
        public void SuitableEnvelopes_FollowTheLetterWeight()
        {
            IFeatures Germany = new FeaturesGermany();
            Assert.Equal(new[] { VellatixPrinterSettings.Envelope.Automatic, VellatixPrinterSettings.Envelope.C4, VellatixPrinterSettings.Envelope.C6 },
                Germany.GetSuitableEnvelopes(VellatixPrinterSettings.Grammage.Normal, 3, false).ToArray());
            Assert.Equal(new[] { VellatixPrinterSettings.Envelope.Automatic, VellatixPrinterSettings.Envelope.C4 },
                Germany.GetSuitableEnvelopes(VellatixPrinterSettings.Grammage.Normal, 10, true).ToArray());
            Assert.Equal(new[] { VellatixPrinterSettings.Envelope.None }, Germany.GetSuitableEnvelopes(VellatixPrinterSettings.Grammage.Normal, 200, false).ToArray());
            Assert.Contains(VellatixPrinterSettings.Envelope.SEALED, new FeaturesSpain().GetSuitableEnvelopes(VellatixPrinterSettings.Grammage.Normal, 2, false));
        }

        [Fact]
        public void SuitableEnvelopes_WeighTheLastDuplexSheetWhole()
        {
            // 7 pages duplex are 4 sheets of 90 g/m2, 22.5 g: over the 20 g of DL and C6.
            Assert.Equal(new[] { VellatixPrinterSettings.Envelope.Automatic, VellatixPrinterSettings.Envelope.C4, VellatixPrinterSettings.Envelope.C5 },
                new FeaturesSpain().GetSuitableEnvelopes(VellatixPrinterSettings.Grammage.Heavy, 7, true).ToArray());
        }
    }
}
