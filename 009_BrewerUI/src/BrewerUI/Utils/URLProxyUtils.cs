using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace BrewerUI.Utils
{
    public static class URLProxyUtils
    {
        private static Dictionary<string, string> CachedRedirects = new Dictionary<string, string>();

        private static object SerializeRequests = new object();

        /// <summary>
        /// Resolves a key once through a redirect request and caches only successful answers;
        /// failures retry next time.
        /// </summary>
        public static string GetRedirectedAddress(string Key, string Fallback)
        {
            // Requests run one at a time, and each can block the caller for up to half a second.
            lock (SerializeRequests)
            {
                if (CachedRedirects.ContainsKey(Key))
                {
                    return CachedRedirects[Key];
                }

                try
                {
                    HttpClientHandler Handler = new HttpClientHandler
                    {
                        AllowAutoRedirect = false
                    };

                    using (var Client = new HttpClient(Handler))
                    {
                        // A short timeout keeps the UI from waiting long; on timeout the fallback
                        // is returned.
                        Client.Timeout = TimeSpan.FromMilliseconds(500);

                        var Result = Client.GetAsync(ala.bat.Gv() + Key, HttpCompletionOption.ResponseHeadersRead).Result;

                        // Only a 302 response counts; other redirects or status codes return the
                        // fallback without caching.
                        if (Result.StatusCode == HttpStatusCode.Found && Result.Headers != null && Result.Headers.Location != null)
                        {
                            CachedRedirects.Add(Key, Result.Headers.Location.AbsoluteUri);

                            return Result.Headers.Location.AbsoluteUri;
                        }
                    }
                }
                catch { }

                return Fallback;
            }
        }
    }
}
