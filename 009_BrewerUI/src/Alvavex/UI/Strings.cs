/*
 * The caption texts that CustomThumbnailPreviewerNeo reads from Strings.Main.Localization.
 * Plain English values, as the keys name them. Internal,
 * so it never clashes with an application's own Strings class.
 */
using System.Collections.Generic;

namespace Alvavex.UI
{
    internal static class Strings
    {
        internal static class Main
        {
            internal static class Localization
            {
                public static readonly Dictionary<string, string> Dictionary = new Dictionary<string, string>
                {
                    { "PageCaption", "Page" },
                    { "PageOfCaption", "of" }
                };
            }
        }
    }

    /// <summary>
    /// Resource keys of the toast colours (brushes in Themes/Generic.xaml, which an application
    /// may override); CustomToastNeo names them with nameof.
    /// </summary>
    internal static class GlobResNeo
    {
        public const string NeoSuccessFC = nameof(NeoSuccessFC);
        public const string NeoWarningFC = nameof(NeoWarningFC);
        public const string NeoErrorFC = nameof(NeoErrorFC);
        public const string NeoInfoFC = nameof(NeoInfoFC);
    }
}
