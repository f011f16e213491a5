/*
 * The global settings of the BrewerUi facade, over the settings behind the job.
 */
using BrewerUI.GlobalSettings;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        partial void ShowGlobalSettings(SettingsConnector Connector)
        {
            EnsureApplication();
            ShowModal(new GlobalSettingsWindow(new SettingsModel(Connector, string.Empty)));
        }
    }
}
