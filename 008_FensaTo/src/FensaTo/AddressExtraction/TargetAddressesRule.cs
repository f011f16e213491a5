using FensaTo.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTo.Utils;
using Alvavex.Wrappers;
using System.Drawing;

namespace FensaTo.AddressExtraction
{
    public class TargetAddressesRule
    {
        public CheckMaskRule Sender;
        public CheckMaskRule Recipient;
        public bool Valid { get => (Sender != null && Recipient != null);}

        public static readonly string[] SenderKeys = new string[] { SettingsManager.KEY_RULE_TEST_SENDER, LetterFrontControl.KEY_RULE_SENDER, Vellatix_Printer.Pages.ScanControlWrapper.KEY_RULE_SENDER };
        public static readonly string[] RecipientKeys = new string[] { Vellatix_Printer.Pages.ScanControlWrapper.KEY_RULE_RECIPIENT, LetterFrontControl.KEY_RULE_RECEPIENT, CheckingControl.KEY_RULE_RECIPIENT, Vellatix_Printer.Pages.ScanControlWrapper.KEY_RULE_RECIPIENT };

        public static TargetAddressesRule GetFromSettings()
        {
            var ret = new TargetAddressesRule();

            ret.Sender = SettingsManager.Instance.Settings.CheckMaskRules.Get(SenderKeys);
            ret.Recipient = SettingsManager.Instance.Settings.CheckMaskRules.Get(RecipientKeys);
            if (ret.Sender == null && SettingsManager.Instance.Settings.Features.Provider == FeaturesProvider.Spain)
            {
                ret.Sender = new CheckMaskRule(CheckMaskRuleScope.First, new List<int>(), CheckMaskRuleCore.Allowed, Rectangle.FromLTRB(0, 0, 0, 0), CheckMaskRuleDistanceUnit.Points, CheckingControl.KEY_RULE_SENDER);
            }
            return ret;
        }

        public static TargetAddressesRule GetTestRules()
        {
            return new TargetAddressesRule() { Sender = new CheckMaskRule(CheckMaskRuleScope.First, new List<int>(), CheckMaskRuleCore.Mandatory, Rectangle.FromLTRB(20, 48, 105, 53), CheckMaskRuleDistanceUnit.Millimeters, SettingsManager.KEY_RULE_TEST_SENDER), Recipient = new CheckMaskRule(CheckMaskRuleScope.First, new List<int>(), CheckMaskRuleCore.Mandatory, Rectangle.FromLTRB(20, 70, 105, 90), CheckMaskRuleDistanceUnit.Millimeters, SettingsManager.KEY_RULE_TEST_RECIPIENT) };
        }
        public static void TestFailedRules(HashSet<string> FailedMandatory, HashSet<string> FailedForbidden, out bool MissingAddresses, out bool OtherGarbageFound)
        {
            OtherGarbageFound = false;
            bool MissingSenderKey = false;
            bool MissingRecipientKey = false;
            if (FailedMandatory != null)
            {
                MissingSenderKey = FailedMandatory.Any(R => SenderKeys.Contains(R));
                MissingRecipientKey = FailedMandatory.Any(R => RecipientKeys.Contains(R));
                OtherGarbageFound |= FailedMandatory.Count > 2;
            }
            if (FailedForbidden != null)
            {
                OtherGarbageFound |= FailedForbidden.Count > 0;
            }
            MissingAddresses = MissingSenderKey || MissingRecipientKey;
        }
    }
}
