/*
 * Summaries of the BrewerUi facade.
 */
using BrewerUI.Summarize;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        partial void ShowSummarize(SettingsConnector Connector, string File, string Name)
        {
            EnsureApplication();
            ShowModal(new FileSummarize(Connector, File, Name));
        }
    }
}
