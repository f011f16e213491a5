using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using FensaTo.UI;
using SimpleJSON;

namespace FensaTo.AddressExtraction
{
    /// <summary>
    /// Handy class for dealing with the Smart Address Parsing server quickly
    /// </summary>
    public static class AIUtils
    {
        /// <summary>
        /// Builds a fully configured <see cref="HttpClient"/> pointing to the Smart Address Parsing server
        /// </summary>
        /// <returns><see cref="HttpClient"/></returns>
        private static HttpClient BuildClient()
        {
            // The user part of basic auth packs four colon-separated values: the name, the buffer
            // size in MB, the log level, and a final "1:" with the town component. The server
            // reads these positions.
            byte[] cred = Encoding.ASCII.GetBytes(
                /* This can be different on other providers tan VellaTix */ Constants.AI_USERNAME.Trim() +
                /* Max buffer size in MB */ ":" + ((int)Constants.MAX_BUFFER_SIZE / (1024 * 1024)) +
                /* Log level [ERROR | WARNING | INFO | DEBUG | TRACE] */ ":" + Constants.AI_LOG_LEVEL +
                $":1:{DetailedAddressComponents.TOWN}");

            return new HttpClient
            {
                BaseAddress = new Uri(GetAIServerAddress()),
                DefaultRequestHeaders =
                {
                    Authorization = new AuthenticationHeaderValue(Constants.AI_BASIC_AUTH, Convert.ToBase64String(cred)),
                    Accept = { new MediaTypeWithQualityHeaderValue(Constants.AI_JSON_CONTENT_TYPE) }
                }
            };
        }

        /// <summary>
        /// The server is found through a 302 Location header with redirects turned off. Any
        /// failure, or a status other than Found, falls back to the default URI.
        /// </summary>
        private static string GetAIServerAddress()
        {
            // Use the address defined in the constant in case the ad-hoc server is not reachable
            string ServerAddress = Constants.AI_DEFAULT_SERVER_URI;

            // Try to determine the actual server address, this is needed because the address varies depending on the
            // auto-generated instance when an ad-hoc server is configured for a client
            // In this (advanced) procedure we are avoiding rely on the actual devops
            // gitlab-ci.yaml file, and instead using the "Location" server redirection header on a regular GET request
            try
            {
                HttpClientHandler ClientHandler = new HttpClientHandler
                {
                    AllowAutoRedirect = false,
                };
                using (HttpClient UrlClient = new HttpClient(ClientHandler))
                {
                    // The call blocks on .Result, so it runs synchronously each time a client is
                    // built.
                    HttpResponseMessage Result = UrlClient.GetAsync(Constants.AI_LEGACY_URI).Result;
                    if (Result.StatusCode == HttpStatusCode.Found && Result.Headers != null && Result.Headers.Location != null)
                    {
                        ServerAddress = Result.Headers.Location.AbsoluteUri;
                    }
                }
            }
            catch
            {
                // Whatever happens keep the constant address
            }

            return ServerAddress;
        }

        #region HttpClient
        private static readonly object ClientLock = new object();
        private static HttpClient InternalClient = null;
        /// <summary>
        /// Gets an <see cref="HttpClient"/> used for communication with the Smart Address Parsing server
        /// </summary>
        public static HttpClient Client
        {
            get
            {
                // Double-checked creation means one shared client is built once. Its base address
                // is fixed at the first access.
                if (InternalClient == null)
                {
                    lock (ClientLock)
                    {
                        if (InternalClient != null)
                            return InternalClient;

                        InternalClient = BuildClient();
                    }
                }

                return InternalClient;
            }
        }
        #endregion

        #region Other Methods
        /// <summary>
        /// Returns the Sender and Recipient addresses that can be found in the instance of a Smart Address
        /// Parsing server deployed ad-hoc for the given <see cref="UI.Alvavex.License"/>
        /// </summary>
        /// <param name="HOCR">HOCR file for the left page of an envelope. HOCR tags needed: word and
        /// its x,y,width,height components, that is 5 in total. See <see cref="HOCRProvider"/> class for
        /// more details on builtin HOCR shaping</param>
        /// <returns>Sender and Recipient addresses extracted from the page</returns>
        public static LetterMetadata QueryAddressRecognitionWebservice(string HOCR)
        {
            StreamContent content = new StreamContent(new MemoryStream(Encoding.UTF8.GetBytes(HOCR)));

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Constants.AI_MATCH_ADDRESS_CTLR)
            {
                Content = new MultipartFormDataContent
                {
                    { content, "file", "file" }
                }
            };

            // The request blocks on the result, and a non-success HTTP status throws before the body
            // is parsed.
            HttpResponseMessage Response = Client.SendAsync(request).Result;
            Response.EnsureSuccessStatusCode();
            string EnhancedHOCR = Response.Content.ReadAsStringAsync().Result;
            return ParseResult(EnhancedHOCR);
        }

        private static LetterMetadata ParseResult(string EnhancedHOCR)
        {
            // When the expected nesting is absent, Sender and Recipient keep their default values
            // with a null Address.
            LetterMetadata Addresses = new LetterMetadata();
            JSONNode Result = JSON.Parse(EnhancedHOCR);
            if (Result != null)
            {
                if (Result[Strings.AUTOMATIC_ADDRESS_RECOGNITION] is JSONObject AARObject)
                {
                    if (AARObject[Strings.DOCUMENT] is JSONObject AARDocument)
                    {
                        if (AARDocument[Strings.CHILDREN] is JSONArray AARChildren)
                        {
                            Addresses.Sender = new AddressInfo();
                            Addresses.Recipient = new AddressInfo();
                            InspectChildren(AARChildren, ref Addresses.Sender, ref Addresses.Recipient); // Looks for the desired objects recursively
                            // The left margin is the smaller left edge of the two boxes. An
                            // address that was never found is not taken into account.
                            Addresses.SuggestedLeftMargin = Addresses.Sender.Address == null ? Addresses.Recipient.BoundingBox.Left
                                : Addresses.Recipient.Address == null ? Addresses.Sender.BoundingBox.Left
                                : Math.Min(Addresses.Sender.BoundingBox.Left, Addresses.Recipient.BoundingBox.Left);
                            QuickLogger.LogInfo(String.Format("Sender AI address: {0}", Addresses.Sender));
                            QuickLogger.LogInfo(String.Format("Recipient AI address: {0}", Addresses.Recipient));
                        }
                    }
                }
            }
            return Addresses;
        }

        /// <summary>
        /// Words are searched depth-first in document order. Each word is attached to the sender or
        /// recipient according to the prefix of its confidence value.
        /// </summary>
        private static void InspectChildren(JSONArray ChildrenArray, ref AddressInfo SenderAddress, ref AddressInfo RecipientAddress)
        {
            foreach (JSONNode Node in ChildrenArray)
            {
                if (Node.IsObject)
                {
                    JSONObject ChildObject = Node.AsObject;
                    if (ChildObject[Strings.TEXT] is JSONString Text && !String.IsNullOrWhiteSpace(Text)) // This is a child containing text
                    {
                        if (ChildObject[Strings.WCONFIDENCE] is JSONObject WConfidence) // If has confidence then is attribute of text
                        {
                            if (WConfidence[Strings.VALUE] is JSONString Value)
                            {
                                if (Value.Value.StartsWith(Strings.SENDER_)) // This is sender confidence
                                {
                                    SetAddressInfo(ref SenderAddress, ChildObject, Text.Value);
                                }
                                else if (Value.Value.StartsWith(Strings.RECIPIENT_)) // This is recipient confidence
                                {
                                    SetAddressInfo(ref RecipientAddress, ChildObject, Text.Value);
                                }
                            }
                        }
                    }

                    if (ChildObject[Strings.CHILDREN] is JSONArray ChildArray) // Inspect grand-children
                    {
                        InspectChildren(ChildArray, ref SenderAddress, ref RecipientAddress);
                    }
                }
            }
        }

        private static void SetAddressInfo(ref AddressInfo AddressInfo, JSONObject Child, string Text)
        {
            // A word starts a new line when its vertical centre lies below the current box. Otherwise
            // it joins the current line with a space.
            char LineFeed = ' ';
            int x = Child[Strings.X].AsInt;
            int y = Child[Strings.Y].AsInt;
            int w = Child[Strings.WIDTH].AsInt;
            int h = Child[Strings.HEIGHT].AsInt;

            int PreviousBottom = AddressInfo.BoundingBox.Bottom;
            AddressInfo.ExtendBoundingBox(Rectangle.FromLTRB(x, y, x + w, y + h));

            if (y + h / 2 > PreviousBottom)
            {
                LineFeed = '\n';
            }

            // Only the first font name found is kept.
            if (String.IsNullOrWhiteSpace(AddressInfo.FontFamily))
            {
                if (Child[Strings.WCONFIDENCE] is JSONObject WConfidence)
                {
                    if (WConfidence[Strings.FONTNAME] is JSONString FontName)
                    {
                        AddressInfo.FontFamily = FontName.Value;
                    }
                }
            }

            if (AddressInfo.Address != null)
            {
                AddressInfo.Address += String.Format("{0}{1}", LineFeed, Text);
                return;
            }

            AddressInfo.Address = Text;
        }
        #endregion
    }
}
