/*
 * Drives the steps between a job and its saved output as a state machine over SavingState: profile
 * selection, encryption prompt, FatturaPA questions, hybrid PDF source, save location, conversion,
 * action display and update check. goToNextState walks these steps in enum order and runs only
 * those after the current state. It returns early whenever a step has navigated the main window to
 * a page; that page later calls stateAccomplished or stateSkipped, which resume the chain. Each
 * page edits a SettingsModel that prepareStateModel builds for the current state. The workflow
 * ends by closing the main window, and successfull_ tells whether the save went through.
 */
using BrewerUI.Localization;
using Alvavex.IO;
using Alvavex.UI;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using BrewerUI.EditorPages;
using BrewerUI.ProfileEditor;

namespace BrewerUI
{
    public class SavingWorkflow
    {
        private ProfileManager manager_;
        private MainWindow mainWindow_;
        private SettingsModel stateModel_;
        /// <summary>
        /// Current step. Pages, the completion handler and setState move it, and every need* check
        /// and goToNextState branch keys off it.
        /// </summary>
        private SavingState savingState_;
        /// <summary>
        /// Outcome exposed through IsSuccessfull. It is cleared when the save dialog is cancelled,
        /// when the profile selection page opens, or when conversion fails.
        /// </summary>
        private bool successfull_ = true;
        private bool needShowSaveInSameDirectory_ = false;
        private bool keepOpen_ = false;
        /// <summary>
        /// Once the state reaches this value, goToNextState closes the window with success, so a
        /// caller can run only the first part of the chain.
        /// </summary>
        private SavingState savingStateMax_ = SavingState.End;
        private BackgroundWorker bw_;

        /// <summary>
        /// stateModel_ stays null until a step builds it with prepareStateModel.
        /// </summary>
        public SavingWorkflow(ProfileManager manager, MainWindow main, SavingState savingState = SavingState.Begin, SavingState max = SavingState.End, bool keepOpen = false)
        {
            this.manager_ = manager;
            this.savingState_ = savingState;
            this.mainWindow_ = main;
            this.savingStateMax_ = max;
            this.keepOpen_ = keepOpen;
        }

        public bool IsSuccessfull {
            get { return this.successfull_; }
            set { this.successfull_ = value; }
        }

        public bool NeedShowSaveInSameDirectory {
            get { return this.needShowSaveInSameDirectory_; }
            set { this.needShowSaveInSameDirectory_ = value; }
        }

        /// <summary>
        /// Shows the encryption page only when the profile asks for a password at save time and at
        /// least one of the owner or user passwords is enabled. TIFF output never gets this page.
        /// The state is set before prepareStateModel runs because that method picks which
        /// properties to copy by state. A true result means a page is now showing and the caller
        /// must stop.
        /// </summary>
        private bool needEncryptionSettings(string profileId)
        {
            var c = this.manager_.Connector;
            if (c.getJobPropertyAsBool(profileId, "UseTiff"))
            {
                return false;
            }
            var encryptAskPassword = c.getJobPropertyAsBool(profileId, "EncryptAskForPasswordEnabled");
            var ownerPw = c.getJobPropertyAsBool(profileId, "EncryptOwnerPasswordEnabled");
            var userPw = c.getJobPropertyAsBool(profileId, "EncryptUserPasswordEnabled");
            if (encryptAskPassword && (ownerPw || userPw))
            {
                savingState_ = SavingState.AskingEncryption;
                this.stateModel_ = prepareStateModel();
                this.mainWindow_.NavigateToPostOptionsAsync(getStateUserControl(), this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// When Job/TrackFile is blank, opens the profile selection page and clears successfull_;
        /// the second argument tells the page whether the profile still exists. The method returns
        /// true, ending the current pass, only when the profile id is blank or marked Deleted. For
        /// an existing profile the page is opened but false is returned, and goToNextState carries
        /// on.
        /// </summary>
        private bool needSelectionWindow(string profileId)
        {
            var c = this.manager_.Connector;
            var deletedProfile = string.IsNullOrWhiteSpace(profileId) || c.getPropertyAsBool("Profiles", profileId, "Deleted");
            // The Default profile never gets the selection page, whatever the track file says.
            if (profileId == "Default")
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(c.getProperty("Job/TrackFile")))
            {
                savingState_ = SavingState.SelectProfile;
                this.stateModel_ = prepareStateModel();
                successfull_ = false;
                this.mainWindow_.NavigateToProfileSelection(this, !deletedProfile);
                return deletedProfile;
            }
            return false;
        }

        /// <summary>
        /// Asks the FatturaPA questions only for non-TIFF profiles with markup on and invoice type
        /// fatturapa.
        /// </summary>
        private bool needFatturaPAQuestions(string profileId)
        {
            var c = manager_.Connector;
            if (c.getJobPropertyAsBool(profileId, nameof(SProp.UseTiff)))
            {
                return false;
            }            
            if (!c.getPropertyAsBool("Job/Configuration/UseMarkupAsked") && c.getJobPropertyAsBool(profileId, nameof(SProp.UseMarkup)) && c.getJobPropertyAsEnum<InvoiceType>(profileId,nameof(SProp.InvoiceType)) == InvoiceType.fatturapa)
            {
                // UseMarkupAsked is set before navigating, so a later pass through goToNextState
                // does not ask again for this job.
                c.setProperty("Job/Configuration/UseMarkupAsked", true);
                savingState_ = SavingState.GetFatturaPAInfos;
                this.stateModel_ = prepareStateModel();
                this.mainWindow_.NavigateToPostOptionsAsync(getStateUserControl(), this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only when hybrid output is Hybrid_enabled and the source PDF is unset or missing on
        /// disk. Returns true when the hybrid page was opened, false when no page is needed.
        /// </summary>
        private bool needHybridInfos(string profileId)
        {
            var c = this.manager_.Connector;
            if (c.getJobPropertyAsBool(profileId, nameof(SProp.UseTiff)))
            {
                return false;
            }            
            bool needHybrid = c.getJobPropertyAsEnum<HybridOutput>(profileId, nameof(SProp.HybridOutputEnabled)) == HybridOutput.Hybrid_enabled;
            var hybridPdfSourceFilename = c.getJobProperty(profileId, nameof(SProp.HybridPdfSourceFilename));
            if (needHybrid &&
                (string.IsNullOrWhiteSpace(hybridPdfSourceFilename) || !File.Exists(hybridPdfSourceFilename)))
            {
                bool res = true;

                // With no filename set, detection runs first. If the best match is close enough,
                // it is taken silently: MinDistance 3 stores MinHybridFile and returns false,
                // while MinDistance 7 leaves res true and shows the page. A filename that is set
                // but missing always shows the page. int.Parse throws FormatException if
                // MinDistance is not an integer.
                if (string.IsNullOrWhiteSpace(hybridPdfSourceFilename))
                {                    
                    c.execute("detecthybridfile");
                    var s = c.getProperty("other:HybridFiles").Split(';');
                    var minHybrid = c.getProperty("other:MinHybridFile");
                    if (int.Parse(c.getProperty("other:MinDistance")) < 5)
                    {
                        c.setProperty("Job/Configuration/HybridPdfSourceFilename", minHybrid);
                        res = false;
                    }
                }
                if (res)
                {
                    // No state assignment here; goToNextState has already set GetHybridInfos,
                    // which prepareStateModel and getStateUserControl rely on.
                    this.stateModel_ = prepareStateModel();
                    this.mainWindow_.NavigateToPostOptionsAsync(getStateUserControl(), this);
                }
                return res;
            }
            return false;
        }

        /// <summary>
        /// Opens the action page whenever the profile's ShowActionSelection is on, and returns that
        /// flag so the caller stops while the page is shown.
        /// </summary>
        private bool needShowActions(string profileId)
        {
            var need =  this.manager_.Connector.getJobPropertyAsBool(profileId, nameof(SProp.ShowActionSelection));
            if (need)
            {
                savingState_ = SavingState.ShowActions;
                this.stateModel_ = prepareStateModel();
                this.mainWindow_.NavigateToPostOptionsAsync(getStateUserControl(), this);
            }
            return need;
        }

        /// <summary>
        /// Builds the model the current state's page edits. The profile is read from
        /// Job/UsedProfile rather than passed in.
        /// </summary>
        private SettingsModel prepareStateModel()
        {            
            var c = this.manager_.Connector;
            var profileId = this.manager_.Connector.getProperty("Job/UsedProfile");
            var res = new SettingsModel(c, "Job/Configuration");
            var profileModel = new SettingsModel(c, "Profiles/" + profileId + "/Configuration");
            var props = new List<string>();
            switch (savingState_)
            {
                // For encryption, each listed profile setting is copied as a string into the job
                // configuration model. The page therefore edits job values seeded from the
                // profile, and the profile itself is left as is.
                case SavingState.AskingEncryption:
                    props.Add("EncryptAskForPasswordEnabled");
                    props.Add("EncryptEnableAssembling");
                    props.Add("EncryptEnableClipboard");
                    props.Add("EncryptEnableExtract");
                    props.Add("EncryptEnableForms");
                    props.Add("EncryptEnableModifying");
                    props.Add("EncryptEnableNotes");
                    props.Add("EncryptEnablePrinting");
                    props.Add("EncryptOwnerPasswordEnabled");
                    props.Add("EncryptUserPasswordEnabled");
                    props.Add("EncryptUserPassword");
                    props.Add("EncryptOwnerPassword");
                    props.Add("EncryptPasswordsConfirmed");
                    foreach (var pr in props)
                    {
                        res.SetProperty(pr, profileModel.GetProperty(pr).asString());
                    }
                    break;
                // For the FatturaPA and hybrid pages, the profile configuration model itself is
                // returned, so edits on those pages target the profile. Any other state gets the
                // plain job configuration model.
                case SavingState.GetFatturaPAInfos:
                case SavingState.GetHybridInfos:
                    res = profileModel;                    
                    break;
            }
            return res;
        }

        /// <summary>
        /// Called by a page when the user confirms. SaveCache runs first on the page's model,
        /// before the state-specific step and before goToNextState reads settings.
        /// </summary>
        public void stateAccomplished()
        {
            if (stateModel_ != null)
            {
                stateModel_.SaveCache();
            }
            switch (savingState_)
            {
                // After the encryption page is confirmed, the ask-for-password flag is turned off
                // in the job configuration.
                case SavingState.AskingEncryption:
                    skipAskingForEncryption();
                    break;
                case SavingState.GetFatturaPAInfos:
                    mainWindow_.commitPostActions();
                    break;
            }
            goToNextState();                        
        }

        /// <summary>
        /// Maps the current state to the page that handles it. A new ProfileSecurity is switched to
        /// post-option use before being returned. Any state without a page throws.
        /// </summary>
        public System.Windows.Controls.UserControl getStateUserControl()
        {
            switch (savingState_)
            {
                case SavingState.SelectProfile:
                    return new ProfileSelection(this.manager_, this, false);
                case SavingState.AskingEncryption:
                    var res = new ProfileSecurity(this.stateModel_);
                    res.usedAsPostOption();
                    return res;
                case SavingState.GetFatturaPAInfos:                    
                    return new PostOptionFatturaPA(this.stateModel_);
                case SavingState.GetHybridInfos:
                    return new PostOptionHybrid(this.stateModel_, this);            
                case SavingState.Update:
                    return new PostOptionUpdate(manager_.Connector);
                case SavingState.ShowActions:
                    return new PostOptionShowActions(manager_.Connector);
                default:
                    throw new Exception("unextpected");
            }
        }

        /// <summary>
        /// async void: it runs up to its first await and then returns to the caller. For Update,
        /// goToNextState runs only after the dialog is answered. Clearing stateModel_ first means a
        /// later stateAccomplished would not call SaveCache on the skipped page's model.
        /// </summary>
        public async void stateSkipped()
        {
            stateModel_ = null;
            switch (savingState_)
            {
                // Skipping encryption turns off both the prompt and the owner and user passwords
                // for this job, so the output is not encrypted.
                case SavingState.AskingEncryption:
                    skipEncryption();
                    break;
                case SavingState.GetFatturaPAInfos:
                    manager_.Connector.setProperty("Job/Configuration/UseMarkup", false);
                    break;                
                case SavingState.Update:
                    // The dialog offers remind later or skip this version. Choosing skip stores
                    // the offered version as SkipVersion and saves the global config, so case 0 in
                    // goToNextState will not offer that version again.
                    if (await (System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) as MetroWindow).ShowMessageAsync((string)Localization.PublicVoidProxyElements.Peek("GlobalInformation"), (string)Localization.PublicVoidProxyElements.Peek("RememberLaterOrSkip"),
                        MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings() { AffirmativeButtonText = (string)Localization.PublicVoidProxyElements.Peek("RememberLater"), NegativeButtonText = (string)Localization.PublicVoidProxyElements.Peek("SkipThisVersion"), DefaultButtonFocus = MessageDialogResult.Affirmative }) == MessageDialogResult.Negative)
                    {
                        string newVersion = manager_.Connector.getProperty("update:response:newversion");
                        manager_.Connector.setProperty("SkipVersion", newVersion);
                        manager_.Connector.saveGlobalConfig();
                    }
                    break;
            }
            goToNextState();
        }

        private void skipAskingForEncryption()
        {
            manager_.Connector.setProperty("Job/Configuration/EncryptAskForPasswordEnabled", false);
        }

        private void skipEncryption()
        {
            skipAskingForEncryption();
            manager_.Connector.setProperty("Job/Configuration/EncryptOwnerPasswordEnabled", false);
            manager_.Connector.setProperty("Job/Configuration/EncryptUserPasswordEnabled", false);
        }

        /// <summary>
        /// Builds the output path from the profile and decides whether to ask the user. The result
        /// goes back into the job configuration, the return value says whether the dialog was due,
        /// and success is reported through successfull_.
        /// </summary>
        private bool getSaveLocation(string profileId)
        {
            var c = this.manager_.Connector;
            bool query = c.getJobPropertyAsBool(profileId, "FileQuery");
            SaveLocation saveLocation = new SettingsProperty(this.manager_.Connector.getJobProperty(profileId ,"SaveLocation"), false).asEnum<SaveLocation>();
            string filename = "";
            // Base directory by SaveLocation: Predefined expands environment variables in
            // DestinationDirectory, Last uses LastDirectory, Desktop uses the desktop folder, and
            // anything else uses the documents folder.
            switch (saveLocation)
            {
                case SaveLocation.Predefined:
                    filename = Environment.ExpandEnvironmentVariables(this.manager_.Connector.getJobProperty(profileId,"DestinationDirectory"));
                    break;
                case SaveLocation.Last:
                    filename = this.manager_.Connector.getProperty("LastDirectory");
                    break;
                case SaveLocation.Desktop:
                    filename = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    break;
                default:
                    filename = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    break;
            }
            // The dialog is forced when neither the profile's DestinationDirectory nor the chosen
            // base directory exists.
            if (!query && !Directory.Exists(c.getJobProperty(profileId,"DestinationDirectory")) && !Directory.Exists(filename))
            {
                query = true;
            }
            // The stored FileExistsAction is converted through int to the Alvavex.UI.FileExists
            // type that the dialog's out parameter uses.
            Alvavex.UI.FileExists fileExists = (Alvavex.UI.FileExists)(int)new SettingsProperty(c.getJobProperty(profileId, "FileExistsAction"), false).asEnum<FileExists>();
            string fileName = AlvavexConverter.Instance.fillMacro(c.Job, c.getJobProperty(profileId,"DestinationFilename"));
            // Macros are filled first, then characters not allowed in Windows file names become
            // underscores. For example, Invoice 3/4: draft? becomes Invoice 3_4_ draft_.
            fileName = new Regex("[" + Regex.Escape("\"/\\:*?<>|") + "]").Replace(fileName, "_");

            bool useTiff = c.getJobPropertyAsBool(profileId,"UseTiff");
            // Markup output counts as XML only for xrechnung, so fatturapa markup still gets a PDF
            // extension.
            bool useMarkup = c.getJobPropertyAsBool(profileId, "UseMarkup") && c.getJobPropertyAsEnum<InvoiceType>(profileId, "InvoiceType") == InvoiceType.xrechnung;
            // The extension is lower-cased, so .PDF or .TIF also match.
            var ext = System.IO.Path.GetExtension(fileName).ToLower();
            bool correctExt = false;
            if (!string.IsNullOrWhiteSpace(ext))
            {
                if (useTiff)
                {
                    if (ext == ".tif" || ext == ".tiff")
                    {
                        correctExt = true;
                    }
                }
                if (!useTiff)
                {
                    if (useMarkup && ext == ".xml")
                    {
                        correctExt = true;
                    }
                    if (!useMarkup && ext == ".pdf")
                    {
                        correctExt = true;
                    }
                }
            }
            // A wrong extension is appended to, not replaced: report.txt with PDF output becomes
            // report.txt.pdf. TIFF output appends .tiff, though .tif is also accepted as is.
            if (!correctExt)
            {
                var extToAdd = ".pdf";
                if (useTiff)
                {
                    extToAdd = ".tiff";
                }
                else if (useMarkup)
                {
                    extToAdd = ".xml";
                }
                fileName += extToAdd;
            }
            string text = "";
            // Saving into the same directory applies only when the option is both shown and
            // enabled. It uses the job's current DestinationDirectory and suppresses the dialog.
            bool showSaveInSameDirectory = c.getPropertyAsBool("ShowSaveInSameDirectory") || c.getPropertyAsBool("Job", "ShowSaveInSameDirectory");
            bool saveInSameDirectory = c.getPropertyAsBool("SaveInSameDirectory");
            if (showSaveInSameDirectory && saveInSameDirectory)
            {
                text = Path.Combine(c.getProperty("Job/Configuration/DestinationDirectory"), fileName);
                query = false;
            }
            else
            {
                text = Path.Combine(filename, fileName);
            }
            this.successfull_ = true;
            // The dialog edits text in place and may change fileExists. The last argument is true
            // only for plain PDF output. Cancelling clears successfull_.
            if (query && !new SaveFileDialog().ShowDialog(this.mainWindow_, IntPtr.Zero, IntPtr.Zero, ref text, out fileExists, !useMarkup && ! useTiff))
            {
                this.successfull_ = false;                
            }
            // These writes happen even after a cancel. Directory and file name are split back out
            // of the final text.
            c.setProperty("Job/Configuration/SaveLocation", 2);
            c.setProperty("Job/Configuration/FileExistsAction", (int)fileExists);
            c.setProperty("Job/Configuration/DestinationFilename", Path.GetFileName(text));
            c.setProperty("Job/Configuration/DestinationDirectory", Path.GetDirectoryName(text));
            return query;
        }

        /// <summary>
        /// Maps progress to a fully saturated colour. The fractional part times 6 selects one of
        /// six segments, and the remainder ramps one channel up or down. Example: 0.25 gives div
        /// 1.5, segment 1, ascending 127 and descending 128, so the result is (128, 255, 0).
        /// Negative input is folded by Math.Abs, and 1.0 wraps to red.
        /// </summary>
        private static Color Rainbow(float progress)
        {
            float div = (Math.Abs(progress % 1) * 6);
            int ascending = (int)(div % 1 * 255);
            int descending = 255 - ascending;

            switch ((int)div)
            {
                case 0:
                    return Color.FromArgb(255, 255, (byte)ascending, 0);
                case 1:
                    return Color.FromArgb(255, (byte)descending, 255, 0);
                case 2:
                    return Color.FromArgb(255, 0, 255, (byte)ascending);
                case 3:
                    return Color.FromArgb(255, 0, (byte)descending, 255);
                case 4:
                    return Color.FromArgb(255, (byte)ascending, 0, 255);
                default: // case 5:
                    return Color.FromArgb(255, 255, 0, (byte)descending);
            }
        }

        private async Task showRainbow()
        {
            // Runs only while left Ctrl is held. The eight theme resources are saved first because
            // setUIColor changes the UI colour, and they are put back afterwards.
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                var highlightColor = System.Windows.Application.Current.Resources["HighlightColor"];
                var accentBaseColor = System.Windows.Application.Current.Resources["AccentBaseColor"];
                var accentColor = System.Windows.Application.Current.Resources["AccentColor"];
                var accentColor2 = System.Windows.Application.Current.Resources["AccentColor2"];
                var accentColor3 = System.Windows.Application.Current.Resources["AccentColor3"];
                var accentColor4 = System.Windows.Application.Current.Resources["AccentColor4"];
                var accentColor5 = System.Windows.Application.Current.Resources["AccentColor5"];
                var hoverColor = System.Windows.Application.Current.Resources["HoverColor"];
                // 20 steps of 50 ms give about one second, with progress running from 0 to 0.95
                // across one cycle of hues.
                for (int i = 0; i < 20; i++)
                {
                    await Task.Delay(50);
                    BrewerUi.setUIColor(Rainbow(i / 20f));
                }

                System.Windows.Application.Current.Resources["HighlightColor"] = highlightColor;
                System.Windows.Application.Current.Resources["AccentBaseColor"] = accentBaseColor;
                System.Windows.Application.Current.Resources["AccentColor"] = accentColor;
                System.Windows.Application.Current.Resources["AccentColor2"] = accentColor2;
                System.Windows.Application.Current.Resources["AccentColor3"] = accentColor3;
                System.Windows.Application.Current.Resources["AccentColor4"] = accentColor4;
                System.Windows.Application.Current.Resources["AccentColor5"] = accentColor5;
                System.Windows.Application.Current.Resources["HoverColor"] = hoverColor;
                // Images are reloaded after the saved colours are restored.
                ImageColorManager.Instance.ReloadImages();
            }
        }

        public void setState(SavingState state)
        {
            this.savingState_ = state;
        }

        /// <summary>
        /// async void, re-entered from the pages' callbacks and from the conversion completion
        /// handler. Each call resumes at the first step after the current state. Returning without
        /// closing the window means a page is now showing and will call back.
        /// </summary>
        public async void goToNextState()
        {
            if (savingState_ == savingStateMax_)
            {
                successfull_ = true;
                this.mainWindow_.Close();
                return;
            }
            // Update is the final page, so confirming or skipping it lands here and ends the
            // workflow.
            if (savingState_ == SavingState.Update)
            {
                successfull_ = true;
                this.mainWindow_.Close();
                return;
            }
            var profileId = manager_.Connector.getProperty("Job/UsedProfile");
            // The profile check runs only on a pass that starts before SelectProfile.
            if (savingState_ < SavingState.SelectProfile)
            {
                if (needSelectionWindow(profileId))
                {
                    return;
                }
            }
            // A blank UsedProfile with a non-empty TrackFile reaches this throw, because
            // needSelectionWindow then returns false.
            if (string.IsNullOrEmpty(profileId))
            {
                throw new Exception("unexpected value for profileId");
            }

            // Encryption and FatturaPA move the state only when their page is shown, so a pass
            // without those pages still ends at GetHybridInfos below.
            if (savingState_ < SavingState.AskingEncryption)
            {
                if (needEncryptionSettings(profileId))
                {
                    successfull_ = true;
                    return;
                }
            }

            if (savingState_ < SavingState.GetFatturaPAInfos)
            {
                if (needFatturaPAQuestions(profileId))
                {
                    successfull_ = true;
                    return;
                }
            }

            // From here the state advances before the check. A maximum of GetHybridInfos therefore
            // stops before hybrid detection, and the hybrid page is tied to that state.
            if (savingState_ < SavingState.GetHybridInfos)
            {
                savingState_ = SavingState.GetHybridInfos;
                if (savingState_ == savingStateMax_)
                {
                    this.mainWindow_.Close();
                    successfull_ = true;
                    return;
                }
                if (needHybridInfos(profileId))
                {
                    successfull_ = true;
                        return;
                }
            }
            
            // The save location step shows the rainbow first, then the dialog. A cancelled dialog
            // closes the window with successfull_ false, and no conversion runs.
            if (savingState_ < SavingState.GettingSaveLocation)
            {
                savingState_ = SavingState.GettingSaveLocation;
                if (savingState_ == savingStateMax_)
                {
                    this.mainWindow_.Close();
                    successfull_ = true;
                    return;
                }
                await showRainbow();
                getSaveLocation(profileId);
                if (!successfull_)
                {
                    this.mainWindow_.Close();
                    return;
                }
            }
            if (savingState_ < SavingState.DoConversion)
            {
                savingState_ = SavingState.DoConversion;
                if (savingState_ == savingStateMax_)
                {
                    this.mainWindow_.Close();
                    successfull_ = true;
                    return;
                }
                // With the window hidden, conversion runs synchronously here, and a failure closes
                // the window.
                if (!this.mainWindow_.IsVisible)
                {
                    this.successfull_ = manager_.Connector.execute("conversion");                    
                    if (!this.successfull_)
                    {
                        this.mainWindow_.Close();
                        return;
                    }
                } else
                {
                    // With the window visible, conversion runs on a BackgroundWorker registered
                    // with BrewerUi and this call returns. Bw__RunWorkerCompleted then calls
                    // goToNextState again, which resumes at ShowActions because the state is
                    // already DoConversion.
                    bw_ = new BackgroundWorker();
                    bw_.DoWork += Bw_DoWork;
                    bw_.RunWorkerCompleted += Bw__RunWorkerCompleted;
                    bw_.ProgressChanged += Bw_ProgressChanged;
                    bw_.WorkerReportsProgress = true;
                    LibraryInterface.GetBrewerUi().BackgroundWorker = bw_;
                    this.successfull_ = true;
                    bw_.RunWorkerAsync();
                    return;
                }
            }
            if (savingState_ < SavingState.ShowActions)
            {
                if (needShowActions(profileId))
                {
                    this.successfull_ = true;
                    return;
                }                
            }

            if (savingState_ < SavingState.Update)
            {
                // CheckUpdate results: -2 means nothing to do, 0 means a version to offer, -1
                // shows the server-unreachable message, and any other code only reads the response
                // properties.
                var updateRes = CheckUpdate();
                switch (updateRes)
                {
                    case -2:
                        break;
                    case 0:
                        string skipVersion = manager_.Connector.getProperty("SkipVersion");
                        // A new version is offered unless it equals SkipVersion. The Update page's
                        // callbacks then hit the Update check at the top and close the window.
                        if (manager_.Connector.getProperty("update:response:newversion") != skipVersion)
                        {
                            savingState_ = SavingState.Update;
                            this.mainWindow_.NavigateToPostOptionsAsync(getStateUserControl(), this);
                            return;
                        }
                        break;
                    case -1:
                        await (System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) as MetroWindow).ShowMessageAsync((string)Localization.PublicVoidProxyElements.Peek("GlobalInformation"), (string)Localization.PublicVoidProxyElements.Peek("WorkflowServerOutOfReach"));
                        break;
                    default:
                        manager_.Connector.getProperty("update:response:postvars");
                        manager_.Connector.getProperty("update:response:errortext");
                        break;
                }
            }
            // Every step has passed or was not needed, so the workflow ends with success.
            this.successfull_ = true;
            this.mainWindow_.Close();
        }

        /// <summary>
        /// Runs on the UI thread. Even after a failure it still raises SavingStateFinished, but it
        /// continues the chain only on success.
        /// </summary>
        private void Bw__RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker is unregistered from BrewerUi and the local reference dropped before any
            // event is raised.
            LibraryInterface.GetBrewerUi().BackgroundWorker = null;
            this.bw_ = null;
            // An exception thrown in DoWork arrives here as e.Error and counts as failure even if
            // successfull_ was true.
            if (e.Error != null)
            {
                successfull_ = false;
            }
            if (!successfull_)
            {
                // On failure the window is closed with DialogResult false.
                this.mainWindow_.DialogResult = false;
                this.mainWindow_.Close();
            }            
            SavingStateFinished?.Invoke(this, e);
            if (successfull_)
            {
                this.goToNextState();
            }
        }

        private void Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Forwards worker progress to SavingStateChanged subscribers.
            SavingStateChanged?.Invoke(this,e);
        }

        public event EventHandler<ProgressChangedEventArgs> SavingStateChanged;
        /// <summary>
        /// Raised once per background conversion, on success or failure, after the window has been
        /// closed on failure.
        /// </summary>
        public event EventHandler<EventArgs> SavingStateFinished;

        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread. The result lands in successfull_, which the completion
            // handler reads.
            successfull_ = manager_.Connector.execute("conversion");
            return;
        }

        /// <summary>
        /// Returns -2 when updates are disabled, the interval is 0, or the check says no update is
        /// due. Otherwise it returns the server's error code, which goToNextState interprets.
        /// </summary>
        private int CheckUpdate()
        {
           var c = this.manager_.Connector;
           if (!c.getPropertyAsBool("AllowUpdates") || c.getPropertyAsNumber("UpdateInterval") == 0)
            {
                return -2;
            }

           // The automatic update check runs only when no search has been recorded yet, so a
           // second pass does not query again.
           if (!c.getPropertyAsBool("update:response:searched"))
            {
                manager_.Connector.execute("autoupdatecheck");
            }
           if (!c.getPropertyAsBool("update:response:shouldupdate"))
            {
                return -2;
            }
            return c.getPropertyAsNumber("update:response:errorcode");
        }

    }
}
