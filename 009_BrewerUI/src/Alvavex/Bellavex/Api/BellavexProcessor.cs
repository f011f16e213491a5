/*
 * Talks to a Bellavex HTTP service through one HttpClient whose base address, proxy,
 * Accept-Language and Authorization header are set per instance, so each call's credentials depend
 * on which constructor ran and on any later login. CreateShare uploads files to a new share, logs
 * in with the returned manage user if no login has happened yet, then lists the share's file ids
 * and, if asked, its mail template. AddFilesToShare posts more files to an existing share and can
 * patch its title and deletion date. SyncFileInShare replaces one stored file's content under its
 * server-side name. Every call blocks on Result, and a non-OK status becomes a
 * BellaVexApiException built from the response body, except in SyncFileInShare, which returns
 * false.
 */
using BrewerUI;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;

namespace Alvavex.Bellavex.Api
{
    /// <summary>
    /// Wraps one HttpClient bound to the base address; every call blocks on .Result and throws
    /// BellaVexApiException built from the response body when the status is not 200.
    /// </summary>
    public class BellavexProcessor : IDisposable
    {
        /// <summary>
        /// Shared by every request; its default headers carry the language and whichever
        /// Authorization value was set last, so changing credentials affects all later calls on
        /// this instance.
        /// </summary>
        readonly HttpClient client;
        const String sourceKey = "source";
        const String codeParamKey = "code";
        const String titelParamKey = "title";
        /// <summary>
        /// Becomes true only after api/login returns OK; CreateShare checks it to decide whether to
        /// log in with the new share's manage user.
        /// </summary>
        private bool authorizationDone_;
        /// <summary>
        /// Holds the id from the last successful SyncFileInShare response and stays empty until
        /// then.
        /// </summary>
        public String LastSyncID { get; set; } = "";

        const string durationParamKey = "duration";
        string bellavexBaseAddress_;
        BellavexUser bellavexUser_;
        private string anonymousToken_;
        /// <summary>
        /// Maps an error id to the text used in thrown exceptions; the constructor replaces null
        /// with an identity mapping.
        /// </summary>
        private Func<string, string> getErrorMessage;

        public static string defaultGetError(string id){
            return id;
        }
        /// <summary>
        /// Sets up an unauthenticated client: UseProxy is on only when a proxy is given, and
        /// Accept-Language comes from the current thread's UI culture at construction time.
        /// </summary>
        public BellavexProcessor(string bellavexBaseAddress, Func<string, string> getErrorMessage, IWebProxy proxy = null){
            if (getErrorMessage == null) this.getErrorMessage = id => id;
            else
                this.getErrorMessage = getErrorMessage;
            bellavexBaseAddress_ = bellavexBaseAddress;
            client = new HttpClient(new HttpClientHandler { Proxy = proxy, UseProxy = proxy != null })
            {
                BaseAddress = new Uri(bellavexBaseAddress)
            };
            SetLanguage();
        }

        /// <summary>
        /// With a user, sets Basic credentials and logs in at once, so a failed login throws from
        /// the constructor before the user is stored; without one, the client stays
        /// unauthenticated.
        /// </summary>
        public BellavexProcessor(string bellavexBaseAddress, BellavexUser bellavexUser=null, Func<string, string> getErrorMessage=null, IWebProxy proxy = null) : this(bellavexBaseAddress, getErrorMessage, proxy)
        {
            if(bellavexUser != null)
            {
                SetAuthorizationHeaders(bellavexUser);
                LoginToBellavex();
                bellavexUser_ = bellavexUser;
            }
        }
        /// <summary>
        /// Sends the manage code with the Code scheme, uses no proxy and does not log in, so
        /// authorizationDone_ stays false and CreateShare will later switch to Basic credentials.
        /// </summary>
        public BellavexProcessor(string bellavexBaseAddress, string manageUser, Func<string, string> getErrorMessage=null) : this(bellavexBaseAddress, getErrorMessage)
        {
            SetAnonymousAuthorization(manageUser);
            anonymousToken_ = manageUser;
        }

        public BellavexResult CreateShare(List<BellavexFileRequest> files, BellavexDeposit deposit, bool generateMailTemplate = true, Action<long, long> progress = null)
        {
            // The result fields come from the upload response; User stays null for instances built
            // without a user.
            BellavexResult ret = new BellavexResult(bellavexBaseAddress_);

            BellavexUploadResult doxiResult = UploadFiles(files, deposit, progress);

            ret.BellavexRetrieveCode = doxiResult.ViewUser;
            ret.BellavexManageCode = doxiResult.ManageUser;
            ret.Folder = doxiResult.FolderId;
            ret.Share = doxiResult.ShareId;
            ret.User = bellavexUser_;
            ret.ManageUser = doxiResult.ManageUser;
            //Obtener Fileids y guardar en la respuesta
            if (!authorizationDone_)
            {
                // Uses the manage user name with an empty password; this replaces any Code header,
                // so every later call on this instance uses these credentials.
                BellavexUser du = new BellavexUser(doxiResult.ManageUser, "");
                SetAuthorizationHeaders(du);
                LoginToBellavex();
            }
            // Needs an authenticated client, which is why the login above comes first.
            ret.FileIDs = FetchFileIDs(doxiResult.ShareId);
            // The mail template is fetched only when generateMailTemplate is true; otherwise
            // MailBody and MailSubject stay unset.
            if (generateMailTemplate)
            {
                BellavexMessageInfo dmi = GetMailTemplate(doxiResult.ShareId);
                ret.MailBody = dmi.Body;
                ret.MailSubject = dmi.Subject;
            }
            return ret;
        }

        /// <summary>
        /// Returns (name, id) pairs in the order of the link's children array; duplicate names stay
        /// as separate entries.
        /// </summary>
        private List<KeyValuePair<string,string>> FetchFileIDs(long shareId)
        {
            List<KeyValuePair<string, string>> ret = new List<KeyValuePair<string, string>>();

            HttpResponseMessage response = client.GetAsync(String.Format("links/{0}",shareId)).Result;
            if (response.StatusCode == HttpStatusCode.OK)
            {
                JSONNode linkJson = JSON.Parse(response.Content.ReadAsStringAsync().Result);
                
                foreach (JSONObject item in linkJson.AsObject["children"].AsArray)
                {
                    string childId = item["id"];
                    // Keeps the part before the last 'V', e.g. "a1b2V3" becomes "a1b2"; an id with
                    // no 'V' makes LastIndexOf return -1 and Substring throw.
                    childId = childId.Substring(0, childId.LastIndexOf('V'));
                    ret.Add(new KeyValuePair<string, string>(item["name"], childId));
                }
            }
            else
            {
                throw new BellaVexApiException(GetErrorDeSerialized(response.Content.ReadAsStringAsync().Result));
            }
            return ret;
        }

        /// <summary>
        /// Finds the child whose trimmed id (same 'V' rule as FetchFileIDs) equals fileID and
        /// returns its name; if no child matches, it throws the localized not-found message.
        /// </summary>
        private string FetchServerFileName(string shareID, string fileID)
        {
            HttpResponseMessage response = client.GetAsync("links/" + shareID).Result;
            if (response.StatusCode == HttpStatusCode.OK)
            {
                JSONNode linkJson = JSON.Parse(response.Content.ReadAsStringAsync().Result);

                foreach (JSONObject item in linkJson.AsObject["children"].AsArray)
                {
                    // A child without permissions that comes before the match ends the whole
                    // search with the same not-found message.
                    if(item["permissions"] == null)
                    {
                        throw new Exception(this.getErrorMessage("BellavexFileNotFoundInServer"));
                    }
                    string childId = item["id"];
                    if(fileID == childId.Substring(0,childId.LastIndexOf('V')))
                    {
                        return item["name"];
                    }
                }
            }
            else
            {
                throw new BellaVexApiException(GetErrorDeSerialized(response.Content.ReadAsStringAsync().Result));
            }
            throw new Exception(this.getErrorMessage("BellavexFileNotFoundInServer"));
        }

        /// <summary>
        /// Reads the subject and body of the share's mail; both callers copy them into a
        /// BellavexResult.
        /// </summary>
        private BellavexMessageInfo GetMailTemplate(long shareId)
        {
            HttpResponseMessage response = client.GetAsync(String.Format("api/shares/{0}/mail", shareId)).Result;
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return BellavexMessageInfo.fromJson(response.Content.ReadAsStringAsync().Result);
            }
            else
            {
                throw new BellaVexApiException(GetErrorDeSerialized(response.Content.ReadAsStringAsync().Result));
            }
        }
        private BellavexErrorMessage GetErrorDeSerialized(string error)
        {
            return BellavexErrorMessage.fromJson(error);
        }

        /// <summary>
        /// Replaces the Authorization header with Basic and Base64 of "name:password" encoded as
        /// ASCII, e.g. name "u" and password "p" give "dTpw"; ASCII encoding turns any non-ASCII
        /// character into '?' first.
        /// </summary>
        void SetAuthorizationHeaders(BellavexUser bellavexUser){

            if (bellavexUser == null) throw new Exception("Bellavex user is not defined.");
            if (string.IsNullOrEmpty(bellavexUser.Name)) throw new ArgumentException("User name is null or empty.");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                      Convert.ToBase64String(ASCIIEncoding.ASCII.GetBytes(
                          $"{bellavexUser.Name}:{GetPasswordClear(bellavexUser.Password)}")));
        }
        void SetAnonymousAuthorization(string manageUser)
        {
            if (string.IsNullOrEmpty(manageUser)) throw new ArgumentException("manageUser is null or empty.");
            // The manage code itself is the credential.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Code",manageUser);
        }

        /// <summary>
        /// Checks the current Authorization header against api/login; on success it marks the
        /// instance as logged in, otherwise it throws, so it never returns false.
        /// </summary>
        internal bool LoginToBellavex()
        {
            HttpResponseMessage response = client.GetAsync("api/login").Result;
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new BellaVexApiException(GetErrorDeSerialized(response.Content.ReadAsStringAsync().Result));
            }
            authorizationDone_ = true;
            return true;
        }

        /// <summary>
        /// Builds one multipart request with one part per file, all named "file", then the source,
        /// the optional code and title, and a duration unless the deposit never expires; posts it
        /// to shares and parses the upload result.
        /// </summary>
        BellavexUploadResult UploadFiles(IEnumerable<BellavexFileRequest> files, BellavexDeposit deposit, Action<long, long> progress)
        {
            using (var formDataContent = new MultipartFormDataContent())
            {
                // Due to this multipart (and possible future uploading) additions in the header should 
                // apply to all contents. If a specific content needs different header, this should be done explicitly.
                formDataContent.Headers.Add("Content-Encoding", "utf-8");
                formDataContent.Headers.ContentType.CharSet = "utf-8";

                foreach (var doxifile in files)
                {
                    // The whole file is already in memory; the stream only wraps its byte array.
                    var fileContent = new StreamContent(new MemoryStream(doxifile.Content));
                    fileContent.Headers.Add("Content-Disposition", $@"form-data; name=""file""; filename=""{GetUtf8FileName(doxifile.BellavexFileName)}""");
                    fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");
                    formDataContent.Add(fileContent);
                }
                formDataContent.Add(new StringContent(deposit.Source), sourceKey);

                if (!string.IsNullOrEmpty(deposit.UserDefinedCode))
                {
                    formDataContent.Add(new StringContent($"{deposit.UserDefinedCode}"), codeParamKey);
                }

                if (!string.IsNullOrEmpty(deposit.Title))
                {
                    formDataContent.Add(new StringContent(deposit.Title), titelParamKey);
                }

                if (!deposit.ExpiredNever)
                {
                    // Lifetime in whole seconds from now, truncated by the cast: an ExpiredDate
                    // two days ahead gives about 172800, and a past date gives a negative number.
                    formDataContent.Add(new StringContent($"{((long)(deposit.ExpiredDate-DateTime.Now).TotalSeconds).ToString(CultureInfo.InvariantCulture)}"), durationParamKey);
                }
                HttpResponseMessage response;
                // With a callback, the content is wrapped in ProgressableStreamContent with a 4096
                // buffer so the upload can be followed; without one, it is posted directly.
                if (progress != null)
                {
                    var streamContent = new ProgressableStreamContent(formDataContent, 4096, progress);
                    response = client.PostAsync("shares", streamContent).Result;
                } else
                {
                    response = client.PostAsync("shares", formDataContent).Result;
                }


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return BellavexUploadResult.fromJson(response.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    throw new BellaVexApiException(GetErrorDeSerialized(response.Content.ReadAsStringAsync().Result));
                }
            }
        }

        /// <summary>
        /// Turns each UTF-8 byte into one char so the header holds the raw UTF-8 bytes, e.g. "é"
        /// (bytes C3 A9) becomes the two chars "Ã©"; ASCII names pass through unchanged.
        /// </summary>
        static string GetUtf8FileName(string fileName)
    => Encoding.UTF8.GetBytes(fileName).Aggregate(String.Empty, (current, b) => current + (char)b);
        /// <summary>
        /// Posts a JSON search whose CodePattern is the given code to api/shares and parses the
        /// share from the reply.
        /// </summary>
        internal ShareInfo GetShareByCode(string code)
        {
            SearchCriteria sc = new SearchCriteria
            {
                CodePattern = code
            };
            var json = sc.toJson().ToString();
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            HttpResponseMessage response = client.PostAsync($"api/shares", content).Result;
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ShareInfo.fromJson(response.Content.ReadAsStringAsync().Result);
            }
            else
            {
                throw new BellaVexApiException(GetErrorDeSerialized(response.Content.ReadAsStringAsync().Result));
            }
        }

        /// <summary>
        /// Sends only the source with the files, so title and expiry are not part of the upload;
        /// when overrade is true they are applied afterwards with PATCH requests.
        /// </summary>
        internal BellavexResult AddFilesToShare(long shareId, List<BellavexFileRequest> files, BellavexDeposit deposit, bool overrade)
        {
            using (var formDataContent = new MultipartFormDataContent())
            {
                // Due to this multipart (and possible future uploading) additions in the header should 
                // apply to all contents. If a specific content needs different header, this should be done explicitly.
                formDataContent.Headers.Add("Content-Encoding", "utf-8");
                formDataContent.Headers.ContentType.CharSet = "utf-8";

                foreach (var doxifile in files)
                {
                    var fileContent = new StreamContent(new MemoryStream(doxifile.Content));
                    fileContent.Headers.Add("Content-Disposition", $@"form-data; name=""file""; filename=""{GetUtf8FileName(doxifile.BellavexFileName)}""");
                    fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");
                    formDataContent.Add(fileContent);
                }
                formDataContent.Add(new StringContent(deposit.Source), sourceKey);

                HttpResponseMessage response = client.PostAsync($"api/shares/{shareId}/files", formDataContent).Result;
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new BellaVexApiException(GetErrorDeSerialized(response.Content.ReadAsStringAsync().Result));
                }
                BellavexResult retBellavexSHareContainer = new BellavexResult(bellavexBaseAddress_);
                // The template is read even when overrade is false, so the result always carries
                // mail text.
                BellavexMessageInfo dmi = GetMailTemplate(shareId);
                retBellavexSHareContainer.MailBody = dmi.Body;
                retBellavexSHareContainer.MailSubject = dmi.Subject;
                if (overrade)
                {
                    var patchMethod = new HttpMethod("PATCH");
                    // The title gets its own PATCH and is sent only when it is non-empty.
                    if (!string.IsNullOrEmpty(deposit.Title))
                    {
                        ShareUpdate patchShare = new ShareUpdate
                        {
                            Title = deposit.Title
                        };
                        HttpRequestMessage reqs = new HttpRequestMessage(patchMethod, $"api/shares/{shareId}?{sourceKey}={deposit.Source}")
                        {
                            Content = new StringContent(patchShare.toJson().ToString(), Encoding.UTF8, "application/json")
                        };
                        response = client.SendAsync(reqs).Result;
                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            throw new BellaVexApiException(GetErrorDeSerialized(response.Content.ReadAsStringAsync().Result));
                        }
                    }
                    ShareUpdate su = new ShareUpdate();
                    HttpRequestMessage req;
                    // For a deposit that never expires, an update without DeleteDate is sent;
                    // otherwise the local ExpiredDate is converted to UTC first.
                    if (deposit.ExpiredNever)
                    {
                        req = new HttpRequestMessage(patchMethod, $"api/shares/{shareId}?{sourceKey}={deposit.Source}")
                        {
                            Content = new StringContent(su.toJson().ToString(), Encoding.UTF8, "application/json")
                        };
                    }
                    else
                    {
                        su.DeleteDate = deposit.ExpiredDate.ToUniversalTime();
                        req = new HttpRequestMessage(patchMethod, $"api/shares/{shareId}?{sourceKey}={deposit.Source}")
                        {
                            Content = new StringContent(su.toJson().ToString(), Encoding.UTF8, "application/json")
                        };
                    }
                    response = client.SendAsync(req).Result;
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new BellaVexApiException(GetErrorDeSerialized(response.Content.ReadAsStringAsync().Result));
                    }
                    // Read again after patching so the returned mail matches the updated share.
                    dmi = GetMailTemplate(shareId);
                    retBellavexSHareContainer.MailBody = dmi.Body;
                    retBellavexSHareContainer.MailSubject = dmi.Subject;
                }
                return retBellavexSHareContainer;
            }
        }

        /// <summary>
        /// Returns its input unchanged, so the Basic header uses the stored password as it is.
        /// </summary>
        private string GetPasswordClear(string hash)
        {
            return hash;
        }

        void SetLanguage()
        {
            // Added once per client; e.g. a German UI culture sends "de".
            client.DefaultRequestHeaders.Add("Accept-Language", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
        }

        #region IDisposable Support
        /// <summary>
        /// Disposes the shared client; calls on this instance afterwards fail.
        /// </summary>
        public void Dispose()
        {
            client.Dispose();
        }
        #endregion

        /// <summary>
        /// Looks up the lowercased extension under HKEY_CLASSES_ROOT and reads its Content Type
        /// value, e.g. ".PDF" is looked up as ".pdf"; a missing key or value gives
        /// application/unknown.
        /// </summary>
        private string GetMimeType(string fileName)
        {
            string mimeType = "application/unknown";
            string ext = System.IO.Path.GetExtension(fileName).ToLower();
            using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ext))
            {
                if (regKey != null && regKey.GetValue("Content Type") != null)
                    mimeType = regKey.GetValue("Content Type").ToString();
            }
            return mimeType;
        }

        /// <summary>
        /// Uploads one file's new content to the storage endpoint with fileID as target, naming the
        /// part after the file's existing server name and typing it from the local path's
        /// extension.
        /// </summary>
        internal bool SyncFileInShare(BellavexFileRequest doXifile, string shareID, string fileID, Action<long, long> progress, CancellationToken token)
        { 
            using (var formDataContent = new MultipartFormDataContent())
            {
                // Due to this multipart (and possible future uploading) additions in the header should 
                // apply to all contents. If a specific content needs different header, this should be done explicitly.
                formDataContent.Headers.Add("Content-Encoding", "utf-8");
                formDataContent.Headers.ContentType.CharSet = "utf-8";

                var fileContent = new StreamContent(new MemoryStream(doXifile.Content));
                // The server name is fetched first, so an unknown fileID throws before any upload
                // starts.
                fileContent.Headers.Add("Content-Disposition",
                    $@"form-data; name=""file""; filename=""{GetUtf8FileName(FetchServerFileName(shareID, fileID))}""");
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse(GetMimeType(doXifile.FilePath));
                formDataContent.Add(fileContent);

                // Unlike the other uploads, progress is wrapped without a null check and is also
                // called directly below, so this method expects a callback.
                var streamContent = new ProgressableStreamContent(formDataContent, 4096, progress);
                // storage/<bucket>/content  (stored at @/<bucket> in target)
                // target=<target-id>

                HttpResponseMessage response = client.PostAsync($"storage/BellavexAccount/content?target=" + fileID, streamContent, token).Result;
                // Called with (-1, -1) once the post has returned, whatever the status; a
                // cancelled or failed request throws from Result first and skips this call.
                progress(-1, -1);
                // The body is parsed as JSON and LastSyncID is set only for a successful response.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    JSONNode parsed = JSON.Parse(response.Content.ReadAsStringAsync().Result);
                    // A body that does not parse to a JSON object makes the method return false
                    // and leaves LastSyncID unchanged.
                    JSONObject actualobj = parsed?.AsObject;
                    if (actualobj == null)
                    {
                        return false;
                    }
                    LastSyncID = actualobj["id"];
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }

}
