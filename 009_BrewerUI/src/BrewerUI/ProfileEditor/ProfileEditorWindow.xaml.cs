/*
 * Hosts the profile editor view model as the DataContext and guards window closing, so that
 * unsaved changes to an editable profile go through a save-or-discard prompt before the window
 * really closes. The first close is intercepted: EditorClosing cancels it, sets ClosingLock and
 * defers HandleClosing to the dispatcher. HandleClosing awaits the dialog, then detaches
 * EditorClosing and closes for real. The feedback panel enables its send button only when the
 * privacy checkbox is ticked and at least one comment box has text. FeedbackSend posts form fields
 * through WebClient, and InsideFeedback stops a second click from starting another upload.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Threading;
using BrewerUI.Localization;
using BrewerUI.Models.MachineModel;
using BrewerUI.MachineUI;
using BrewerUI.Utils;
using Alvavex.UI;
using Alvavex.UI.Neo;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Net;
using System.Text;
using System.Collections.Specialized;

namespace BrewerUI.ProfileEditor
{
    /// <summary>
    /// Interaction logic for ProfileEditorWindow.xaml
    /// </summary>
    public partial class ProfileEditorWindow : WindowNeo
    {
        private ProfileEditorViewModel ViewModel;

        private ProxyFrameworkElement WindowTitleHandler;

        private ProfileManager ProfileManager;

        private ProfileData Profile;

        /// <summary>
        /// True while a deferred close prompt is pending, so that any further close request is
        /// cancelled and the dialog is not shown twice; HandleClosing's finally block resets it.
        /// </summary>
        private bool ClosingLock = false;

        public ProfileEditorWindow(ProfileData Profile, ProfileManager ProfileManager)
        {

            this.Profile = Profile;
            this.ProfileManager = ProfileManager;

            // The view model is created before InitializeComponent, so XAML bindings resolve
            // against it on first load; ViewModel holds a typed reference to the same instance.
            this.DataContext = new ProfileEditorViewModel(Profile, ProfileManager);
            ViewModel = (this.DataContext as ProfileEditorViewModel);

            InitializeComponent();
            
            // The field is passed by ref so Builder can assign it; UpdateTitle, passed as the
            // callback, reads WindowTitleHandler.Content.
            ProxyFrameworkElement.Builder(ref WindowTitleHandler, LocalizationProvider.Provider.ProfileEditor_EditionOf, UpdateTitle, true);

            this.Closing += EditorClosing;
            this.Icon = new ImageColorSchemeConverter().Convert(null, null, StaticResources.Button_Image_Profile, null) as System.Windows.Media.ImageSource;
            // Dispatcher.Invoke runs the icon rebuild on this window's thread, whichever thread
            // raises ThemeChanged.
            Theme.ThemeChanged += (sender, e) =>
            {
                Dispatcher.Invoke(() =>
                {
                    Icon = new ImageColorSchemeConverter().Convert(null, null, StaticResources.Button_Image_Profile, null) as System.Windows.Media.ImageSource;
                });
            };
        }

        private void EditorClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A prompt is already pending, so this extra close attempt is dropped.
            if (ClosingLock)
            {
                e.Cancel = true;
                return;
            }

            // A profile that is saved or deleted has nothing to protect, so the close goes ahead
            // at once.
            if (ViewModel.ProfileWasSaved || Profile.Deleted)
            {
                return;
            }

            // The close is cancelled now because the prompt is asynchronous and the Closing event
            // cannot wait for it; BeginInvoke runs HandleClosing after this handler returns, and
            // HandleClosing calls Close again once the user answers.
            ClosingLock = true;
            e.Cancel = true;

            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
            {
                HandleClosing();
            }));
        }

        public async void HandleClosing()
        {
            try
            {
                // Profiles that are unchanged or not editable skip the prompt and fall through to
                // the real close.
                if (ViewModel.ProfileHasModifications && ViewModel.IsProfileEditable)
                {
                    var processShutdown = await DialogOverlay.ShowWarningMessage(this, (string)PublicVoidProxyElements.Peek(LocalizationProvider.Provider.Grid_Save), (string)PublicVoidProxyElements.Peek(LocalizationProvider.Provider.ProfileEditor_SaveChanges), (string)PublicVoidProxyElements.Peek(LocalizationProvider.Provider.Message_Button_Save), (string)PublicVoidProxyElements.Peek(LocalizationProvider.Provider.Message_Button_Discard), null);

                    switch (processShutdown)
                    {
                        //SAVE PROFILE AND EXIT
                        case DialogOverlayResult.Button1:

                            (this.DataContext as ProfileEditorViewModel).SaveProfile();
                            break;

                        //EXIT WIHTOUT SAVE
                        case DialogOverlayResult.Button2:

                            (this.DataContext as ProfileEditorViewModel).ProfileRollback();
                            break;

                        // A Button3 result leaves the window open; the finally block still clears
                        // ClosingLock, so a later close can prompt again.
                        case DialogOverlayResult.Button3:
                            return;
                    }
                }

                // EditorClosing is detached first so that this Close is not intercepted and
                // cancelled again; Button1, Button2 and any unmatched result all reach this line.
                this.Closing -= EditorClosing; this.Close();

            }
            finally
            {
                ClosingLock = false;
            }
        }

        public void UpdateTitle()
        {
            // Concatenates the product name property, the localized connector string and the
            // content of WindowTitleHandler.
            Title = ProfileManager.Connector.getProperty(M.ProductoEntity.NombreProducto) + LocalizationProvider.Provider.Format_Connector + WindowTitleHandler.Content;
        }

        private async void EditorLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The window is not blocked here; a one-button notice is only awaited after load, and
            // dismissing it leaves the editor open.
            if (!Profile.Editable)
            {
                await DialogOverlay.ShowWarningMessage(this, (string)PublicVoidProxyElements.Peek(LocalizationProvider.Provider.ProfileEditor_NotEditable), (string)PublicVoidProxyElements.Peek(LocalizationProvider.Provider.Message_Button_Accept), null, null, null);
            }
        }

        private void GoBackClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ViewModel.NavigateBack(1);
        }

        private void FeedbackCloseMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clears both flags, so the next time the panel opens it starts with FeedbackFinished
            // false.
            ViewModel.OpenFeedback = false;
            ViewModel.FeedbackFinished = false;
        }

        /// <summary>
        /// 0 when idle and 1 while a send is in flight; CompareExchange checks and claims the slot
        /// in one atomic step, so a double click starts only one upload.
        /// </summary>
        private int InsideFeedback = 0;

        private async void FeedbackSend(object sender, RoutedEventArgs e)
        {
            if (Interlocked.CompareExchange(ref InsideFeedback, 1, 0) == 0)
            {
                try
                {
                    // Disabling the panel blocks edits to the fields while the request is being
                    // awaited.
                    FeedbackPanel.IsEnabled = false;
                    try
                    {
                        // A link from the view model takes priority; URLProxyUtils resolves the
                        // address only when that link is null or whitespace.
                        String RedirectedPostLocation = ViewModel.FeedbackLink;

                        if (String.IsNullOrWhiteSpace(RedirectedPostLocation))
                        {
                            RedirectedPostLocation = URLProxyUtils.GetRedirectedAddress(AppConstants.EQUIPOS_FEEDBACK_PROXY_URL, AppConstants.MATCH_LOCATION_FROM_SUPPORT_PROXY);
                        }

                        // Results always starts with a newline, and each non-blank box adds a
                        // newline, its text and another newline. For example, "slow" in the first
                        // box with an empty second box gives NL NL slow NL.
                        String PerformancesLog = Environment.NewLine;

                        if (!String.IsNullOrWhiteSpace(ContentTextBox.Text))
                        {
                            PerformancesLog = PerformancesLog + Environment.NewLine + ContentTextBox.Text + Environment.NewLine;
                        }

                        if (!String.IsNullOrWhiteSpace(ContentTextBox2.Text))
                        {
                            PerformancesLog = PerformancesLog + Environment.NewLine + ContentTextBox2.Text + Environment.NewLine;
                        }

                        using (var client = new WebClient())
                        {

                            // Sent as form fields: the typed email, the OS version, a fixed origin
                            // tag, the combined comments, the Windows user name, the product
                            // version and the machine's host name.
                            NameValueCollection values = new NameValueCollection
                            {
                                { "Mail", EmailTextBox.Text },
                                { "OS", Environment.OSVersion.ToString() },
                                { "Origin", "ProfileEditor" },
                                { "Results", PerformancesLog },
                                { "UserName", Environment.UserName },
                                { "ProductVersion", ViewModel.ProductNameAndVersion },
                                { "LuxscanPc", System.Net.Dns.GetHostName() }
                            };

                            Encoding @encoding = Encoding.UTF8;
                            // UploadValuesTaskAsync sends the collection as a form POST; a network
                            // or HTTP error throws and is handled by the catch below.
                            byte[] response = await client.UploadValuesTaskAsync(RedirectedPostLocation, values);
                            string responseString = encoding.GetString(response);
                        }
                    }
                    catch (Exception e2)
                    {
                        // The exception message is shown unchanged. Returning here skips clearing
                        // the fields, so the user can retry with the text intact, while finally
                        // still re-enables the panel.
                        await DialogOverlay.ShowMessage(Window.GetWindow(this) as WindowNeo, (string)PublicVoidProxyElements.Peek(LocalizationProvider.Provider.Message_Error_Title), e2.Message, (string)PublicVoidProxyElements.Peek(LocalizationProvider.Provider.Message_Button_Accept), null, null, DialogOverlayImage.None, null);
                        return;
                    }

                    // Reached only after a successful upload. Clearing the boxes raises
                    // TextChanged, so UpdateSendButton disables Send again.
                    EmailTextBox.Clear();
                    ContentTextBox.Clear();
                    ContentTextBox2.Clear();
                    ViewModel.FeedbackFinished = true;
                }
                finally
                {
                    
                    // Runs on every exit path, including the error return, so the panel is
                    // re-enabled and InsideFeedback is released.
                    FeedbackPanel.IsEnabled = true;
                    InsideFeedback = 0;
                }
            }

        }
        private void UpdateSendButton()
        {
            // IsChecked is a bool?, so an indeterminate (null) state counts as unchecked.
            bool CheckBoxChecked = ProfileEditorFeedbackPrivacyPolicyCheckbox.IsChecked.GetValueOrDefault() == true;

            // Send needs the policy accepted and at least one of the two comment boxes non-blank;
            // the email box is not checked.
            ProfileEditorFeedbackSend.IsEnabled = CheckBoxChecked && !EmptyFields;
        }

        private void FeedbackTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateSendButton();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the URI with the default shell handler and marks the event handled, so the
            // Hyperlink does not try to navigate itself.
            System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        //TEXT AND CHECKBOX HANDLERS

        private void ProfileEditorFeedbackPrivacyPolicyCheckboxChecked(object sender, RoutedEventArgs e)
        {
            UpdateSendButton();
        }

        private void ProfileEditorFeedbackPrivacyPolicyCheckboxUnChecked(object sender, RoutedEventArgs e)
        {
            UpdateSendButton();
        }

        private void ProfileEditorFeedbackPrivacyPolicyClick(object sender, RoutedEventArgs e)
        {
            // Opens the fixed policy address with the default shell handler whenever the link is
            // clicked.
            System.Diagnostics.Process.Start(AppConstants.EQUIPOS_PRIVACY_POLICY_PROXY_URL);
        }

        private bool EmptyFields
        {
            get
            {
                // True only when both comment boxes are null, empty or whitespace; for example, "
                // " and "" together count as empty.
                return string.IsNullOrWhiteSpace(ContentTextBox.Text) && string.IsNullOrWhiteSpace(ContentTextBox2.Text);
            }
        }

        public Func<string, string> TranslatorProxy
        {
            get
            {
                // Returns a lambda that looks up a localized string by key through
                // PublicVoidProxyElements.Peek and casts the result to string.
                return (proxyFuncParam) => (string)PublicVoidProxyElements.Peek(proxyFuncParam);
            }
        }

    }
}
