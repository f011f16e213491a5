using FensaTo.UI;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace FensaTo.AddressExtraction
{
    public class SpainRecipientValidator : IAddressValidator
    {
        public AddressStatus Validate(string Sender, string Recipient)
        {
            QuickLogger.LogInfo("Validation string:" + Recipient);
            if (CheckLines(Recipient.Split('\n')))
            {
                return AddressStatus.Valid;
            }
            return AddressStatus.Invalid;
        }

        private bool CheckLines(string[] Lines)
        {
            if (Lines == null || Lines.Count() != 4)
            {
                return false;
            }

            var L0 = Regex.Replace(Lines[0], @"-", " ").Trim();
            var L1 = Regex.Replace(Lines[1], @"-", " ").Trim();
            var L2 = Regex.Replace(Lines[2], @"-", " ").Trim();
            var L3 = Regex.Replace(Lines[3], @"-", " ").Trim();

            return (string.IsNullOrWhiteSpace(L0) == false && string.IsNullOrWhiteSpace(L1) == false &&
                string.IsNullOrWhiteSpace(L2) == false && string.IsNullOrWhiteSpace(L3) == false &&
                L0.Count() > 1 &&
                L1.Split(' ').Count() > 1 &&
                L2.Split(' ').Count() > 1 &&
                new Regex(@"\d{5}").IsMatch(L2) &&
                L3.Count() > 3
                );
        }
    }
}
