/*
 * Runs one batch job that syncs a local file into an existing Bellavex share through a
 * BellavexProcessor. The constructor builds the processor. Executor runs the sync with a fresh
 * cancellation source and, on success, hands the file path and the processor's last sync ID to the
 * settings connector. CancelExecutor cancels whatever run is in flight, and ProgressCallback feeds
 * the percentage that GetProgress reports.
 */
using Alvavex.Bellavex.Api;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Threading;
using SimpleJSON;
using System.Timers;
using BrewerUI;

using BrewerUI.Localization;

namespace Alvavex.Bellavex.Api
{
    public class BellavexSyncJobEntry : BatchJobEntry
    {
        private BellavexFileRequest FileRequest;
        private string ShareID;
        private string FileID;
        private BellavexUser User;
        private BellavexProcessor Processor;

        private CancellationTokenSource CancelToken;
        private int LastKnownProgress;
        SettingsConnector Connector;

        public BellavexSyncJobEntry(SettingsConnector Connector, BellavexFileRequest FileRequest, String ShareID, String FileID, BellavexUser User, String BaseAddress)
        {
            this.Connector = Connector;
            this.FileRequest = FileRequest;
            this.ShareID = ShareID;
            this.FileID = FileID;
            this.User = User;

            // A blank password selects the processor overload that takes only the user name;
            // otherwise the whole user object is passed. Both get a text lookup that runs on the
            // UI thread through Dispatcher.Invoke, which blocks the caller until the lookup
            // returns.
            if (String.IsNullOrWhiteSpace(User.Password))
            {
                Processor = new BellavexProcessor(BaseAddress, User.Name,
                    (string id) =>
                    {
                        return (string)Application.Current.Dispatcher.Invoke(new Func<ProxyFrameworkElement>(() =>
                        {
                            return BrewerUI.Localization.PublicVoidProxyElements.Peek(id);
                        }));
                    }
                );
            }
            else
            {
                Processor = new BellavexProcessor(BaseAddress, User,
                    (string id) => (string)Application.Current.Dispatcher.Invoke(new Func<ProxyFrameworkElement>(() =>
                        {
                            return BrewerUI.Localization.PublicVoidProxyElements.Peek(id);
                        }))
                    );
            }
        }

        public override string Name
        {
            get
            {
                return FileRequest.BellavexFileName;
            }
        }

        public string FullName
        {
            get 
            {
                return FileRequest.FilePath;
            }
        }

        public override void CancelExecutor()
        {
            // Copied to a local first so that Executor clearing the field between the null check
            // and Cancel cannot cause a null dereference.
            CancellationTokenSource Token = CancelToken;
            if (Token != null)
            {
                Token.Cancel();
            }
        }

        public override bool Executor()
        {
            try
            {
                CancelToken = new CancellationTokenSource();
                bool Result = Processor.SyncFileInShare(FileRequest, ShareID, FileID, ProgressCallback, CancelToken.Token);
                if (Result)
                {
                    // Both properties are set before the connector command runs, and LastSyncID is
                    // read only after the sync has finished.
                    Connector.setProperty("FileToBellavexSync", FullName);
                    Connector.setProperty("FileIDToBellavexSync", Processor.LastSyncID);
                    Connector.execute("syncBellavexFile");
                }
                else
                {
                    // The failure text is fetched on the UI thread and stored as the job's error
                    // message.
                    Application.Current.Dispatcher.Invoke(new Func<String>(()=>
                        {
                            return JobErrorMessage = (string)BrewerUI.Localization.PublicVoidProxyElements.Peek("BellavexSyncJobFail");
                        }));
                }

                CancelToken = null;
                return Result;
            }
            catch (Exception E)
            {
                JobErrorMessage = E.Message;
                return false;
            }

        }

        public void ProgressCallback(long Sent, long Total)
        {
            // A zero total counts as complete. Otherwise, for example, 512 of 2048 bytes gives
            // 0.25 * 100 = 25.
            LastKnownProgress = Total == 0 ? 100 : (int)(((float)Sent / (float)Total) * 100d);

            // Once everything is reported as sent, the job shows indeterminate progress instead of
            // a fixed bar.
            if (LastKnownProgress == 100)
            {
                JobIndeterminate = true;
            }
        }

        public override int GetProgress()
        {
            return LastKnownProgress;
        }

        public override void ItemAction()
        {
        }
    }
}
