/*
 * Decides whether the free-edition feedback survey is shown. FreewareFeedbackNeeded requires an
 * empty license key and a passing SkipCondition. It then takes either the local branch (survey not
 * yet sent and freeware limit exceeded) or the web service reply from CheckFreewareFeedbackForced,
 * where any failure counts as not forced.
 */
using BrewerUI.Utils;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BrewerUI.Feedback
{
    public class FeedbackUtils
    {
        /// <summary>
        /// The operators short-circuit, so the HTTP request runs only when the key is empty,
        /// SkipCondition passes and the local branch is false; .Result blocks the caller until the
        /// request ends.
        /// </summary>
        public static bool FreewareFeedbackNeeded(SettingsConnector Connector)
        {
            return
                string.IsNullOrEmpty(Connector.getLicense(true).Key) &&
                SkipCondition(Connector) &&
                (
                    (
                        !Connector.getPropertyAsBool(Constants.FreewareFeedbackAlreadySentProperty) &&
                        Connector.isFreewareLimitExceeded()
                    ) ||
                    (
                        CheckFreewareFeedbackForced(Connector).Result
                    )
                );
        }

        private static bool SkipCondition(SettingsConnector Connector)
        {
            int LastClosing;
            // A missing or non-numeric stored closing value allows the survey; a numeric one
            // allows it only when DateUtils.GetDaysSince1970 of that value is above zero.
            return !int.TryParse(Connector.getProperty(Constants.FreewareFeedbackLastClosingDateProperty), out LastClosing) ||
                DateUtils.GetDaysSince1970(LastClosing) > 0;
        }

        private async static Task<bool> CheckFreewareFeedbackForced(SettingsConnector Connector)
        {
            string RequestURL = Connector.getProperty(Constants.ContactUsMemcachedURI);
            if (string.IsNullOrWhiteSpace(RequestURL))
            {
                RequestURL = URLProxyUtils.GetRedirectedAddress(Constants.ContactUsHostname, Constants.ContactUsHostnameMask);
            }
            try
            {
                using (var HttpClient = new HttpClient())
                {
                    var Content = string.Concat(
                        Constants.CommonId,
                        Connector.getMachineId()
                    );
                    var RequestMessage = new HttpRequestMessage(HttpMethod.Post, RequestURL) { Content = new StringContent(Content, Encoding.UTF8, Constants.CommonJSONMime) };
                    var Response = HttpClient.SendAsync(RequestMessage).Result;
                    // A non-success status throws here, and the empty catch turns that, like any
                    // network error, into false.
                    Response.EnsureSuccessStatusCode();
                    return ParseResult(Response.Content.ReadAsStringAsync().Result);
                }
            }
            catch { }
            return false;
        }

        private static bool ParseResult(string Result)
        {
            return
                Result == Constants.EnableCommon ? true : false;
        }
    }
}
