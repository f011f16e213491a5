/*
 * Upload to Doxiview in the BrewerUi facade.
 */
using BrewerUI.Doxiview;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        partial void UploadDoxiview(SettingsConnector Connector, string Files, bool OpenInvoice)
        {
            EnsureApplication();
            DoxiviewUpload.Upload(Connector, Files, OpenInvoice);
        }
    }
}
