/*
 * Overlay that hosts the feedback survey and posts the answers. The XAML's ContentControl binds to
 * CurrentPage, so assigning it swaps the visible page: first FeedbackSurvey, then FeedbackThanks
 * after a successful send. FeedbackSurvey calls back BeforeSkipping or SendSurvey. Both callbacks
 * store their outcome in SettingsModel and save it before leaving the overlay.
 */
using BrewerUI.Utils;
using Alvavex.UI.Neo;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace BrewerUI.Feedback
{
    /// <summary>
    /// Lógica de interacción para FreewareFeedback.xaml
    /// </summary>
    public partial class FreewareFeedback : OverlayingUserControl
    {
        private SettingsModel Model;

        public FreewareFeedback(SettingsModel Model) : base()
        {
            InitializeComponent();
            this.Model = Model;
            // The survey page is given the skip and send handlers as delegates and reports back
            // only through them.
            CurrentPage = new FeedbackSurvey(BeforeSkipping, SendSurvey);
        }

        [Bindable(true)]
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register(Constants.CurrentPageProperty, typeof(System.Windows.Controls.UserControl), typeof(OverlayingUserControl));

        public System.Windows.Controls.UserControl CurrentPage
        {
            get { return (System.Windows.Controls.UserControl)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        private void BeforeSkipping()
        {
            // The closing value is saved before Skip, so FeedbackUtils.SkipCondition reads it on
            // the next check.
            Model.SetProperty(Constants.FreewareFeedbackLastClosingDateProperty, DateUtils.GetDaysSince1970());
            Model.Save();
            Skip();
        }

        private void SendSurvey(Survey Survey)
        {
            // .Result blocks until the post finishes. On failure, including the exception path
            // where ErrorExit has already run, Finish is called and the already-sent flag stays
            // unset, so the survey can be asked again.
            if (FreewareFeedbackSend(Survey).Result)
            {
                Model.SetProperty(Constants.FreewareFeedbackAlreadySentProperty, true);
                Model.Save();
                CurrentPage = new FeedbackThanks(Finish);
            }
            else
            {
                Finish();
            }
        }

        private async Task<bool> FreewareFeedbackSend(Survey Survey)
        {
            string RequestURL = (string)Model.GetPropertyFullPath(Constants.ContactUsMemcachedURIProperty);
            if (string.IsNullOrWhiteSpace(RequestURL))
            {
                RequestURL = URLProxyUtils.GetRedirectedAddress(Constants.ContactUsHostname, Constants.ContactUsHostnameMask);
            }
            try
            {
                using (var HttpClient = new HttpClient())
                {
                    // The fields are joined with the V1 to V4 separator constants in this fixed
                    // order, and the survey strings are inserted exactly as typed.
                    var Content = string.Concat(
                        Constants.CommonId,
                        Model.GetMachineId(),
                        Constants.V1Separator,
                        Model.GetPlainVersion(),
                        Constants.V2Separator,
                        Survey.feedback,
                        Constants.V3Separator,
                        Survey.satisfactionRate,
                        Constants.V4Separator,
                        Survey.email
                    );
                    var RequestMessage = new HttpRequestMessage(HttpMethod.Post, RequestURL) { Content = new StringContent(Content, Encoding.UTF8, Constants.CommonJSONMime) };
                    var Response = HttpClient.SendAsync(RequestMessage).Result;
                    Response.EnsureSuccessStatusCode();
                    // A reply containing Constants.TrialDaysLappuped counts as a failure even
                    // though the status was successful.
                    if (Response.Content.ReadAsStringAsync().Result.Contains(Constants.TrialDaysLappuped)) return false;
                }
            }
            catch
            {
                ErrorExit();
                return false;
            }
            return true;
        }
    }

    public class Survey
    {
        /// <summary>
        /// All three answers are plain strings, so satisfactionRate is sent as-is without numeric
        /// parsing.
        /// </summary>
        public string  satisfactionRate, feedback, email;
    }
}
