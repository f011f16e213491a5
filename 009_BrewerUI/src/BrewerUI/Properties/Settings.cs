/*
 * The settings BrewerUI's pages read as constants (there is no settings file): profile setting
 * names, localization keys, file extensions, an engine command and a link.
 */
namespace BrewerUI.Properties
{
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        public string OcrActions => "OcrActions";
        public string ForcePDF => "ForcePDF";
        public string OutputFilename => "DestinationFilename";
        public string AllowConcurrent => "AllowConcurrentInvokes";
        public string ExtPdf => ".pdf";
        public string ExtBrewer => ".<Extension>";
        public string ExtOther => ".*";
        public string NoAction => "<DocumentName>";
        public string Empty => "";
        public string WorkflowNameTitle => "WorkflowNameTitle";
        public string WorkflowCmdTitle => "WorkflowCmdTitle";
        public string DoxiviewTitle => "DoxiviewTitle";
        public string DoxiviewDescription => "DoxiviewDescription";
        public string ConcurrentInvokesTitle => "ConcurrentInvokesTitle";
        public string ConcurrentInvokesDescription => "ConcurrentInvokesDescription";
        public string BrushForeground => "BrushForeground";
        public string BrushForeground_Over => "BrushForeground_Over";
        public string TryOpenEmailClient => "TryOpenEmailClient";
        public string LinkDoxiviewGithub => "https://www.example.com/doxiview";
    }
}
