using System;
using System.Collections.Generic;
using System.Drawing;
using Alvavex.Wrappers;
using FensaTo.AddressExtraction;
using FensaTo.UI;
using FensaTo.Utils;
using Xunit;

namespace FensaTo.Tests
{
    public class AddressDetectionTests
    {
        static Settings Settings => TestSetup.Settings;

        public AddressDetectionTests()
        {
            // Settings file and address-recognition service of the tests, before any use.
            _ = TestSetup.Settings;
        }

        [Fact]
        public void PerformDetection_OnLetterWithMissingSenderWindow_SearchesWithTheServiceAndReportsNothingFound()
        {
            Settings.Provider = FeaturesProvider.Germany;
            Settings.UseAIAddressRecognition = true;
            string Letter = TestSetup.WriteLetter("letter.pdf", "Max Muster Weg 1 12345 Stadt", "Erika Muster", "Hauptstr. 5", "54321 Berlin");

            DetectionResult Result = AddressDetection.PerformDetection(new DetectionInfo
            {
                InputFile = Letter,
                Rules = TargetAddressesRule.GetTestRules(),
                FailedMandatory = new HashSet<string> { SettingsManager.KEY_RULE_TEST_SENDER },
                UseOCRAsFallback = true,
                TestMode = true,
            });

            // The engine stand-in reads no text from the page, so the service finds no address.
            Assert.Equal(AddressStatus.Invalid, Result.Status);
            Assert.Null(Result.OutputFile);
            Assert.Null(Result.Recipient);
        }

        [Fact]
        public void PerformDetection_ByTheRulesAndTheService_ReportsNothingFound()
        {
            Settings.Provider = FeaturesProvider.Germany;
            Settings.UseAIAddressRecognition = true;
            string Letter = TestSetup.WriteLetter("ruled.pdf", "Max Muster Weg 1 12345 Stadt", "Erika Muster", "Hauptstr. 5", "54321 Berlin");

            DetectionResult Result = AddressDetection.PerformDetection(new DetectionInfo
            {
                InputFile = Letter,
                Rules = TargetAddressesRule.GetTestRules(),
                UseOCRAsFallback = true,
                TestMode = true,
            });

            // As the batch analysis asks: the rule windows hold no text the stand-in can read, then
            // the service finds no address either.
            Assert.Equal(AddressStatus.Invalid, Result.Status);
            Assert.Null(Result.Recipient);
        }

        [Fact]
        public void PerformDetection_WithoutRules_Throws()
        {
            var E = Assert.Throws<Exception>(() => AddressDetection.PerformDetection(new DetectionInfo { InputFile = "x.pdf", Rules = new TargetAddressesRule() }));
            Assert.Equal(ErrorMessages.ERR_INVALID_DETECTION_RULES, E.Message);
        }

        [Fact]
        public void AIValidator_AsksTheServiceForBothAddresses()
        {
            var Validator = new AIValidator();
            Assert.Equal(AddressStatus.Valid, Validator.Validate("Max Muster Weg 1 12345 Stadt", "Erika Muster\nHauptstr. 5\n54321 Berlin"));
            Assert.Equal(AddressStatus.InvalidRecipient, Validator.Validate("Max Muster Weg 1 12345 Stadt", "Erika Muster\nHauptstr. 5"));
        }

        [Fact]
        public void TestFailedRules_TellsMissingAddressesFromOtherFailures()
        {
            TargetAddressesRule.TestFailedRules(new HashSet<string> { LetterFrontControl.KEY_RULE_SENDER }, null, out bool Missing, out bool Other);
            Assert.True(Missing);
            Assert.False(Other);

            TargetAddressesRule.TestFailedRules(new HashSet<string> { "logo" }, new HashSet<string> { "margin" }, out Missing, out Other);
            Assert.False(Missing);
            Assert.True(Other);

            TargetAddressesRule.TestFailedRules(new HashSet<string> { "a", "b", "c" }, null, out Missing, out Other);
            Assert.True(Other);
        }

        [Fact]
        public void GetFromSettings_ReadsTheCheckMaskRules_AndGivesSpainADefaultSender()
        {
            Settings.Provider = FeaturesProvider.Germany;
            Settings.ForceManualPrint = false;
            Settings.CheckMask = Settings.Features.CheckMask;
            TargetAddressesRule Rules = TargetAddressesRule.GetFromSettings();
            Assert.True(Rules.Valid);
            Assert.Equal(Rectangle.FromLTRB(20, 54, 105, 90), Rules.Recipient.GetRect(CheckMaskRuleDistanceUnit.Millimeters));

            Settings.Provider = FeaturesProvider.Spain;
            Settings.CheckMask = Settings.Features.CheckMask;
            Rules = TargetAddressesRule.GetFromSettings();
            Assert.Equal(CheckingControl.KEY_RULE_SENDER, Rules.Sender.Name);
            Assert.Equal(CheckMaskRuleCore.Allowed, Rules.Sender.Core);
            Settings.Provider = FeaturesProvider.Germany;
        }

        [Fact]
        public void SpainRecipientValidator_WantsFourLinesWithAPostalCode()
        {
            var Validator = new SpainRecipientValidator();
            Assert.Equal(AddressStatus.Valid, Validator.Validate("", "GARCIA LOPEZ JUAN\nCALLE MAYOR 12\n28013 MADRID\nMADRID"));
            Assert.Equal(AddressStatus.Invalid, Validator.Validate("", "GARCIA LOPEZ JUAN\nCALLE MAYOR 12\n28013 MADRID"));
            Assert.Equal(AddressStatus.Invalid, Validator.Validate("", "GARCIA LOPEZ JUAN\nCALLE MAYOR 12\nMADRID CENTRO\nMADRID"));
        }

        [Fact]
        public void SpainRecipientTokenizer_SplitsTheRecipientIntoFields()
        {
            FairbriefAddress Address = new SpainRecipientTokenizer().Tokenize("GARCIA LOPEZ JUAN\nCALLE-MAYOR 12\n28013 MADRID\nMADRID", AddressType.Recipient);
            Assert.Equal("{\"FIRSTNAME\":\"JUAN\",\"LASTNAME\":\"GARCIA LOPEZ\",\"STREETNAME\":\"CALLE MAYOR\",\"STREETNR\":\"12\",\"POSTALCODE\":\"28013\",\"CITY\":\"MADRID MADRID\",\"COUNTRY\":\"ES\"}", Address.ToString());

            Assert.True(new SpainRecipientTokenizer().Tokenize("GARCIA LOPEZ JUAN\nCALLE MAYOR 12\n28013 MADRID\nMADRID", AddressType.Sender).IsEmpty);
            Assert.Equal("no", new SpainRecipientTokenizer().Tokenize("A B\nCALLE SIN NO\n28013 MADRID\nMADRID", AddressType.Recipient).StreetNumber);
        }

        [Fact]
        public void SpainRecipientTokenizer_KeepsTheNumberOfAStreetWhoseNameHoldsNo()
        {
            FairbriefAddress Address = new SpainRecipientTokenizer().Tokenize("GARCIA LOPEZ JUAN\nCALLE NOGAL 5\n28013 MADRID\nMADRID", AddressType.Recipient);
            Assert.Equal("CALLE NOGAL", Address.StreetName);
            Assert.Equal("5", Address.StreetNumber);
        }

        [Theory]
        [InlineData("Erika\n54321 Berlin\ndeutschland", true, "Erika\n54321 Berlin\nDeutschland")]
        [InlineData("Erika\n1000 Dhaka\nBangladesh", true, "Erika\n1000 Dhaka\nBangladesch")]
        [InlineData("Jean\n75001 Paris\nFrankreich", true, "Jean\n75001 Paris\nFRANKREICH")]
        [InlineData("Erika\n54321 Berlin\nDEUTSCHLAND", false, "Erika\n54321 Berlin\nDEUTSCHLAND")]
        public void GermanizeAndUppercaseCountry_MendsTheCountryLine(string Recipient, bool Changed, string Expected)
        {
            Assert.Equal(Changed, GermanizeAndUppercaseCountry.Transform(ref Recipient));
            Assert.Equal(Expected, Recipient);
        }

        [Fact]
        public void CheckMaskRuleSet_ParsesRulesByName_AndConvertsUnits()
        {
            CheckMaskRuleSet Set = CheckMaskRuleSet.Parse("[First;Mandatory;20mm;48mm;105mm;53mm;Sender][1,3-4;Forbidden;1in;1in;3in;2in;Logo]");
            CheckMaskRule Sender = Set.Get("SENDER");
            Assert.Equal(CheckMaskRuleScope.First, Sender.Scope);
            Assert.Equal(CheckMaskRuleCore.Mandatory, Sender.Core);
            Assert.Equal(Rectangle.FromLTRB(56, 136, 297, 150), Sender.GetRect(CheckMaskRuleDistanceUnit.Points));

            CheckMaskRule Logo = Set.Get("nothing", "logo");
            Assert.Equal(new List<int> { 1, 3, 4 }, Logo.Pages);
            Assert.Equal(Rectangle.FromLTRB(25, 25, 76, 50), Logo.GetRect(CheckMaskRuleDistanceUnit.Millimeters));

            Assert.Throws<Exception>(() => CheckMaskRuleSet.Parse("[First;Mandatory;20;48;105;53;Sender]"));
        }

        [Fact]
        public void CheckMaskViolationToShapes_SortsViolatedRules()
        {
            string Shapes = CheckMaskUtils.CheckMaskViolationToShapes("[First;mandatory;20mm;48mm;105mm;53mm;sender;0:0][First;forbidden;0mm;0mm;10mm;10mm;logo;0:1]", out HashSet<string> Mandatory, out HashSet<string> Forbidden);
            Assert.Equal(new[] { "sender" }, Mandatory);
            Assert.Equal(new[] { "logo" }, Forbidden);
            Assert.Contains("width=\"85mm\" height=\"5mm\" page=\"1\"", Shapes);
        }
    }
}
