/*
 * Uploads one file as a multipart form to an online service inside the batch progress framework,
 * then opens the returned document in the browser. Executor blocks on the POST while a
 * progress-reporting wrapper updates LastKnownProgress for GetProgress. CancelExecutor cancels a
 * token that exists only during that request. If the request fails against the primary host, the
 * entry switches host and reruns itself. The id read from the response body feeds the link built
 * by VisitLink, which opens at most once per entry.
 */
using BrewerUI.BatchProgress;
using BrewerUI.Utils;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;


namespace BrewerUI.Doxiview
{
    public class DoxiviewJobEntry : BatchJobEntry
    {
        /// <summary>
        /// Holds a placeholder until a successful upload replaces it with the response body.
        /// </summary>
        public string ResultGUID = "help_feedback";
        private string DoxiviewServer = URLProxyUtils.GetRedirectedAddress("https://www.forms-portal.example/", "primary-upload.example");

        private WebProxy Proxy;
        private string FileName;
        private int LastKnownProgress;

        private CancellationTokenSource CancelToken;

        /// <summary>
        /// Set after the first browser launch, so later VisitLink calls do nothing.
        /// </summary>
        private bool visited_ = false;
        private bool OpenInvoice;

        public DoxiviewJobEntry(string FileName, bool openInvoice, WebProxy Proxy = null)
        {
            this.FileName = FileName;
            this.Proxy = Proxy;
            this.OpenInvoice = openInvoice;
        }

        public override string Name { get => Path.GetFileName(FileName); }

        public override void CancelExecutor()
        {
            if (CancelToken != null)
            {
                CancelToken.Cancel();
            }
        }

        /// <summary>
        /// Returns true whenever no exception reaches the outer catch. Any exception caught there,
        /// such as a missing file, is stored in JobErrorMessage and gives false.
        /// </summary>
        public override bool Executor()
        {
            bool UseFallback = false;

            try
            {
                using (var httpClient = (Proxy != null) ? new HttpClient(new HttpClientHandler() { Proxy = this.Proxy } ) : new HttpClient())
                using (var fileToUploadContent = new StreamContent(new FileStream(FileName, FileMode.Open, FileAccess.Read)))
                {
                    // The filename goes into the header as raw UTF-8 bytes; see GetUtf8FileName.
                    fileToUploadContent.Headers.Add("Content-Disposition", string.Format("form-data; name=\"file\"; filename=\"{0}\"", GetUtf8FileName(FileName)));
                    fileToUploadContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");
                    var formDataContent = new MultipartFormDataContent();
                    formDataContent.Headers.ContentType.CharSet = "utf-8";
                    formDataContent.Add(fileToUploadContent);
                    
                    CancelToken = new CancellationTokenSource();
                    ProgressableStreamContent progressableStreamContent = new ProgressableStreamContent(formDataContent, 4096, ProgressCallback);

                    HttpResponseMessage response = null;
                    try
                    {
                        // .Result blocks the calling thread until the upload finishes, and
                        // failures arrive wrapped in AggregateException.
                        response = httpClient.PostAsync(this.DoxiviewServer + "/members/api_2_0_0/upload.asp?ext=pdf", progressableStreamContent, CancelToken.Token).Result;
                    }
                    catch (AggregateException) when (!CancelToken.IsCancellationRequested)
                    {
                        // Only the primary host value triggers the switch, so the rerun can switch
                        // at most once; a failure on any other host is rethrown to the outer
                        // catch.
                        if (DoxiviewServer == "primary-upload.example")
                        {
                            UseFallback = true;
                            DoxiviewServer = "fallback-upload.example";
                            if (!Executor())
                            {
                                return false;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }

                    CancelToken = null;

                    // After a fallback, the inner call has already read the response and opened
                    // the link, so this level skips both.
                    if (!UseFallback)
                    {
                        response.EnsureSuccessStatusCode();
                        ResultGUID = response.Content.ReadAsStringAsync().Result;

                        VisitLink();
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                JobErrorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Turns each UTF-8 byte into one char, so ASCII names pass unchanged while "é" (bytes C3
        /// A9) becomes the two chars "Ã©".
        /// </summary>
        private static string GetUtf8FileName(string fileName)
        {
            var bytesBOMless = Encoding.UTF8.GetBytes(fileName);

            return bytesBOMless.Aggregate(string.Empty, (current, b) => current + ((char)b));
        }

        /// <summary>
        /// Stores a whole percentage, so 2048 of 8192 bytes gives 25.
        /// </summary>
        public void ProgressCallback(long Sent, long Total)
        {
            LastKnownProgress = (int)(((float)Sent / (float)Total) * 100d);
        }

        public override int GetProgress()
        {
            return LastKnownProgress;
        }

        /// <summary>
        /// VisitLink already runs after a successful upload, and visited_ then stops this call from
        /// opening the browser again.
        /// </summary>
        public override void ItemAction()
        {
            // Only after successful upload
            if (Status == BatchJobStatus.Completed)
            {
                VisitLink();
            }
        }

        /// <summary>
        /// The link carries the URL-encoded result id, the file name without extension, a marker
        /// chosen by OpenInvoice and the extension without its dot, so "scan.pdf" yields "pdf". A
        /// name with no extension makes Substring(1) throw.
        /// </summary>
        public void VisitLink()
        {
            if (!visited_)
            {
                string IdLink = "help_feedback";
                if (OpenInvoice)
                {
                    IdLink = "invoice";
                }

                Process.Start(this.DoxiviewServer + "/MemberCenter/Details.aspx?ReturnUrl=https://" + this.DoxiviewServer + "/members/api_2_0_0/download_raw.asp?id=" + System.Net.WebUtility.UrlEncode(this.ResultGUID) + "&isFree=YES&tracking=" + System.Net.WebUtility.UrlEncode(Path.GetFileNameWithoutExtension(FileName)) + "&false=" + IdLink + "&nefalse=" + Path.GetExtension(FileName).Substring(1) + "&fetch=1");
                visited_ = true;
            }
        }
    }
}
