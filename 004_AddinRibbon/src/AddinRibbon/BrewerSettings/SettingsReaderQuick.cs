/*
 * Loads settings from up to two JSON files, first the spool file in RibbonUtils.SpoolDir and then
 * the user settings file under ApplicationData, applying each file's values onto the inherited
 * defaults. A shared set of found keys lets the later file override the earlier one for most
 * settings. The application and tab names keep the first value found. If either name is missing
 * from both files, both fall back to their defaults.
 */
using AddinRibbon.Utils;
using ValbeVio;
using ValbeVio.Properties;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace AddinRibbon.BrewerSettings
{
    /// <summary>
    /// Leitet die Einstellungen aus den Mandanteninformationen im xml-Pfad
    /// und der user.settings ab
    /// </summary>
    public class SettingsReaderQuick : SettingsReader
    {
        /// <summary>
        /// SettingsWriter uses the same path, so values the user saved are read back here.
        /// </summary>
        private static readonly string UserSettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Resources.SettingWriter_SettingsPath, Resources.ApplicationName, Resources.SettingWriter_User_Filename);
        
        /// <summary>
        /// This holds the lower-cased keys seen in any file so far. GetSetting fills it, and it is
        /// consulted for only-new settings and for the name fallback.
        /// </summary>
        private HashSet<string> FoundSettings = new HashSet<string>();

        /// <summary>
        /// C'tor of SettingsReaderQuick
        /// </summary>
        public SettingsReaderQuick()
        {
            QuickLogger.LogInfo("Starting quick settings");
            FillQuickSettings();
        }

        private void FillQuickSettings()
        {
            string SpoolFile = Path.Combine(RibbonUtils.SpoolDir, Resources.SpoolFile);
            if (File.Exists(SpoolFile))
            {
                // The spool file is read first, so for keys that are applied only once, its value
                // wins over the user settings.
                FillQuickSettings(SpoolFile);
            }
            if (File.Exists(UserSettingsPath))
            {
                FillQuickSettings(UserSettingsPath);
            }

            // Both names reset together. For example, a spool file with an application name but no
            // tab name still ends up with the default name and the default tab.
            if (!FoundSettings.Contains(Resources.Settings_ApplicationName.ToLower()) || !FoundSettings.Contains(Resources.Settings_ApplicationNameTab.ToLower()))
            {
                ApplicationName = Resources.ApplicationName_Default;
                TabName = Resources.ApplicationName_Tab_Default;
            }
        }

        private void FillQuickSettings(string FilePath)
        {
            string file = File.ReadAllText(FilePath);
            JSONNode Node = JSON.Parse(file);
            if (Node != null)
            {
                FillSettings(Node);
            }
        }

        /// <summary>
        /// Searches the object's direct children case-insensitively for Key, or Key with the dev
        /// suffix. It stops at the first match and returns whether one was found. Apply runs unless
        /// OnlyApplyNew is set and the key was already found in an earlier call.
        /// </summary>
        private bool GetSetting(JSONObject Node, string Key, Action<JSONNode> Apply = null, bool OnlyApplyNew = false)
        {
            string Name = Key.ToLower();
            foreach (KeyValuePair<string, JSONNode> NextNode in Node)
            {
                string NodeName = NextNode.Key.ToLower();
                if (NodeName == Name || NodeName == Name + Resources.Node_Dev_String)
                {
                    // Add runs first on every match, so the key is recorded even when OnlyApplyNew
                    // is false.
                    if (FoundSettings.Add(Name) || !OnlyApplyNew)
                    {
                        Apply?.Invoke(NextNode.Value);
                    }
                    return true;
                }
            }
            return false;
        }

        private void FillSettings(JSONNode Node)
        {
            // AsObject is null for arrays and plain values, so a root that is not an object
            // contributes nothing.
            if (!(Node.AsObject is JSONObject ParsedNode))
            {
                return;
            }

            // These calls have no callback, so they only record the key as found.
            GetSetting(ParsedNode, Resources.Settings_SummarizerIntegration);
            GetSetting(ParsedNode, Resources.Settings_OutlookCreateWithAttachment);
            GetSetting(ParsedNode, Resources.Settings_SummarizerIntegrationEventSource, (Value) => SummarizerIntegration = (bool)Value);
            // Any non-empty string enables traces.
            GetSetting(ParsedNode, Resources.Settings_Traces, (Value) => TracesEnabled = !string.IsNullOrEmpty((string)Value));
            GetSetting(ParsedNode, Resources.Settings_ApplicationName, (Value) => ApplicationName = (string)Value, true);

            JSONObject Addin = null;
            // GetSetting returns true even when the value is not an object, so Addin can still be
            // null here.
            if (GetSetting(ParsedNode, Resources.Settings_AddinOptions, (Value) => Addin = Value.AsObject))
            {
                if (!(Addin is null))
                {
                    // The tab name lives inside the options object, but it shares FoundSettings
                    // with the top-level keys.
                    GetSetting(Addin, Resources.Settings_ApplicationNameTab, (Value) => TabName = (string)Value, true);
                    GetSetting(Addin, Resources.Settings_ShowNews, (Value) => ShowNews = (bool)Value);
                    GetSetting(Addin, Resources.Settings_OutlookCreateWithAttachment, (Value) => OutlookCreateWithAttachment = (bool)Value);
                }
            }
        }
    }
}
