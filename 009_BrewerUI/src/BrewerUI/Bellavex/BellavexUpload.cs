/*
 * Collects share settings for a set of files, uploads them through a BellavexProcessor on a
 * BackgroundWorker and keeps the outcome in Result. The constructor loads the title and checkbox
 * states from the SettingsModel and subscribes CheckLoginState, which turns the code generator and
 * expiry controls on or off and sets user_, which the worker later hands to the processor.
 * SendClick copies the form into deposit_ and starts the worker, which reports progress through
 * setProgress; setProgress moves each call onto the Dispatcher. WorkerSendClickCompleted saves the
 * model and shows any error. It closes the dialog, except when the service rejected the access
 * code; then the code is marked invalid and the dialog stays open for another try.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Alvavex.UI;
using Alvavex.UI.Neo;
using Alvavex.Bellavex.Api;
using BrewerUI.CustomControls;
using System.Runtime.CompilerServices;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.Bellavex
{
    using MessageType = Alvavex.Bellavex.Api.MessageType;

    public partial class BellavexUpload : WindowNeo
    {
        /// <summary>
        /// Used as the DataContext and given the lazy address and this window's Dispatcher, so it
        /// can resolve the address and post to the UI thread itself.
        /// </summary>
        BellavexUploadViewModel ViewModel = null;

        /// <summary>
        /// Holds the localized title text; UpdateTitle reads its Content whenever the builder below
        /// calls back.
        /// </summary>
        ProxyFrameworkElement WindowTitleHandler;

        /// <summary>
        /// Filled by SendClick just before the upload and passed unchanged to CreateShare.
        /// </summary>
        BellavexDeposit deposit_;
        /// <summary>
        /// Source for both the suggested title and the upload itself.
        /// </summary>
        List<BellavexFileRequest> files_;
        /// <summary>
        /// Replaced on every login state change and null whenever no user is logged in; the worker
        /// passes whatever value it holds when the upload starts.
        /// </summary>
        BellavexUser user_;
        /// <summary>
        /// The redirect lookup runs only on the first Value access, which may happen on the worker
        /// thread; Lazy&lt;T&gt; in its default mode makes sure only one caller runs the lookup.
        /// </summary>
        Lazy<string> BellavexAddress;

        /// <summary>
        /// define characters that we allow to create valid code
        /// it contains special characters
        /// </summary>
        private readonly string BellavexAllowedCharacters =
            afe.ato.EndsWithNullMarker("ISMiJycoKSorPj1APl9bXicmfA==") +
            Regex.Escape(afe.ato.EndsWithNullMarker("CXt9")) +
            afe.ato.EndsWithNullMarker("LyI=");

        /// <summary>
        /// define special characters
        /// </summary>
        private const string BellavexSpecialCharacters = "!#'()*+-.<=>@^_$&";

        /// <summary>
        /// Checkbox handlers write into it, and WorkerSendClickCompleted persists it with Save
        /// after every upload attempt.
        /// </summary>
        SettingsModel Model = null;

        /// <summary>
        /// ViewModel and DataContext are set before InitializeComponent so bindings find the view
        /// model; named controls are only used after InitializeComponent, because their fields are
        /// null before it.
        /// </summary>
        public BellavexUpload(SettingsModel model, BellavexDeposit deposit, List<BellavexFileRequest> files, BellavexUser user, string bellavexAddress)
        {
            BellavexAddress = new Lazy<string>(() => URLProxyUtils.GetRedirectedAddress(afe.ato.EndsWithNullMarker("aHR0cDovL2RveGlzYWZlLmNvbQ=="), bellavexAddress));
            ViewModel = new BellavexUploadViewModel(BellavexAddress, this.Dispatcher);
            Model = model;
            DataContext = ViewModel;
            deposit_ = deposit;
            files_ = files;
            user_ = user;
            InitializeComponent();


            // Stores the created element in WindowTitleHandler through ref and registers
            // UpdateTitle as the callback that rebuilds Title from it.
            ProxyFrameworkElement.Builder(ref WindowTitleHandler, afe.ato.EndsWithNullMarker("TG9jLkNpYi5Eb3hpc2FmZS5VcGxvYWQuZG9jVGl0bGU="), UpdateTitle, true);

            // Set Default Expire Date
            ExpireDatePicker.DisplayDateStart = DateTime.Today.AddDays(1);
            // Earliest selectable expiry is tomorrow; the preset is 45 days from now.
            ExpireDatePicker.SelectedDate = DateTime.Now.AddDays(45);

            // Create Result
            Result = new BellavexResult(bellavexAddress);
            // Result reports cancellation until WorkerSendClick replaces it with the processor's
            // result, so closing the window early yields a cancelled result.
            Result.CanceledByUser = true;

            // Checking of Login State
            BellavexBlock.StateChanged += CheckLoginState;

            // Assign Form Model to Bellavex Control
            BellavexBlock.SetModel(Model);

            // Configure Title
            TitleTextBox.Text = GetTitle();

            // Get Send by Mail and Open Admin Page Options
            BellavexUploadEmail.IsChecked = (bool)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvc2VuZF9lbWFpbA=="));
            // Both casts throw if the model property is null or not a bool.
            BellavexUploadAdmin.IsChecked = (bool)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvb3Blbl9hZG1pbg=="));
        }

		/// <summary>
		/// updates the title on the page
		/// </summary>
		public void UpdateTitle()
		{
			// Title is the model property, then a fixed separator, then the localized handler
			// content.
			Title = ((string)Model.GetProperty(afe.ato.EndsWithNullMarker("R28u")))+ afe.ato.EndsWithNullMarker("IHwg") + WindowTitleHandler.Content;
		}
		
        /// <summary>
        /// The result of the Popup
        /// </summary>
        public BellavexResult Result { get; private set; }

        /// <summary>
        /// Get the Title for the Upload Process, which is
        /// a Filename
        /// </summary>
        /// <returns></returns>
        private string GetTitle()
        {
            // Picks the name, without extension, of the largest file that exists on disk, starting
            // from the first file's name, so it is kept when none exist and an empty list gives an
            // empty string. Example: a.pdf missing and b.pdf of 30 KB gives "b"; ties keep the
            // earlier file because the comparison is strict.
            string filename;
            if (files_.Count > 0)
                filename = Path.GetFileNameWithoutExtension(files_[0].FilePath);
            else
                filename = string.Empty;

            // Starts at zero, so any existing file, even an empty one, only replaces the name if
            // it is larger than zero bytes.
            long fileSize = new long();
            foreach (var file in files_)
            {
                if (File.Exists(file.FilePath))
                {
                    long size = new FileInfo(file.FilePath).Length;
                    if (size > fileSize)
                    {
                        fileSize = size;
                        filename = Path.GetFileNameWithoutExtension(file.FilePath);
                    }
                }
            }

            return filename;
        }

        /// <summary>
        /// change datamodel and inputs when connection state changed
        /// </summary>
        /// <param name="State"></param>
        public void CheckLoginState(MyBellaVexBlock.ConnectionState State)
        {
            switch (State)
            {
                case MyBellaVexBlock.ConnectionState.LoggedIn:
                    // Rebuilds the user from the user and password stored in the model, so
                    // credentials entered in BellavexBlock take effect for the next upload.
                    user_ = new BellavexUser((string)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvdXNlcg==")), (string)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvcGFzc3dvcmQ=")));
                    CodeGenerator.IsEnabled = true;
                    BellavexUploadExpire.Visibility = Visibility.Visible;
                    BellavexUploadExpire.IsEnabled = true;
                    BellavexUploadExpire.IsChecked = false;
                    ExpireDatePicker.IsEnabled = true;
                    ExpireDateString.Visibility = Visibility.Collapsed;
                    if (user_ == null) { user_ = new BellavexUser((string)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvdXNlcg==")), (string)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvcGFzc3dvcmQ="))); }
                    break;
                case MyBellaVexBlock.ConnectionState.AnonLoggedIn:
                case MyBellaVexBlock.ConnectionState.UserNotLoggedIn:
                default:
                    // Every other state, including anonymous login, clears user_, disables the
                    // code generator, hides the expiry checkbox and fixes the date to 45 days,
                    // shown as read-only text instead.
                    user_ = null;
                    CodeGenerator.IsEnabled = false;
                    BellavexUploadExpire.IsChecked = false;
                    BellavexUploadExpire.Visibility = Visibility.Collapsed;
                    ExpireDatePicker.IsEnabled = false;
                    ExpireDatePicker.SelectedDate = DateTime.Now.AddDays(45);
                    // Localized label, a fixed separator, then the date formatted with the current
                    // UI culture.
                    ExpireDateString.Text = (string)PublicVoidProxyElements.Peek(afe.ato.EndsWithNullMarker("TG9jLkNpYi5Eb3hpc2FmZS5VcGxvYWQuZG9jRXhwaXJ5RGF0ZQ==")) + afe.ato.EndsWithNullMarker("IA==") + ExpireDatePicker.SelectedDate.Value.Date.ToString(afe.ato.EndsWithNullMarker("ZGQuTU0uWVk="), System.Threading.Thread.CurrentThread.CurrentUICulture);
                    ExpireDateString.Visibility = Visibility.Visible;
                    break;
            }

            // Only these two states count as an invalid session; AnonLoggedIn and LoggedIn both
            // leave ValidSesion true.
            ViewModel.ValidSesion = (
                State != MyBellaVexBlock.ConnectionState.AnonNotLoggedIn &&
                State != MyBellaVexBlock.ConnectionState.UserNotLoggedIn);
        }
     
        /// <summary>
        /// Converts bytes sent into a percentage of Maximum. Example: current 512, total 2048,
        /// Maximum 100 gives 51200 / 2048 = 25; multiplying before dividing keeps the integer
        /// result exact for whole percents.
        /// </summary>
        internal void setProgress(long current, long total)
        {
            // Check if this method is being called from another thread and
            // if it is, marshal the setProgress call back to the Dispatcher
            // thread. (Code within the WPF controls can only be accessed by
            // the Dispatcher thread.)
            if (!Dispatcher.CheckAccess())
            {
                // Invoke is synchronous, so the worker waits until the bar has been updated before
                // it continues.
                Dispatcher.Invoke(
                    new SetProgressInvoker(setProgress), current, total);
                return;
            }

            // We now know that we are running on the Dispatcher thread, so
            // update the UI elements as normal.
            UploadProgressBar.Value = (current * UploadProgressBar.Maximum) / total;

            // If we're at 100%, switch to indeterminate mode to indicate
            // that we're doing something after the upload.
            if (UploadProgressBar.Value == 100)
                UploadProgressBar.IsIndeterminate = true;
        }

        private delegate void SetProgressInvoker(long current, long total);

        /// <summary>
        /// background worker for sending documents or receiving results
        /// </summary>
        void WorkerSendClick(object sender, DoWorkEventArgs e)
        {

            // Create Processor
            BellavexProcessor processor = new BellavexProcessor(BellavexAddress.Value, user_, null, WebUtils.GetProxy(Model.Connector, false));
            
            // Send with Processor
            Action<long, long> showProgress = (current, total) =>
                setProgress(current, total);
            // Runs on the worker thread; any exception thrown here reaches
            // WorkerSendClickCompleted as e.Error, and Result keeps its cancelled value.
            Result = processor.CreateShare(files_, deposit_, false, showProgress);

            // The checkbox values must be read on the UI thread, and they are copied onto the
            // fresh Result returned by CreateShare.
            this.Dispatcher.Invoke(new Action(() =>
                {
                    Result.OpenAdminPage = BellavexUploadAdmin.IsChecked ?? false;
                    Result.SendEMail = BellavexUploadEmail.IsChecked ?? false;
                }
                ));
        }

        /// <summary>
        /// result handler for sending documents or receiving results
        /// </summary>
        async void WorkerSendClickCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Saved on success and on failure alike, so checkbox choices persist either way.
            Model.Save();
            UploadProgressBar.Visibility = Visibility.Hidden;
            if (e.Error != null)
            {
                await DisplayException(e.Error);
                if (e.Error is BellaVexApiException exception)
                {
                    // Only these four rejection types keep the dialog open; every other error
                    // still falls through to DialogResult.
                    if (exception.BellavexError.Type == MessageType.InvalidCodeException ||
                        exception.BellavexError.Type == MessageType.CodeUsedByRegisteredUserException ||
                        exception.BellavexError.Type == MessageType.CodeUsedByAnonUserException ||
						exception.BellavexError.Type == MessageType.CodeUsedByOwnUserException)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // Records the rejected code with its message, then passes CodeText
                            // through the setter again after the code has been marked invalid.
                            ViewModel.AddKnownInvalidCode(ViewModel.CodeText,(string)PublicVoidProxyElements.Peek(afe.ato.EndsWithNullMarker("TG9jLkNpYi5Eb3hpc2FmZS5VcGxvYWQuY29kZUludmFsaWQ=")));
                            ViewModel.CodeText = ViewModel.CodeText;
                        }));

                        // Leaves DialogResult unset so the window stays open for a new code.
                        return;
                    }
                }
            }
            // Setting DialogResult closes a window opened with ShowDialog.
            DialogResult = true;
        }

        /// <summary>
        /// Code rejections, authentication and connection failures get localized messages; every
        /// other service error shows its enum name, and any other exception shows its Message.
        /// </summary>
        private async System.Threading.Tasks.Task DisplayException(Exception Exception)
        {
            string Message;
            if (Exception is BellaVexApiException exception)
            {
                switch (exception.BellavexError.Type)
                {
                    case MessageType.InvalidCodeException:
                    case MessageType.CodeUsedByRegisteredUserException:
                    case MessageType.CodeUsedByAnonUserException:
                    case MessageType.CodeUsedByOwnUserException:
                        Message = (string)PublicVoidProxyElements.Peek(afe.ato.EndsWithNullMarker("TG9jLkNpYi5Eb3hpc2FmZS5VcGxvYWQuY29kZUludmFsaWQ="));
                        break;
                    case MessageType.AuthenticationException:
                    case MessageType.LoginException:
                    case MessageType.TokenExpiredException:
                    case MessageType.TokenExpiredException2:
                        Message = (string)PublicVoidProxyElements.Peek(afe.ato.EndsWithNullMarker("TG9jLkNpYi5Eb3hpc2FmZS5VcGxvYWQuYXBpQXV0aGVudGljYXRpb25FeGNlcHRpb24="));
                        break;
                    case MessageType.ConnectionFailed:
                        Message = (string)PublicVoidProxyElements.Peek(afe.ato.EndsWithNullMarker("TG9jLkNpYi5Eb3hpc2FmZS5VcGxvYWQuYm9yZXJDb25uZWN0aW9uRmFpbGVk"));
                        break;
                    case MessageType.SystemException:
                    case MessageType.DocumentEncryptedException:
                    case MessageType.AccessDeniedException:
                    case MessageType.EntryAlreadyExistsException:
                    case MessageType.NoObjectException:
                    case MessageType.InvalidNameException:
                    case MessageType.MaxUploadSizeExceededException:
                    case MessageType.InsufficientStorageException:
                    case MessageType.RateExceededException:
                    case MessageType.ContentForbiddenException:
                    case MessageType.InputContentTypeNotSupportedException:
                    default:
                        Message = exception.BellavexError.Type.ToString();
                        break;
                }
            }
            else
                Message = Exception.Message;

            // Invoke returns the Task from ShowErrorMessage, and awaiting it waits until the
            // message has been dismissed.
            await Dispatcher.Invoke(() => DialogOverlay.ShowErrorMessage(this, Message, (string)PublicVoidProxyElements.Peek(afe.ato.EndsWithNullMarker("TG9jLkNpYi5fU3lzdGVtLkVycm9ySGVhZGVy")), null, null, null));
        }

        /// <summary>
        /// click handler for sendbutton asynchron
        /// </summary>
        bool SendClicked = false;
        /// <summary>
        /// SendClicked blocks a second upload while one is pending; every exit path resets it: the
        /// empty-options message, an exception, and worker completion.
        /// </summary>
        async void SendClick(object sender, RoutedEventArgs e)
        {
            if (SendClicked)
                return;
            SendClicked = true;

            // Check if at least something's been checked...
            if (
                 string.IsNullOrWhiteSpace(ViewModel.CodeText)
                 && !(bool)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvc2VuZF9lbWFpbA=="))
                 && !(bool)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvb3Blbl9hZG1pbg=="))
                 && !(bool)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvYW5vbkVuYWJsZQ=="))
               )
            {
                await DialogOverlay.ShowInformationMessage(Window.GetWindow(this) as WindowNeo, (string)PublicVoidProxyElements.Peek(afe.ato.EndsWithNullMarker("TG9jLkNpYi5Eb3hpc2FmZS5VcGxvYWQuaW5mb05vT3B0aW9u")), (string)PublicVoidProxyElements.Peek(afe.ato.EndsWithNullMarker("TG9jLkNpYi5fU3lzdGVtLkVycm9ySGVhZGVy")), null, null, null);
				SendClicked = false;
				return;
            }

            try
            {
                // Collect Deposit results from form
                deposit_.Title = TitleTextBox.Text;
                deposit_.UserDefinedCode = ViewModel.CodeText;
                // When the third flag is false, expiry is forced to 45 days. Otherwise a checked
                // box means the share expires on the picked date, an unchecked box means it never
                // expires, and a null state counts as expiring.
                if (!(bool)Model.GetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvYW5vbkVuYWJsZQ==")))
                {
                    deposit_.ExpiredNever = false;
                    deposit_.ExpiredDate = DateTime.Now.AddDays(45);
                }
                else
                {
                    deposit_.ExpiredNever = !(BellavexUploadExpire.IsChecked ?? true);
                    deposit_.ExpiredDate = ExpireDatePicker.SelectedDate ?? DateTime.Now.AddDays(45);
                }

                // Background worker per execute the actual upload process
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += WorkerSendClick;
                worker.RunWorkerCompleted += WorkerSendClickCompleted;
                // Handlers run in subscription order; WorkerSendClickCompleted is async, so this
                // reset runs when that handler reaches its first await, before any error message
                // has been dismissed.
                worker.RunWorkerCompleted += (ss, ee) => { SendClicked = false; };

                UploadProgressBar.IsIndeterminate = false;
                UploadProgressBar.Visibility = Visibility.Visible;
                // The bar is made visible before the worker starts, so the first progress call has
                // a visible target.
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                await DisplayException(ex);
				SendClicked = false;
			}
        }

        // Events Handling

        /// <summary>
        /// handler for openadmin checkbox change
        /// </summary>
        private void BellavexUploadAdminCheckedChanged(object sender, RoutedEventArgs e)
        {
            // Wired in XAML to both Checked and Unchecked; an indeterminate state is stored as
            // false.
            Model.SetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvb3Blbl9hZG1pbg=="), BellavexUploadAdmin.IsChecked ?? false);
        }
        /// <summary>
        /// handler for sendemail checkbox change
        /// </summary>
        private void BellavexUploadEmailCheckedChanged(object sender, RoutedEventArgs e)
        {
            Model.SetPropertyFullPath(afe.ato.EndsWithNullMarker("ZG94aXNhZmUvc2VuZF9lbWFpbA=="), BellavexUploadEmail.IsChecked ?? false);
        }

        /// <summary>
        /// Each get returns a new delegate that passes the key to PublicVoidProxyElements.Peek and
        /// casts the result to string.
        /// </summary>
        public Func<string,string> TranslatorProxy
        {
            get
            {
                return new Func<string,string>((string proxyFuncParam)=>(string)PublicVoidProxyElements.Peek(proxyFuncParam));
            }
        }
    }
}
