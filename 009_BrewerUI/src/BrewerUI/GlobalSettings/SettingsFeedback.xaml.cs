/*
 * Collects a contact email and two free-text fields and posts them as a form, together with
 * machine details, to a feedback endpoint. The constructor prefills the email from the settings
 * model. The send button is enabled only while the privacy checkbox is ticked and at least one
 * text field has content, and UpdateSendButton recomputes this on every text or checkbox change.
 * FeedbackSend validates the email, disables the host window during the upload, clears the fields
 * on success, and shows either the error text or a success message.
 */
using BrewerModelDotNet;
using BrewerUI.Localization;
using BrewerUI.Utils;
using Alvavex.UI.Neo;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace BrewerUI.GlobalSettings
{
    public partial class SettingsFeedback : System.Windows.Controls.UserControl
    {
        SettingsModel Model;

        public SettingsFeedback(SettingsModel Model)
        {
            this.Model = Model;
            InitializeComponent();

            EmailTextBox.Text = this.Model.GetProperty("ALVAVEXUserEmail").asString();
        }

        /// <summary>
        /// 0 when idle, 1 while a send runs; CompareExchange claims it atomically, so a repeated
        /// click is dropped instead of posting twice.
        /// </summary>
        int InsideFeedback = 0;
        async void FeedbackSend(object sender, RoutedEventArgs e)
        {
            if (Interlocked.CompareExchange(ref InsideFeedback, 1, 0) == 0)
            {
                try
                {
                    if (!EmailUtils.IsValidEmail(EmailTextBox.Text))
                    {
                        await DialogOverlay.ShowErrorMessage(Window.GetWindow(this) as WindowNeo, PublicVoidProxyElements.Peek("SettingsFeedbackMsgBadEmail"), PublicVoidProxyElements.Peek("GlobalError"));
                        // Returning here still runs the outer finally, which resets the flag and
                        // re-enables the window.
                        return;
                    }

                    Window.GetWindow(this).IsEnabled = false;
                    try
                    {
                        // A configured domain in the settings model wins; only when it is blank
                        // does the address come from URLProxyUtils.
                        string feedbackAddress = (string)Model.GetPropertyFullPath("ALVAVEXConnectorDefaultFeedbackDomain");
                        if (String.IsNullOrWhiteSpace(feedbackAddress))
								feedbackAddress = URLProxyUtils.GetRedirectedAddress("s5mzsetzhm.pha", "9514trwzzZ.1>");

                        // Each non-empty field is appended as a labelled block; with only the
                        // first box holding slow, the result is two line breaks, then
                        // RequirementsMethod: slow, then a final line break.
                        String Concatenated = "\r\n";

                        if (!String.IsNullOrWhiteSpace(ContentTextBox.Text))
                            Concatenated += "\r\nRequirementsMethod: " + ContentTextBox.Text + "\r\n";
                        if (!String.IsNullOrWhiteSpace(ContentTextBox2.Text))
                            Concatenated += "\r\nProcessingIssue: " + ContentTextBox2.Text + "\r\n";

                        using (WebClient client = new WebClient())
                        {
                            // UploadValues sends these as a form-urlencoded POST; besides the
                            // user's text they carry the OS version, the Windows user name, the
                            // product name and version from the model, and the host name.
                            NameValueCollection info = new NameValueCollection()
                            {
                                { "email", EmailTextBox.Text },
                                { "device", Environment.OSVersion.ToString() },
                                { "product", "pdf brewer" },
                                { "info", Concatenated },
                                { "user", Environment.UserName },
                                { "platform", Model.GetProductNameAndVersion() },
										  { "computer", Dns.GetHostName() },
                            };
                            Encoding utf8 = Encoding.UTF8;
                            utf8.GetString(await client.UploadValuesTaskAsync(feedbackAddress, info));
                        }

                        // Fields are cleared only after the upload returns without an exception;
                        // clearing the content boxes also fires FeedbackTextChanged, which
                        // disables the send button again.
                        EmailTextBox.Clear();
                        ContentTextBox.Clear();
                        ContentTextBox2.Clear();
                    }

                    catch (Exception ex)
                    {
                        // Any failure, including a non-success HTTP status that WebClient raises
                        // as an exception, shows its message, and the return skips the success
                        // dialog.
                        await DialogOverlay.ShowErrorMessage(Window.GetWindow(this) as WindowNeo, ex.Message, PublicVoidProxyElements.Peek("GlobalError"));
                        return;
                    }
                }
                finally
                {
                    // Runs on success, on validation failure and on exceptions alike, so the
                    // window is re-enabled and a later send can claim the flag.
                    InsideFeedback = 0;
                    Window.GetWindow(this).IsEnabled = true;
                }

                // Reached only when neither return above was taken.
                await DialogOverlay.ShowInformationMessage(Window.GetWindow(this) as WindowNeo, PublicVoidProxyElements.Peek("SettingsFeedbackSuccessMessage"), PublicVoidProxyElements.Peek("GlobalOk"));
            }
        }

        private void UpdateSendButton()
        {
			   // IsChecked is nullable; an indeterminate state counts as unchecked.
			   Boolean privacyAccepted = SettingsFeedbackPrivacyPolicyCheckbox.IsChecked.GetValueOrDefault();
				SettingsFeedbackSend.IsEnabled = privacyAccepted && !EmptyFields;
		  }

        private void FeedbackTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateSendButton();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            ProcessStartInfo sInfo = new ProcessStartInfo(e.Uri.AbsoluteUri);
            Process.Start(sInfo);
            e.Handled = true;
        }

        private void SettingsFeedbackPrivacyPolicyCheckboxChecked(object sender, RoutedEventArgs e)
        {
            UpdateSendButton();
        }

        private void SettingsFeedbackPrivacyPolicyCheckboxUnChecked(object sender, RoutedEventArgs e)
        {
            UpdateSendButton();
        }

        private void SettingsFeedbackPrivacyPolicyClick(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.parentvendor.example/privacy-policy");
        }

        /// <summary>
        /// True only when both content boxes are blank; the email box is not considered here
        /// because it is validated at send time.
        /// </summary>
        private bool EmptyFields { get { return String.IsNullOrWhiteSpace(ContentTextBox.Text) && String.IsNullOrWhiteSpace(ContentTextBox2.Text); } }
    }
}
