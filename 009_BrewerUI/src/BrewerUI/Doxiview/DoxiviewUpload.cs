/*
 * Queues one upload job per pipe-separated file name, all sharing the proxy read from the
 * settings, and shows the progress window modally until it is closed. An empty string still yields
 * one job, because Split keeps empty entries.
 */
using BrewerUI.BatchProgress;
using BrewerUI.Utils;
using System.Net;
using System.Net.Http;


namespace BrewerUI.Doxiview
{
    public static class DoxiviewUpload
    {
        public static void Upload(SettingsConnector Connector, string FileNames, bool openInvoice)
        {
            WebProxy clientProxy = WebUtils.GetProxy(Connector, false);

            BatchProgressWindow UploadQueue = new BatchProgressWindow(0);
            foreach (string FileName in FileNames.Split('|'))
            {
                UploadQueue.AddJob(new DoxiviewJobEntry(FileName, openInvoice, clientProxy));
            }

            UploadQueue.ShowDialog();
        }
    }
}
