using Alvavex.Wrappers;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace FensaTo.AddressExtraction
{
    class SpainRecipientTokenizer : IAddressTokenizer
    {
        public FairbriefAddress Tokenize(string Address, AddressType Type)
        {
            if (Type == AddressType.Sender || string.IsNullOrWhiteSpace(Address))
            {
                return new FairbriefAddress();
            }
            var Lines = Address.Split('\n');
            if (Lines.Count() != 4)
            {
                return new FairbriefAddress();
            }

            var name = Regex.Replace(Lines[0], @"-", " ").Trim();
            var street = Regex.Replace(Lines[1], @"-", " ").Trim();
            var zip = Regex.Replace(Lines[2], @"-", " ").Trim();
            var city = Regex.Replace(Lines[3], @"-", " ").Trim();

            FairbriefAddress ret = new FairbriefAddress();
            FillName(ret, name);
            FillStreet(ret, street);
            FillZIP(ret, zip, city);
            ret.Country = "ES";

            return ret;
        }

        private void FillName(FairbriefAddress TokenizedAddress, string Line0)
        {
            var adrTokens = Line0.Split(' ');
            int tokenCount = adrTokens.Count();
            switch (tokenCount)
            {
                case 1:
                    TokenizedAddress.FirstName = adrTokens[0];
                    TokenizedAddress.LastName = "";
                    break;
                case 2:
                    TokenizedAddress.LastName = adrTokens[0];
                    TokenizedAddress.FirstName = adrTokens[1];
                    break;
                case 3:
                    TokenizedAddress.LastName = adrTokens[0] + " " + adrTokens[1];
                    TokenizedAddress.FirstName = adrTokens[2];
                    break;
                case 4:
                    TokenizedAddress.LastName = adrTokens[0] + " " + adrTokens[1];
                    TokenizedAddress.FirstName = adrTokens[2] + " " + adrTokens[3];
                    break;
                default:
                    TokenizedAddress.LastName = string.Join(" ", adrTokens, 0, tokenCount - 2);
                    TokenizedAddress.FirstName = string.Join(" ", adrTokens, tokenCount - 2, 2);
                    break;
            }
        }

        private void FillStreet(FairbriefAddress TokenizedAddress, string Line1)
        {
            MatchCollection numberMatches = new Regex(@"\d+").Matches(Line1);   // digits
            var noMatch = Regex.Match(Line1, @"\bno(?!\p{L})", RegexOptions.IgnoreCase);
            var noIndex = noMatch.Success ? noMatch.Index : -1;
            if (numberMatches.Count > 0 && noIndex == -1)
            {
                TokenizedAddress.StreetNumber = numberMatches[0].Value;
                TokenizedAddress.StreetName = Line1.Substring(0, numberMatches[0].Index).TrimEnd();
            }
            else
            {
                TokenizedAddress.StreetNumber = "no";
                if (noIndex != -1)
                {
                    TokenizedAddress.StreetName = Line1.Substring(0, noIndex).TrimEnd();
                }
                else
                {
                    TokenizedAddress.StreetName = Line1;
                }
            }
        }

        private void FillZIP(FairbriefAddress TokenizedAddress, string Line2, string Line3)
        {
            // Spain zip = 5 digits
            MatchCollection allZipMatches = new Regex(@"\d{5}").Matches(Line2);
            if (allZipMatches.Count > 0)
            {
                TokenizedAddress.PostalCode = allZipMatches[0].Value;
                if (allZipMatches[0].Index == 0)
                {
                    TokenizedAddress.City = Line2.Substring(allZipMatches[0].Length).TrimStart() + " " + Line3;
                }
                else
                {
                    TokenizedAddress.City = Line2.Substring(0, allZipMatches[0].Index).TrimEnd() + " " + Line3;
                }
            }
            else
            {
                TokenizedAddress.PostalCode = "";
                TokenizedAddress.City = Line2 + " " + Line3;
            }
        }
    }
}
