using FensaTo.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FensaTo.AddressExtraction
{
    static class GermanizeAndUppercaseCountry
    {
        static readonly List<string> CountriesDE = new List<string>
        {
            "Afghanistan",
            "Ägypten",
            "Äthiopien",
            "Albanien",
            "Algerien",
            "Andorra",
            "Angola",
            "Antigua und Barbuda",
            "Äquatorialguinea",
            "Argentinien",
            "Armenien",
            "Aserbaidschan",
            "Australien",
            "Bahamas",
            "Bahrain",
            "Bangladesch",
            "Barbados",
            "Belarus",
            "Belgien",
            "Belize",
            "Benin",
            "Bhutan",
            "Bolivien",
            "Bosnien und Herzegowina",
            "Botswana",
            "Brasilien",
            "Brunei",
            "Bulgarien",
            "Burkina Faso",
            "Burundi",
            "Chile",
            "China",
            "Costa Rica",
            "Dänemark",
            "Deutschland",
            "Dominica",
            "Dominikanische Republik"
        };
        static readonly List<string> CountriesEN = new List<string>
        {
            "Afghanistan",   //noop
            "Aegypten",
            "Aethiopien",
            "Albanien", //noop
            "Algerien", //noop
            "Andorra", //noop
            "Angola", //noop
            "Antigua und Barbuda", //noop
            "Aequatorialguinea",
            "Argentinien",   //noop
            "Armenien", //noop
            "Aserbaidschan", //noop
            "Australien", //noop
            "Bahamas", //noop
            "Bahrain", //noop
            "Bangladesh",
            "Barbados", //noop
            "Belarus", //noop
            "Belgien", //noop
            "Belize", //noop
            "Benin", //noop
            "Bhutan", //noop
            "Bolivien", //noop
            "Bosnia and Herzegovina",
            "Botswana", //noop
            "Brasilien", //noop
            "Brunei", //noop
            "Bulgarien", //noop
            "Burkina Faso", //noop
            "Burundi",//noop
            "Chile", //noop
            "China",//noop
            "Costa Rica", //noop
            "Daenemark",
            "Deutschland", //noop
            "Dominica", //noop
            "Dominikanische Republik" //noop
        };

        public static string ReplaceLastOccurrence(this string Source, string Text, string Replacement)
        {
            var pos = Source.LastIndexOf(Text);
            if (pos == -1)
            {
                return Source;
            }

            return Source.Remove(pos, Text.Length).Insert(pos, Replacement);
        }

        public static bool Transform(ref string Recipient)
        {
            try { 
                if(Recipient == null)
                {
                    return false;
                }

                var tokens = Recipient.Replace("\r\n", "\n").Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                var DetectedCountry = tokens[tokens.Length - 1].Trim();
                if (string.IsNullOrEmpty(DetectedCountry))
                {
                    return false;
                }
                bool isNameUppercase = DetectedCountry.Where(char.IsLetter).All(char.IsUpper);
                var correctCountryname = CountriesDE.FirstOrDefault(C => string.Equals(C, DetectedCountry, StringComparison.OrdinalIgnoreCase));
                if (isNameUppercase && correctCountryname != null)
                {
                    return false;
                }

                if (correctCountryname != null)
                {
                    QuickLogger.LogInfo("GermanizeAndUppercaseCountry: German name given");
                    Recipient = Recipient.ReplaceLastOccurrence(DetectedCountry, correctCountryname);

                    return true;
                }

                correctCountryname = CountriesEN.FirstOrDefault(C => string.Equals(C, DetectedCountry, StringComparison.OrdinalIgnoreCase));
                if (correctCountryname != null)
                {
                    QuickLogger.LogInfo("GermanizeAndUppercaseCountry: English name converted to german");
                    Recipient = Recipient.ReplaceLastOccurrence(DetectedCountry, CountriesDE[CountriesEN.IndexOf(correctCountryname)]);

                    return true;
                }

                if (isNameUppercase == false)
                {
                    QuickLogger.LogWarning("GermanizeAndUppercaseCountry: Country " + DetectedCountry + " unknown. Uppercasing it");
                    Recipient = Recipient.ReplaceLastOccurrence(DetectedCountry, DetectedCountry.ToUpperInvariant());

                    return true;
                }

                return false;
            }
            catch(Exception E)
            {
                QuickLogger.LogError($"GermanizeAndUppercaseCountry failed with exception: { E }");

                return false;
            }
        }


    }
}
