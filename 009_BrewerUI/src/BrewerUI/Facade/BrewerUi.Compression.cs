/*
 * Compression of the BrewerUi facade: the output name pattern, empty when cancelled.
 */
using BrewerUI.Compression;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        partial void ShowCompression(SettingsConnector Connector, string Files, ref string Result)
        {
            EnsureApplication();
            FileCompression Window = new FileCompression(Connector, Files);
            ShowModal(Window);
            if (!Window.CanceledByUser)
                Result = Window.Result;
        }
    }
}
