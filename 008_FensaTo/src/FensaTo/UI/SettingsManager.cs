/*
 * Holds the one Settings instance of the program: read from a JSON file at first use and written
 * back by Save. The file is settings.json in the FensaTo folder of the user's application data,
 * or the file that the FENSATO_SETTINGS environment variable names.
 */
using System;
using System.IO;
using SimpleJSON;

namespace FensaTo.UI
{
    public class SettingsManager
    {
        /// <summary>
        /// Rule names of the test rules (TargetAddressesRule.GetTestRules).
        /// </summary>
        public const string KEY_RULE_TEST_SENDER = "test_sender";
        public const string KEY_RULE_TEST_RECIPIENT = "test_recipient";

        /// <summary>
        /// Licence company and key handed to the PDF toolbox. The first commit holds no licence
        /// data, so none is given and the toolbox runs unlicensed.
        /// </summary>
        public static string LC => string.Empty;
        public static string LK => string.Empty;

        private static readonly Lazy<SettingsManager> Lazy = new Lazy<SettingsManager>(() => new SettingsManager());
        public static SettingsManager Instance => Lazy.Value;

        public static string SettingsFile =>
            Environment.GetEnvironmentVariable("FENSATO_SETTINGS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FensaTo", "settings.json");

        public Settings Settings { get; private set; }

        private SettingsManager()
        {
            Load();
        }

        /// <summary>
        /// Reads the file again; a missing or unreadable file gives the defaults, with the
        /// provider's default check mask.
        /// </summary>
        public void Load()
        {
            try
            {
                if (File.Exists(SettingsFile))
                {
                    Settings = Settings.FromJson(JSON.Parse(File.ReadAllText(SettingsFile)));
                    return;
                }
            }
            catch (Exception E)
            {
                QuickLogger.LogError("Settings could not be read: " + E.Message);
            }
            Settings = new Settings();
            Settings.CheckMask = Settings.Features.CheckMask;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(SettingsFile)));
            File.WriteAllText(SettingsFile, Settings.ToJson().ToString());
        }
    }
}
