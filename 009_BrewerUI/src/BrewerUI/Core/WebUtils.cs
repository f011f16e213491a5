using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrewerUI
{
    /// <summary>
    /// The proxy of the global settings (the keys the proxy page writes) for web requests.
    /// </summary>
    public static class WebUtils
    {
        /// <summary>
        /// Null when no proxy is enabled, unless IgnoreEnabled asks for the configured one anyway
        /// (to test it before enabling it). A proxy without host is null too.
        /// </summary>
        public static WebProxy GetProxy(SettingsConnector Connector, bool IgnoreEnabled)
        {
            if (!IgnoreEnabled && !Connector.getPropertyAsBool(Str.PROXY, Str.ENABLE))
                return null;

            string Host = Connector.getProperty(Str.PROXY, Str.Host);
            if (string.IsNullOrWhiteSpace(Host))
                return null;

            int.TryParse(Connector.getProperty(Str.PROXY, Str.PROXY_PORT), out int Port);
            WebProxy Proxy = Port > 0 ? new WebProxy(Host, Port) : new WebProxy(Host);
            string User = Connector.getProperty(Str.PROXY, Str.Username);
            if (!string.IsNullOrEmpty(User))
                Proxy.Credentials = new NetworkCredential(User, Connector.getProperty(Str.PROXY, Str.Password));
            return Proxy;
        }

        /// <summary>
        /// True when the product's web site answers through the proxy.
        /// </summary>
        public static async Task<bool> TestProxyAsync(WebProxy Proxy)
        {
            if (Proxy == null)
                return false;
            try
            {
                using (var Client = new HttpClient(new HttpClientHandler { Proxy = Proxy, UseProxy = true }) { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage Response = await Client.GetAsync(Properties.Resources.SolutionsWebsiteUrl))
                {
                    return Response.IsSuccessStatusCode;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
