using System;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Threading;
using BrewerUI.Utils;
using SimpleJSON;
using System.IO;

namespace BrewerUI.GlobalSettings
{
    public class SettingsAboutViewModel : ViewModelBase
    {
        public const string TitleKey = "SettingsAboutTitle";
        private string DefaultAdAddress = URLProxyUtils.GetRedirectedAddress(Str.AdsRedirectAddress, Str.Blank);
        private const string StaticAdRedirect = "staticad::";
        public SettingsAboutViewModel(SettingsModel Model)
        {
            if ((bool)Model.GetProperty(Str.Ads))
            {
                // getAdUri must run first, because it sets AdLocalization, which GetAdAltText uses
                // to pick the JSON language.
                Ad = getAdUri();
                // Not awaited: it runs up to its first await and finishes later.
                GetAdAltText();
            }
            CopyrightText = string.Format(Str.CopyrightValue, DateTime.Now.Year);
            ProductNameAndVersionFull = Model.GetProductNameAndVersion();
            ProductNameAndVersion = TruncateVersionHash(ProductNameAndVersionFull);
        }

        private static string TruncateVersionHash(string Version)
        {
            if (string.IsNullOrEmpty(Version))
                return Version;
            // Only lines with exactly four dot-separated parts change: "1.2.3.0123456789ab"
            // becomes "1.2.3.0123456". Changed lines are also trimmed; others keep their
            // whitespace. All lines are then joined with spaces.
            string[] lines = Version.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string[] segments = lines[i].Trim().Split('.');
                if (segments.Length == 4)
                {
                    if (segments[3].Length > 7)
                    {
                        lines[i] = segments[0] + '.' + segments[1] + '.' + segments[2] + '.' + segments[3].Substring(0, 7);
                    }
                }
            }
            return string.Join(" ", lines);
        }

        public Uri Ad { get; }
        public string AdLocalization { get; private set; }
        public string AdAutomationName { get; private set; }
        public string AdAutomationHelpText { get; private set; }
        public string CopyrightText { get; }
        public string ProductNameAndVersion { get; }
        public string ProductNameAndVersionFull { get; }

        public Uri getAdUri()
        {
            AdLocalization = Str.Blank;
            // Only German and French get their own ad; every other language gets the base address
            // alone.
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == Str.DE)
            {
                AdLocalization = Str.DE;
            }
            else if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == Str.FR)
            {
                AdLocalization = Str.FR;
            }
            return new Uri(Str.AdsBaseAddress + AdLocalization);
        }

        public async Task GetAdAltText()
        {
            if (DefaultAdAddress is null) return;
            int index = DefaultAdAddress.LastIndexOf('.');
            if (index == -1) return;
            // Everything from the last dot on is replaced, so "…/ad.html" becomes "…/ad" plus the
            // alt-text extension.
            DefaultAdAddress = DefaultAdAddress.Substring(0, index) + Str.AdsAltTextServiceExtension;
            // Any exception from the request or parsing is swallowed, leaving the alt text null.
            try
            {
                using (var Client = new HttpClient())
                {
                    if (await Client.GetAsync(DefaultAdAddress) is HttpResponseMessage response)
                    {
                        using (var reader = new StreamReader(await response.Content.ReadAsStreamAsync()))
                        {
                            var textReply = reader.ReadToEnd();

                            var decodedNode = JSON.Parse(textReply);
                            if (decodedNode is JSONObject decoded)
                            {
                                var language = string.IsNullOrEmpty(AdLocalization) ? Str.EN : AdLocalization;
                                if (decoded[language] is JSONObject jsonObjectValue)
                                {
                                    // Both values must be strings before either is assigned, so
                                    // the name and help text change together.
                                    if (jsonObjectValue[Str.AdName] is JSONString name && jsonObjectValue[Str.HelpText] is JSONString helpText)
                                    {
                                        AdAutomationName = name;
                                        AdAutomationHelpText = helpText;
                                        OnPropertyChanged(Str.AdAutomationName);
                                        OnPropertyChanged(Str.AdAutomationHelpText);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        public override string LocalizedTitle => (string)Localization.PublicVoidProxyElements.Peek("SettingsAboutTitle");
        public override string LocalizedDescription => (string)Localization.PublicVoidProxyElements.Peek("AboutText") + ProductNameAndVersion + CopyrightText;
    }
}
