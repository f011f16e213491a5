/*
 * The progress of the engine's batch conversions in the BrewerUi facade. files is a JSON array
 * with one object per conversion: its track file, the document it makes and its result file.
 */
using BrewerUI.BatchProgress;
using BrewerUI.Utils;
using SimpleJSON;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        partial void ShowBatchProgress(SettingsConnector Connector, string Files, ref bool Result)
        {
            EnsureApplication();
            BatchProgressWindow Window = new BatchProgressWindow();
            foreach (JSONNode Entry in JSON.Parse(Files).AsArray)
                Window.AddJob(new ConversionJobEntry(Entry["TrackFile"], Entry["Document"], Entry["ResultFilename"]));
            Result = Window.RegisteredJobs > 0;
            if (Result)
                ShowModal(Window);
        }
    }
}
