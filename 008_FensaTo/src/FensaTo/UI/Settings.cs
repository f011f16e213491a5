/*
 * The user's settings of the letter client, read and written as one JSON object by
 * SettingsManager. Every public read-write property of a plain type is stored under its own name;
 * the theme is stored through SettingsTheme's own JSON form and the server list as an array.
 * UseAIAddressDetection (settings page) and UseAIAddressRecognition (address extraction) are one
 * flag under two names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvavex.Wrappers;
using FensaTo.UI.News;
using FensaTo.Utils;
using SimpleJSON;

namespace FensaTo.UI
{
    public class Settings
    {
        public VellatixPrinterSettings.Envelope Envelope { get; set; } = VellatixPrinterSettings.Envelope.Automatic;
        public VellatixPrinterSettings.Grammage Grammage { get; set; } = VellatixPrinterSettings.Grammage.Normal;
        public bool Duplex { get; set; }
        public bool Color { get; set; } = true;
        public VellatixPrinterSettings.Certified Certified { get; set; } = VellatixPrinterSettings.Certified.NONE;
        public VellatixPrinterSettings.ReceiptNotification ReceiptNotification { get; set; } = VellatixPrinterSettings.ReceiptNotification.NONE;
        public int DeliveryAttempts { get; set; }
        public VellatixPrinterSettings.Priority Priority { get; set; } = VellatixPrinterSettings.Priority.NORMAL;
        public DateTime PrintDate { get; set; } = DateTime.Now;
        public bool UseBrewerPrintSettings { get; set; }

        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
        public bool Remember { get; set; }
        public string Description { get; set; } = "";
        public bool MandatoryDescription { get; set; }
        public LoginMode LoginOptions { get; set; } = LoginMode.Normal;

        public VellatixProxySettings.ProxyType ProxyType { get; set; } = VellatixProxySettings.ProxyType.None;
        public string ProxyHost { get; set; } = "";
        public int ProxyPort { get; set; }
        public string ProxyUser { get; set; } = "";
        public string ProxyPassword { get; set; } = "";

        public string Language { get; set; } = "EN";
        public bool IgnoreBrewerLanguage { get; set; }

        public ServerSettings Server { get; } = new ServerSettings();
        /// <summary>
        /// Base address of the address-recognition service.
        /// </summary>
        public string AIServerAddress { get; set; } = "http://localhost:8765/";
        /// <summary>
        /// Address of the OCR service that the OCR fallback of the analysis uses, and its account.
        /// </summary>
        public string OCRServerAddress { get; set; } = "http://privovia-deeper.westeurope.cloudapp.azure.com:8900/cibdeeper";
        public string OCRServerAuthentication { get; set; } = String.Join(":", new string[] { "cibdeeper", "Alvavex" + 99.ToString() + "@privovia" });

        public string BackupPath { get; set; } = "";
        public bool BackupEnabled { get; set; }

        public FeaturesProvider Provider { get; set; } = FeaturesProvider.Germany;
        public string CheckMask { get; set; } = "";
        public string ManualCheckmask { get; set; } = "";
        public bool ForceManualPrint { get; set; }
        public bool AutoPrint { get; set; }
        public bool UseOCRAsFallback { get; set; }
        public bool AutoDetectLeftMargin { get; set; }
        public bool UseOriginalFontFamily { get; set; }
        public bool UseAIAddressRecognition { get; set; }
        public bool UseAIAddressDetection { get => UseAIAddressRecognition; set => UseAIAddressRecognition = value; }

        public SettingsTheme Theme { get; set; } = new SettingsTheme();
        public bool UseBrewerTheme { get; set; }
        public NewsVersions Version { get; set; } = NewsVersions.NONE;

        /// <summary>
        /// The print options the chosen provider offers, with its default check mask.
        /// </summary>
        public ProviderFeatures Features => new ProviderFeatures(Provider == FeaturesProvider.Spain ? (IFeatures)new FeaturesSpain() : new FeaturesGermany());

        /// <summary>
        /// The rules of the check mask in use; an empty or unreadable mask gives an empty set.
        /// </summary>
        public CheckMaskRuleSet CheckMaskRules
        {
            get
            {
                try { return CheckMaskRuleSet.Parse(ForceManualPrint ? ManualCheckmask : CheckMask); }
                catch (Exception E) { QuickLogger.LogError("Check mask: " + E.Message); return new CheckMaskRuleSet(); }
            }
        }

        static readonly string[] Aliases = { nameof(UseAIAddressDetection) };

        public JSONNode ToJson()
        {
            JSONObject Json = new JSONObject();
            foreach (var P in GetType().GetProperties().Where(P => P.CanWrite && !Aliases.Contains(P.Name) && P.PropertyType != typeof(SettingsTheme)))
            {
                object Value = P.GetValue(this);
                Json[P.Name] = Value is DateTime D ? D.ToString("o") : Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            Json[Strings.Theme] = Theme.GetJsonObject();
            JSONArray Servers = new JSONArray();
            foreach (string S in Server.ServerList) Servers.Add(S);
            Json[nameof(Server)] = Servers;
            Json[nameof(Server.ServerListPosition)] = Server.ServerListPosition;
            return Json;
        }

        public static Settings FromJson(JSONNode Json)
        {
            Settings Ret = new Settings();
            foreach (var P in typeof(Settings).GetProperties().Where(P => P.CanWrite && !Aliases.Contains(P.Name) && P.PropertyType != typeof(SettingsTheme)))
            {
                if (Json[P.Name] == null || !Json[P.Name].IsString) continue;
                string Text = Json[P.Name].Value;
                Type T = P.PropertyType;
                P.SetValue(Ret, T.IsEnum ? Enum.Parse(T, Text) : T == typeof(DateTime) ? DateTime.Parse(Text, null, System.Globalization.DateTimeStyles.RoundtripKind) : Convert.ChangeType(Text, T, System.Globalization.CultureInfo.InvariantCulture));
            }
            Ret.Theme.LoadThemeFromParentJsonObject(Json);
            if (Json[nameof(Server)] != null && Json[nameof(Server)].IsArray)
            {
                Ret.Server.ServerList = Json[nameof(Server)].AsArray.Children.Select(N => N.Value).ToList();
                Ret.Server.SetCurrentServer(Json[nameof(Server.ServerListPosition)].AsInt);
            }
            return Ret;
        }

        public class ServerSettings
        {
            public List<string> ServerList { get; set; } = new List<string> { "http://localhost:8780/" };
            public int ServerListPosition { get; private set; }
            public string CurrentServer => ServerList[ServerListPosition];

            public void SetCurrentServer(int Position)
            {
                if (Position >= 0 && Position < ServerList.Count)
                    ServerListPosition = Position;
            }
        }
    }

    /// <summary>
    /// A provider's feature table plus the check mask that the provider's letters use by default.
    /// </summary>
    public class ProviderFeatures : IFeatures
    {
        private readonly IFeatures Table;
        public ProviderFeatures(IFeatures Table) { this.Table = Table; }

        public string CheckMask => Provider == FeaturesProvider.Spain
            ? "[First;Mandatory;110mm;45mm;200mm;85mm;" + CheckingControl.KEY_RULE_RECIPIENT + "]"
            : "[First;Mandatory;20mm;48mm;105mm;53mm;" + LetterFrontControl.KEY_RULE_SENDER + "][First;Mandatory;20mm;54mm;105mm;90mm;" + LetterFrontControl.KEY_RULE_RECEPIENT + "]";

        public FeaturesProvider Provider => Table.Provider;
        public bool IsBWEnabled => Table.IsBWEnabled;
        public bool IsColorEnabled => Table.IsColorEnabled;
        public bool IsSimplexEnabled => Table.IsSimplexEnabled;
        public bool IsDuplexEnabled => Table.IsDuplexEnabled;
        public bool ShowAdditionalSettings => Table.ShowAdditionalSettings;
        public bool IsDescriptionMandatory => Table.IsDescriptionMandatory;
        public bool IsGrammageEnabled(VellatixPrinterSettings.Grammage Grammage) => Table.IsGrammageEnabled(Grammage);
        public bool IsEnvelopeEnabled(VellatixPrinterSettings.Envelope Envelope) => Table.IsEnvelopeEnabled(Envelope);
        public bool IsCertifiedEnabled(VellatixPrinterSettings.Certified Certified) => Table.IsCertifiedEnabled(Certified);
        public IEnumerable<VellatixPrinterSettings.Envelope> GetSuitableEnvelopes(VellatixPrinterSettings.Grammage Grammage, long PageCount, bool Duplex) => Table.GetSuitableEnvelopes(Grammage, PageCount, Duplex);
    }
}
