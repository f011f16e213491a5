/*
 * Holds the feedback survey's answers in a view model and enables Send once a rating and a use
 * case are given. On Send, the e-mail is checked only when the user chose to include it. The
 * answers are then packed into a Survey, with use case and missing function as JSON, and passed to
 * the SendSurvey callback. Skip calls the other callback, and an invalid e-mail shows an error
 * toast instead.
 */
using Alvavex.Feedback;
using BrewerUI.Localization;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Alvavex.UI;
using System.Windows.Media.Effects;
using SimpleJSON;
using BrewerUI.Utils;
using BrewerUI.GlobalSettings;
using System.Diagnostics;

namespace BrewerUI.Feedback
{
    public class FeedbackSurveryVM : ViewModelBase
    {
        /// <summary>
        /// The rating and e-mail are stored directly in Survey; the two text answers are kept apart
        /// and copied in only by GetSurveyData.
        /// </summary>
        private Survey SurveyData { get; set; } = new Survey();
        private string MissingFunctionInternal = Key.EMPTY_STRING;
        private string UsecaseInternal = Key.EMPTY_STRING;

        public FeedbackSurveryVM() { }

        /// <summary>
        /// Reads 0 both when no rating is set and when the stored text does not parse; 0 keeps Send
        /// disabled.
        /// </summary>
        public int SatisfactionRate
        {
            get
            {
                if (Int32.TryParse(SurveyData.satisfactionRate, out int rate))
                {
                    return rate;
                }
                return 0;
            }
            set
            {
                SurveyData.satisfactionRate = value.ToString();
                OnPropertyChanged(nameof(IsSendButtonEnabled));
            }
        }

        public string Usecase
        {
            get { return UsecaseInternal; }
            set
            {
                UsecaseInternal = value;
                OnPropertyChanged(nameof(IsSendButtonEnabled));
            }
        }

        public string MissingFunction
        {
            get { return MissingFunctionInternal; }
            set
            {
                MissingFunctionInternal = value;
                OnPropertyChanged(nameof(IsSendButtonEnabled));
            }
        }

        public string Email
        {
            get { return SurveyData.email; }
            set
            {
                SurveyData.email = value;
                OnPropertyChanged(nameof(IsSendButtonEnabled));
            }
        }

        public bool IncludeEmail { get; set; }

        /// <summary>
        /// A rating of 3 with use case "x" gives true; a rating of 0 or an empty use case gives
        /// false.
        /// </summary>
        public bool IsSendButtonEnabled =>
            SatisfactionRate != 0 &&
            !(string.IsNullOrEmpty(Usecase));

        public void UpdateIsSendButtonEnabled()
        {
            OnPropertyChanged(nameof(IsSendButtonEnabled));
        }

        public bool IsValidEmail()
        {
            return EmailUtils.IsValidEmail(Email);
        }

        /// <summary>
        /// Only non-empty answers are added under their keys, so with both text boxes empty the
        /// feedback is an empty JSON array.
        /// </summary>
        public Survey GetSurveyData()
        {
            JSONArray feedback = new JSONArray();
            if (!string.IsNullOrEmpty(Usecase))
            {
                feedback.Add(Key.FEEDBACK_USECASE_MAIN, Usecase);
            }
            if (!string.IsNullOrEmpty(MissingFunction))
            {
                feedback.Add(Key.FEEDBACK_MISSING_FUNCTION, MissingFunction);
            }
            SurveyData.feedback = feedback.ToString();
            // This overwrites the stored e-mail, so when IncludeEmail is false, Email reads empty
            // afterwards as well.
            SurveyData.email = IncludeEmail ? SurveyData.email : Key.EMPTY_STRING;
            return SurveyData;
        }
    }

    public partial class FeedbackSurvey : UserControl
    {
        private FeedbackSurveryVM VM;
        private Action<Survey> SendSurvey;
        private Action Skip;

        public FeedbackSurvey(Action Skip, Action<Survey> SendSurvey)
        {
            InitializeComponent();
            this.SendSurvey = SendSurvey;
            this.Skip = Skip;
            VM = new FeedbackSurveryVM();
            DataContext = VM;
        }

        void ButtonSendClick(object sender, RoutedEventArgs e)
        {
            // Without the checkbox the survey is always sent; with it, the e-mail must be
            // non-empty and valid, or a toast is shown and nothing is sent.
            if(!VM.IncludeEmail || (VM.IncludeEmail && !string.IsNullOrEmpty(VM.Email) && VM.IsValidEmail()))
            {
                SendSurvey(VM.GetSurveyData());
            } else
            {
                Dispatcher.Invoke(() =>
                {
                    Toasty.ShowToast(ToastType.Error, (string)PublicVoidProxyElements.Peek(Key.FEEDBACK_INVALIDEMAIL), true);
                });
            }
        }

        void ButtonSkipClick(object sender, RoutedEventArgs e)
        {
            Skip();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's URI with the system's default handler, and Handled stops further
            // navigation handling.
            ProcessStartInfo ProcessStartInfo = new ProcessStartInfo(e.Uri.AbsoluteUri);
            Process.Start(ProcessStartInfo);
            e.Handled = true;
        }

        private void FreewareFeedbackSurveyRateChecked(object sender, RoutedEventArgs e)
        {
            var button = sender as RadioButton;
            // The rating is the last character of the radio button's name, so
            // FreewareFeedbackSurveyQuestionRate4 gives 4; a non-digit is ignored.
            if (button != null && Int32.TryParse(button.Name.Substring(button.Name.Length - 1), out int rate))
            {
                VM.SatisfactionRate = rate;
            }
        }

        private void FreewareFeedbackPrivacyPolicyClick(object sender, RoutedEventArgs e)
        {
            Process.Start(Key.URL_PRIVACY_POLICY);
        }

        private void UsecaseTextChanged(object sender, TextChangedEventArgs e)
        {
            VM.UpdateIsSendButtonEnabled();
        }
    }
}
