/*
 * Text recognition of the BrewerUi facade: the output name pattern, empty when cancelled.
 */
using BrewerUI.TextRecognition;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        partial void ShowOCR(SettingsConnector Connector, string Files, bool RunAsUtility, ref string Result)
        {
            EnsureApplication();
            FileOCR Window = new FileOCR(Connector, Files, RunAsUtility);
            ShowModal(Window);
            if (!Window.CanceledByUser)
                Result = Window.Result;
        }
    }
}
