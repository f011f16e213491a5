/*
 * Loads settings at construction from up to two JSON files, a private one in the spool directory
 * and then a shared one under the roaming application-data folder. Both files go through the same
 * key matcher, which compares keys without regard to case and records each key it finds in
 * checkedSettings. That record lets the first file keep keys marked as not overridable. After both
 * files, the application and tab names return to their defaults unless both required keys were
 * seen.
 */
using AddinRibbon.Utils;
using App.Strings;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AddinRibbon.BrewerSettings
{
    public class SettingsReaderQuick : SettingsReader
    {
        /// <summary>
        /// Built once per process from the roaming application-data folder plus three StringTable
        /// path segments.
        /// </summary>
        private static readonly string SettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            StringTable.Text276(),
            StringTable.GetString438(),
            StringTable.GetString477());

        /// <summary>
        /// Lower-cased keys already matched in any file; this set drives first-file-wins keys and
        /// the final name check.
        /// </summary>
        private HashSet<string> checkedSettings = new HashSet<string>();

        public SettingsReaderQuick()
        {
			QuickLogger.LogInfo(StringTable.GetString853());
			// All reading happens here, so a missing or malformed file shows up while this reader
			// is being built.
			ParsePublicSettings();
		}

        private void ParsePublicSettings()
        {
            string PrivateSettingsPath = Path.Combine(RibbonUtils.SpoolDir, StringTable.GetString854());

            // The private file is parsed first, so for keys passed with AllowFileOverride true its
            // values win over the shared file.
            if (File.Exists(PrivateSettingsPath))
            {
                var PrivateJSON = System.IO.File.ReadAllText(PrivateSettingsPath);
                var PrivateSettings = JSONNode.Parse(PrivateJSON);
                ParseJSON(PrivateSettings);
            }
            if (File.Exists(SettingsPath))
            {
                var JSON = System.IO.File.ReadAllText(SettingsPath);
                var Settings = JSONNode.Parse(JSON);
                ParseJSON(Settings);
            }

            // If either key was absent from both files, both names go back to their defaults
            // together, even when only one of them was configured.
            if (!checkedSettings.Contains(StringTable.GetString855()) || !checkedSettings.Contains(StringTable.GetString856()))
            {
                ApplicationName = StringTable.GetString438();
                TabName = StringTable.GetString439();
            }
        }

        private void ParseJSON(JSONNode Settings)
        {
            if (Settings != null)
            {
                ParseChildNodes(Settings);
            }
        }

        /// <summary>
        /// Returns true on the first key matching Key exactly or Key plus a StringTable suffix,
        /// ignoring case. Add always runs and records the key. With AllowFileOverride true, Act
        /// runs only the first time the key is seen across files. With false it runs on every
        /// match, so a later file overwrites.
        /// </summary>
        private bool CheckAndSet(JSONObject Settings, String Key, Action<JSONNode> Act = null, bool AllowFileOverride = false)
        {
            string LowerKey = Key.ToLower();
            foreach (KeyValuePair<String, JSONNode> kvp in Settings)
            {
                string FileKey = kvp.Key.ToLower();
                if (FileKey == LowerKey || FileKey == LowerKey + StringTable.GetString857())
                {
                    if (checkedSettings.Add(LowerKey) || !AllowFileOverride)
                    {
                        Act?.Invoke(kvp.Value);
                    }
                    return true;
                }
            }
            return false;
        }

        private void ParseChildNodes(JSONNode Settings)
        {
            // A root that is not a JSON object is ignored, so that file contributes no settings.
            var SettingObject = Settings.AsObject;
            if (SettingObject == null)
            {
                return;
            }
            // These calls pass no action; a match only records the key in checkedSettings.
            CheckAndSet(SettingObject, StringTable.GetString858());
			CheckAndSet(SettingObject, StringTable.GetString859());
			CheckAndSet(SettingObject, StringTable.GetString860(), b => SummarizerIntegration = (bool)b);
			CheckAndSet(SettingObject, StringTable.GetString861(), b => TracesEnabled = !String.IsNullOrEmpty((string)b));
			CheckAndSet(SettingObject, StringTable.GetString862(), b => ApplicationName = (string)b, true);

            JSONObject AddinSettings = null;
            // AddinSettings is assigned inside the callback, and it stays null when the value is
            // not an object, which the null check below guards.
            if (CheckAndSet(SettingObject, StringTable.GetString441(), n => AddinSettings = n.AsObject))
            {
                if (AddinSettings != null)
                {
                    CheckAndSet(AddinSettings, StringTable.GetString863(), b => TabName = (string)b, true);
                    CheckAndSet(AddinSettings, StringTable.GetString469(), b => ShowNews = (bool)b);
                    CheckAndSet(AddinSettings, StringTable.GetString476(), b => OutlookCreateWithAttachment = (bool)b);
                }
            }
        }
    }
}
