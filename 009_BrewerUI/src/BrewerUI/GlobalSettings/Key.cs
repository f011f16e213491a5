/*
 * The keys of the global settings and feedback screens: the menu items' names (each equal to the
 * x:Name of its item in GlobalSettingsWindow.xaml), the connector properties that enable them, and
 * the other properties, localization keys and fixed texts that these screens read.
 */
namespace BrewerUI.GlobalSettings
{
    internal static class Key
    {
        public const string GLOBALSETTINGS_MENU_UPDATE = "GlobalSettingsUpdate";
        public const string GLOBALSETTINGS_MENU_PROXY = "GlobalSettingsProxy";
        public const string GLOBALSETTINGS_MENU_LANGUAGE = "GlobalSettingsLanguage";
        public const string GLOBALSETTINGS_MENU_EXTENSIONS = "GlobalSettingsExtensions";
        public const string GLOBALSETTINGS_MENU_EXPLORER = "GlobalSettingsExplorer";
        public const string GLOBALSETTINGS_MENU_ADDINS = "GlobalSettingsAddins";
        public const string GLOBALSETTINGS_MENU_LICENSE = "GlobalSettingsLicense";
        public const string GLOBALSETTINGS_MENU_STATISTICS = "GlobalSettingsStatistics";
        public const string GLOBALSETTINGS_MENU_THEME = "GlobalSettingsTheme";
        public const string GLOBALSETTINGS_MENU_FEEDBACK = "GlobalSettingsFeedback";
        public const string GLOBALSETTINGS_MENU_ABOUT = "GlobalSettingsAbout";
        public const string GLOBALSETTINGS_MENU_UPDATE_ENABLED = "GlobalSettingsUpdateEnabled";
        public const string GLOBALSETTINGS_MENU_PROXY_ENABLED = "GlobalSettingsProxyEnabled";
        public const string GLOBALSETTINGS_MENU_EXTENSIONS_ENABLED = "GlobalSettingsExtensionsEnabled";
        public const string GLOBALSETTINGS_MENU_EXPLORER_ENABLED = "GlobalSettingsExplorerEnabled";
        public const string GLOBALSETTINGS_MENU_ADDINS_ENABLED = "GlobalSettingsAddinsEnabled";
        public const string GLOBALSETTINGS_MENU_LICENSE_ENABLED = "GlobalSettingsLicenseEnabled";
        public const string GLOBALSETTINGS_MENU_STATISTICS_ENABLED = "GlobalSettingsStatisticsEnabled";
        public const string GLOBALSETTINGS_MENU_FEEDBACK_ENABLED = "GlobalSettingsFeedbackEnabled";
        public const string GLOBALSETTINGS_TITLE = "GlobalSettingsTitle";
        public const string GLOBALSETTINGS_VERSION_PARAM = "VersionInfo";
        public const string GLOBALSETTINGS_VERSION_OPENSOURCELICENCES = "OpenSourceLicencesUrl";
        public const string THEME = "Theme";
        public const string STATS_THEME = "Theme_";
        public const string BRAND_NAME = "BrandName";
        public const string ALVAVEX_SHORT_TITLE = "PdfBrewer";
        public const string WEBVIEW_DATA_FOLDER = "WebView2";
        public const string OPENSOURCELICECES_WEBVIEW_DATA_FOLDER = "OpenSourceLicences";
        public const string URL_PRIVACY_POLICY = "https://www.example.com/privacy";
        public const string FEEDBACK_USECASE_MAIN = "UsecaseMain";
        public const string FEEDBACK_MISSING_FUNCTION = "MissingFunction";
        public const string FEEDBACK_INVALIDEMAIL = "FeedbackInvalidEmail";
        public const string EMPTY_STRING = "";
        public const string COLON_SPACE = ": ";
        public const string UNKNOWN = "Unknown";
    }
}
