/*
 * The process-wide facade that LibraryInterface forwards the engine's calls to. Each call wraps
 * the job handle it is given in a SettingsConnector (the handle stays the engine's) and hands it
 * to the class of its job. No field and none of the calls that need no window name a WPF type:
 * the windows are made in the partial methods of BrewerUiWindows.cs and Facade/BrewerUi.*.cs, so
 * this class loads, and isLocked, setLibrarySuffix, notifyProgress, getBrewerHWND and
 * uiTrackCtxMenuConversion run, where WPF is absent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using BrewerUI.ConcurrentInvoke;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        private static readonly Lazy<BrewerUi> Instance = new Lazy<BrewerUi>(() => new BrewerUi());

        public static BrewerUi GetBrewerUi() => Instance.Value;

        /// <summary>
        /// The worker of the running conversion, if any; the engine's progress goes to it.
        /// </summary>
        public BackgroundWorker BackgroundWorker { get; set; }

        /// <summary>
        /// The native window that owns the windows shown, and the one they are centred on.
        /// </summary>
        private IntPtr OwnerHwnd;
        private IntPtr PositionHwnd;

        /// <summary>
        /// The window of this library that is showing, IntPtr.Zero when none is.
        /// </summary>
        private IntPtr BrewerHwnd;

        /// <summary>
        /// What endSavingWorkflow runs for a job whose workflow was started with keepOpen.
        /// </summary>
        private readonly Dictionary<IntPtr, Func<bool>> OpenWorkflows = new Dictionary<IntPtr, Func<bool>>();

        /// <summary>
        /// Reports current of total as a percentage, with the message, to the running conversion.
        /// </summary>
        public void notifyProgress(int current, float total, string message)
        {
            BackgroundWorker Worker = BackgroundWorker;
            if (Worker != null && Worker.WorkerReportsProgress)
            {
                Worker.ReportProgress(total > 0 ? (int)(current * 100 / total) : 0, message);
            }
        }

        /// <summary>
        /// "1" when another handle holds the file (or it cannot be opened), "0" otherwise.
        /// </summary>
        public string IsLocked(string filename) => FileUtils.IsFileLocked(filename) ? "1" : "0";

        public void SetOwner(int hwnd) => OwnerHwnd = new IntPtr(hwnd);

        public void SetPositionWindow(int hwnd) => PositionHwnd = new IntPtr(hwnd);

        /// <summary>
        /// The suffix of the engine library that loaded this one; the converter library that
        /// AlvavexConverter loads carries it.
        /// </summary>
        public void setLibrarySuffix(string suffix) => AlvavexConverter.LibrarySuffix = suffix ?? string.Empty;

        public IntPtr getBrewerHWND() => BrewerHwnd;

        /// <summary>
        /// An LCID, or 0 for the user's own translations.
        /// </summary>
        public void SetLanguage(int lang) => LocalizationManager.Instance.CultureChange(lang);

        public string getLocalizeText(string key) => LocalizationManager.Instance.GetLocalizedString(key);

        /// <summary>
        /// Counts one conversion started from the context menu under the tracker's name.
        /// </summary>
        public bool uiTrackCtxMenuConversion(IntPtr job, string tracker)
        {
            SettingsConnector Connector = new SettingsConnector(job);
            return Connector.incStat(tracker) && Connector.syncStats();
        }

        /// <summary>
        /// The invoke's pages are read through the application's dispatcher, so it is made first.
        /// </summary>
        public bool notifyConcurrentInvoke(IntPtr job, string options)
        {
            EnsureApplication();
            return InvokerManager.Instance.Add(new SettingsConnector(job), options);
        }

        /// <summary>
        /// The JSON array of the options of the invokes not yet processed.
        /// </summary>
        public string getRemainingConcurrentInvokes(IntPtr job) => InvokerManager.Instance.GetRemainingInvokes().ToString();

        #region Messages
        public Task<bool> displayMessage(BrewerMessage message, MessageType type, MessageButton button) =>
            displayMessage(getLocalizeText(message.ToString()), type, button);

        public Task<bool> displayMessageString(BrewerMessage message, MessageType type, MessageButton button, string insert) =>
            displayMessage(string.Format(getLocalizeText(message.ToString()), insert), type, button);

        public Task<bool> displayLocalizedMessageString(string message, MessageType type, MessageButton button) =>
            displayMessage(getLocalizeText(message), type, button);

        /// <summary>
        /// The text of an engine error code is the resource "ErrorCode" + code (as JobError's).
        /// </summary>
        public Task<bool> displayLocalizedError(uint errorCode) =>
            displayMessage(getLocalizeText("ErrorCode" + errorCode), MessageType.Error, MessageButton.Ok);

        /// <summary>
        /// Asks to close the file that another program holds; true to try again.
        /// </summary>
        public static Task<bool> DisplayLockedFileError(string filename) =>
            displayMessage(filename + Environment.NewLine + GetBrewerUi().getLocalizeText("locked_error"), MessageType.Error, MessageButton.OkCancel);

        /// <summary>
        /// Shows the text; true when it is answered with OK or Yes.
        /// </summary>
        public static Task<bool> displayMessage(string message, MessageType type, MessageButton button)
        {
            bool Result = false;
            GetBrewerUi().ShowMessage(message, type, button, ref Result);
            return Task.FromResult(Result);
        }
        #endregion

        #region Windows
        public bool AskForSaveFileFormat(ref int format, ref string password)
        {
            bool Result = false;
            ShowSaveFileFormat(ref format, ref password, ref Result);
            return Result;
        }

        public byte AskForEpdfOpen(IntPtr job, bool state, bool isHybrid, bool isZugferd, string filename)
        {
            byte Result = 0;
            ShowEpdfOpen(new SettingsConnector(job), state, isHybrid, isZugferd, filename, ref Result);
            return Result;
        }

        public string AskForSaveAsFilename(string filename, ref int type, bool showAppendPrepend, string applicationName)
        {
            string Result = string.Empty;
            ShowSaveAsFilename(filename, ref type, showAppendPrepend, applicationName, ref Result);
            return Result;
        }

        public string AskForPassword(IntPtr job, string fileName, string applicationName)
        {
            string Result = string.Empty;
            ShowPassword(new SettingsConnector(job), fileName, applicationName, ref Result);
            return Result;
        }

        public bool AskForSaveAfterExit(string filename, string defaultDir, string applicationName)
        {
            bool Result = false;
            ShowSaveAfterExit(filename, defaultDir, applicationName, ref Result);
            return Result;
        }

        public void DisplayZugfeRdErrors(string errors, string colors, string documentation, string applicationName) =>
            ShowZugferdErrors(errors, colors, documentation, applicationName);

        public bool showLicenseExpire(IntPtr job, string company, string key)
        {
            bool Result = false;
            ShowExpiredLicense(new SettingsConnector(job), company, key, ref Result);
            return Result;
        }

        public void DisplayOpenMessageBox() => ShowOpenMessageBox();

        /// <summary>
        /// Runs the save dialog from beginState to endState (SavingState names). The type is the
        /// engine's and is not read here. With keepOpen the workflow stays until endSavingWorkflow.
        /// </summary>
        public bool startSavingWorkflow(IntPtr job, string beginState, string endState, string type, bool keepOpen)
        {
            SavingState Begin = string.IsNullOrEmpty(beginState) ? SavingState.Begin : (SavingState)Enum.Parse(typeof(SavingState), beginState, true);
            SavingState End = string.IsNullOrEmpty(endState) ? SavingState.End : (SavingState)Enum.Parse(typeof(SavingState), endState, true);
            bool Result = false;
            Func<bool> EndWorkflow = null;
            RunSavingWorkflow(new SettingsConnector(job), Begin, End, keepOpen, ref Result, ref EndWorkflow);
            if (EndWorkflow != null)
            {
                if (keepOpen)
                    OpenWorkflows[job] = EndWorkflow;
                else
                    EndWorkflow();
            }
            return Result;
        }

        public bool endSavingWorkflow(IntPtr job)
        {
            if (!OpenWorkflows.TryGetValue(job, out Func<bool> EndWorkflow))
                return false;
            OpenWorkflows.Remove(job);
            return EndWorkflow();
        }

        public bool startBatchProgress(IntPtr job, string files)
        {
            bool Result = false;
            ShowBatchProgress(new SettingsConnector(job), files, ref Result);
            return Result;
        }

        /// <summary>
        /// Applies the theme of the job's settings to the windows.
        /// </summary>
        public void setColors(IntPtr job) => ApplyColors(new SettingsConnector(job));

        public void editProfile(IntPtr job) => ShowProfileEditor(new SettingsConnector(job));

        public void editGlobals(IntPtr job) => ShowGlobalSettings(new SettingsConnector(job));

        public string uploadToBellavex(IntPtr job, string docName, string filename)
        {
            string Result = string.Empty;
            ShowBellavexUpload(new SettingsConnector(job), docName, filename, ref Result);
            return Result;
        }

        /// <summary>
        /// The document comes as dataSize bytes at dataPtr; it is uploaded from a temporary file.
        /// </summary>
        public string uploadMemToBellavex(IntPtr job, string docName, string fileName, IntPtr dataPtr, uint dataSize)
        {
            string Folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string TempFile = System.IO.Path.Combine(Folder, System.IO.Path.GetFileName(fileName));
            System.IO.Directory.CreateDirectory(Folder);
            try
            {
                byte[] Data = new byte[dataSize];
                System.Runtime.InteropServices.Marshal.Copy(dataPtr, Data, 0, Data.Length);
                System.IO.File.WriteAllBytes(TempFile, Data);
                return uploadToBellavex(job, docName, TempFile);
            }
            finally
            {
                System.IO.Directory.Delete(Folder, true);
            }
        }

        public string syncWithBellavex(IntPtr job, string files, string sharesID, string filesID, string users, string pwds, string address)
        {
            ShowBellavexSync(new SettingsConnector(job), files, sharesID, filesID, users, pwds, address);
            return string.Empty;
        }

        public string compressUI(IntPtr job, string files)
        {
            string Result = string.Empty;
            ShowCompression(new SettingsConnector(job), files, ref Result);
            return Result;
        }

        public string ocrUI(IntPtr job, string files, bool runAsUtility)
        {
            string Result = string.Empty;
            ShowOCR(new SettingsConnector(job), files, runAsUtility, ref Result);
            return Result;
        }

        public string mergeUI(IntPtr job, string files)
        {
            string Result = string.Empty;
            ShowMerging(new SettingsConnector(job), files, ref Result);
            return Result;
        }

        public string uploadToDoxiview(IntPtr job, string files, bool openInvoice)
        {
            UploadDoxiview(new SettingsConnector(job), files, openInvoice);
            return string.Empty;
        }

        /// <summary>
        /// encrypted and normal are '|'-separated paths; encrypting applies to the normal ones,
        /// decrypting to the encrypted ones.
        /// </summary>
        public string cryptChooseWindow(IntPtr job, bool encrypt, string encrypted, string normal)
        {
            ShowCryptChoose(new SettingsConnector(job), encrypt, encrypted, normal);
            return string.Empty;
        }

        public bool AskDoxiviewAsDefault(IntPtr job, ref bool doNotAskAgain)
        {
            bool Result = false;
            ShowDoxiviewAsDefault(new SettingsConnector(job), ref doNotAskAgain, ref Result);
            return Result;
        }

        public string getPrintDialogPrinter(IntPtr job)
        {
            string Result = string.Empty;
            ShowPrintDialog(new SettingsConnector(job), ref Result);
            return Result;
        }

        public string summarizeUI(IntPtr job, string file, string name)
        {
            ShowSummarize(new SettingsConnector(job), file, name);
            return string.Empty;
        }

        partial void ShowMessage(string Message, MessageType Type, MessageButton Button, ref bool Result);
        partial void ShowSaveFileFormat(ref int Format, ref string Password, ref bool Result);
        partial void ShowEpdfOpen(SettingsConnector Connector, bool State, bool IsHybrid, bool IsZugferd, string Filename, ref byte Result);
        partial void ShowSaveAsFilename(string Filename, ref int Type, bool ShowAppendPrepend, string ApplicationName, ref string Result);
        partial void ShowPassword(SettingsConnector Connector, string FileName, string ApplicationName, ref string Result);
        partial void ShowSaveAfterExit(string Filename, string DefaultDir, string ApplicationName, ref bool Result);
        partial void ShowZugferdErrors(string Errors, string Colors, string Documentation, string ApplicationName);
        partial void ShowExpiredLicense(SettingsConnector Connector, string Company, string Key, ref bool Result);
        partial void ShowOpenMessageBox();
        partial void RunSavingWorkflow(SettingsConnector Connector, SavingState Begin, SavingState End, bool KeepOpen, ref bool Result, ref Func<bool> EndWorkflow);
        partial void ShowBatchProgress(SettingsConnector Connector, string Files, ref bool Result);
        partial void ApplyColors(SettingsConnector Connector);
        partial void ShowProfileEditor(SettingsConnector Connector);
        partial void ShowGlobalSettings(SettingsConnector Connector);
        partial void ShowBellavexUpload(SettingsConnector Connector, string DocName, string Filename, ref string Result);
        partial void ShowBellavexSync(SettingsConnector Connector, string Files, string SharesID, string FilesID, string Users, string Pwds, string Address);
        partial void ShowCompression(SettingsConnector Connector, string Files, ref string Result);
        partial void ShowOCR(SettingsConnector Connector, string Files, bool RunAsUtility, ref string Result);
        partial void ShowMerging(SettingsConnector Connector, string Files, ref string Result);
        partial void UploadDoxiview(SettingsConnector Connector, string Files, bool OpenInvoice);
        partial void ShowCryptChoose(SettingsConnector Connector, bool Encrypt, string Encrypted, string Normal);
        partial void ShowDoxiviewAsDefault(SettingsConnector Connector, ref bool DoNotAskAgain, ref bool Result);
        partial void ShowPrintDialog(SettingsConnector Connector, ref string Result);
        partial void ShowSummarize(SettingsConnector Connector, string File, string Name);
        #endregion
    }
}
