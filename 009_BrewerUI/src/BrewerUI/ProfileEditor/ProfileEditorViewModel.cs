/*
 * Holds the editing state for one conversion profile and keeps two pairs of card lists in step
 * with the profile's settings model: active settings and workflows, and the ones still available
 * to add. The constructor builds one card view model per setting and workflow over the shared
 * model, reads the stored output format, then fills the lists. Changing the format or sub-format
 * decides which cards are shown; HandleConflicts collects active cards that reject the format, and
 * ApplyFormatChanges turns those off before writing the format back. Navigation is a stack of
 * NavigationStep entries with the main editor page as its root, and each move rebuilds the lists.
 */
using BrewerUI.EditorPages;
using BrewerUI.Localization;
using BrewerUI.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace BrewerUI.ProfileEditor
{
    public class ProfileEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled only by HandleConflicts; GetNamesFromConflictedCards and ApplyFormatChanges read
        /// it, so they reflect the format as of the last conflict check.
        /// </summary>
        private readonly List<ICard> ConflictedCards = new List<ICard>();
        /// <summary>
        /// Only cards added here are checked for format conflicts; the four invoice cards are never
        /// added, so they are never reported as conflicting.
        /// </summary>
        private readonly List<ICard> ProfileSettingsCards = new List<ICard>();
        public ObservableCollection<Setting> ProfileSettings { get; } = new ObservableCollection<Setting>();
        public ObservableCollection<Setting> Workflows { get; } = new ObservableCollection<Setting>();
        public ObservableCollection<Setting> AvailableWorkflows { get; } = new ObservableCollection<Setting>();
        public ObservableCollection<Setting> AvailableProfileSettings { get; } = new ObservableCollection<Setting>();
        /// <summary>
        /// Shared by every read of AvailableProfileSettingsSorted, which adds it to the view's sort
        /// descriptions each time.
        /// </summary>
        readonly private SortDescription SortByTitleAscending = new SortDescription(ala.bat.aDA(), ListSortDirection.Ascending);
        readonly private AvailableWorkflowsSorter AvailableWorkflowsSorter = new AvailableWorkflowsSorter();
        private ProfileManager Manager;

        private WorkflowSaveViewModel WorkflowSave;
        private WorkflowNameViewModel WorkflowName;
        private WorkflowViewViewModel WorkflowView;
        private WorkflowOpenInExplorerViewModel WorkflowOpenInExplorer;
        private WorkflowBellavexViewModel WorkflowBellavex;
        private WorkflowMailViewModel WorkflowMail;
        private WorkflowPrinterViewModel WorkflowPrinter;
        private WorkflowCmdAgregatorViewModel WorkflowCmd;
        private WorkflowConcurrentInvokesViewModel WorkflowConcurrentInvokes;
        private WorkflowFairbriefViewModel WorkflowFairbrief;
        private WorkflowDoxiviewViewModel WorkflowDoxiview;
        private WorkflowEmbeddedCommands WorkflowEmbeddedCommands;

        private ProfileSettingsCompressionViewModel ProfileSettingsCompression;
        private ProfileSettingsLinksViewModel ProfileSettingsLinks;
        private ProfileSettingsXRechnungViewModel ProfileSettingsXRechnung;
        private ProfileSettingsZugferdViewModel ProfileSettingsZugferd;
        private ProfileSettingsFacturxViewModel ProfileSettingsFacturx;
        private ProfileSettingsFatturapaViewModel ProfileSettingsFatturapa;
        private ProfileSettingsBookmarksViewModel ProfileSettingsBookmarks;
        private ProfileSettingsColorManagementViewModel ProfileSettingsColorManagement;
        private ProfileSettingsFontsViewModel ProfileSettingsFonts;
        private ProfileSettingsMetadataViewModel ProfileSettingsMetadata;
        private ProfileSettingsAttachmentsViewModel ProfileSettingsAttachments;
        private ProfileSettingsDisplayViewModel ProfileSettingsDisplay;
        private ProfileSettingsStampViewModel ProfileSettingsStamp;
        private ProfileSettingsHybridViewModel ProfileSettingsHybrid;
        private ProfileSettingsCertificateViewModel ProfileSettingsCertificate;
        private ProfileSettingsPermissionsViewModel ProfileSettingsPermissions;
        private ProfileSettingsEncryptionViewModel ProfileSettingsEncryption;
        private ProfileSettingsTIFFCompressionViewModel ProfileSettingTIFFCompression;
        private ProfileSettingsTIFFAdvancedViewModel ProfileSettingTIFFAdvanced;
        private ProfileSettingsStationeryViewModel ProfileSettingsStationery;
        private ProfileSettingsSupplementsViewModel ProfileSettingsAppend;
        private ProfileSettingsPageNumberViewModel ProfileSettingsPageNumber;
        private ProfileSettingsOCRViewModel ProfileSettingsOCR;

        /// <summary>
        /// Remove callbacks handed to each RemovableSetting; they are built in the constructor
        /// because they capture this instance's lists and NavHelper.
        /// </summary>
        private Action<ICard, Setting> RemoveWorkflow;
        private Action<ICard, Setting> RemoveSetting;
        /// <summary>
        /// Starts at PDF20, the same default the format setter uses for StandardPDF, until
        /// InitFormatSubFormat loads the stored value.
        /// </summary>
        private Enum SelectedProfileSubFormatInternal = FormatStandardPDF.PDF20;
        private ProfileFormat SelectedProfileFormatInternal;
        public ContentControl EditorContent { get; private set; } = new ProfileEditorMain();
        public ObservableCollection<NavigationStep> ActiveNavigationList { get; } = new ObservableCollection<NavigationStep>();
        private NavigatorHelper NavHelper;
        private SettingAdd AddSettingCard;
        private SettingAdd AddWorkflowCard;
        public ObservableCollection<ProfileFormat> ProfileFormats { get; } = EnumUtils.GetObservableEnumT<ProfileFormat>();
        /// <summary>
        /// These nullable fields cache values read once from the connector; null means not read
        /// yet.
        /// </summary>
        private Visibility? InternalFeedbackVisibility;
        private bool? InternalPDFUAMode;
        private string InternalFormatLabelText;
        public bool FormatSubFormatInit { get; set; } = true;
        /// <summary>
        /// True until EndLoadingFormatSubFormatValues is called; the loading query methods at the
        /// end of the class read it.
        /// </summary>
        private bool InitFormat = true;
        private bool InternalOpenFeedback;
        private bool InternalFeedbackFinished;

        public ProfileEditorViewModel(ProfileData Profile, ProfileManager Manager)
        {
            this.Profile = Profile;
            this.Manager = Manager;
            // The root step holds the main editor page; NavigateBack never pops past it, so the
            // stack always has at least one entry.
            ActiveNavigationList.Add(new NavigationStep(EditorContent, null, null, new NavigatorHelper.GoBackAction(NavigateBack)));
            // NavHelper must exist before the card view models are created, because the stamp card
            // and every card wrapper receive it.
            NavHelper = new NavigatorHelper()
            {
                GoBack = new NavigatorHelper.GoBackAction(NavigateBack),
                GoTo = new NavigatorHelper.GoToAction(NavigateTo)
            };

            // Moves a workflow card from the active list to the available list. No add card needs
            // to be restored here, because PopulateWorkflows always offers the command card and
            // AvailableWorkflows is never empty.
            RemoveWorkflow = (ICard c, Setting s) =>
            {
                c.IsActive = false;
                AvailableWorkflows.Add(new SettingAvailableCard(c, NavHelper));
                Workflows.Remove(s);
                OnPropertyChanged(ala.bat.aDa());
            };
            // Deactivates the card and reruns the conflict check before the lists change. If
            // PopulateProfileSettings had dropped the add card because nothing was available, it
            // goes back to index 0, since this card is now available again. Example: with every
            // setting active the list starts with a setting; removing one puts the add card first
            // again.
            RemoveSetting = (ICard c, Setting s) =>
            {
                c.IsActive = false;
                HandleConflicts();
                AvailableProfileSettings.Add(new SettingAvailableCard(c, NavHelper));
                if (!(ProfileSettings[0] is SettingAdd))
                {
                    ProfileSettings.Insert(0, AddSettingCard);
                }
                ProfileSettings.Remove(s);
                OnPropertyChanged(ala.bat.aDa());
            };
            // Both add cards receive the sorted views, so their pick lists show available items in
            // sorted order.
            AddSettingCard = new SettingAdd(AvailableProfileSettingsSorted, ala.bat.rw(), ala.bat.rX());
            AddWorkflowCard = new SettingAdd(AvailableWorkflowsSorted, ala.bat.Tq(), ala.bat.TR());

            // Every card view model wraps the same Profile.Model, so edits made on any card page
            // change that one model.
            WorkflowName = new WorkflowNameViewModel(Profile.Model);
            WorkflowSave = new WorkflowSaveViewModel(Profile.Model, () => NavHelper.GoTo(WorkflowName.View, null, null));
            WorkflowView = new WorkflowViewViewModel(Profile.Model);
            WorkflowOpenInExplorer = new WorkflowOpenInExplorerViewModel(Profile.Model);
            WorkflowConcurrentInvokes = new WorkflowConcurrentInvokesViewModel(Profile.Model);
            WorkflowBellavex = new WorkflowBellavexViewModel(Profile.Model);
            WorkflowMail = new WorkflowMailViewModel(Profile.Model);
            WorkflowPrinter = new WorkflowPrinterViewModel(Profile.Model);
            WorkflowCmd = new WorkflowCmdAgregatorViewModel(Profile.Model);
            WorkflowFairbrief = new WorkflowFairbriefViewModel(Profile.Model);
            WorkflowDoxiview = new WorkflowDoxiviewViewModel(Profile.Model);
            WorkflowEmbeddedCommands = new WorkflowEmbeddedCommands(Profile.Model);

            ProfileSettingsCompression = new ProfileSettingsCompressionViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsCompression);
            ProfileSettingsLinks = new ProfileSettingsLinksViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsLinks);
            ProfileSettingsXRechnung = new ProfileSettingsXRechnungViewModel(Profile.Model);
            ProfileSettingsZugferd = new ProfileSettingsZugferdViewModel(Profile.Model);
            ProfileSettingsFacturx = new ProfileSettingsFacturxViewModel(Profile.Model);
            ProfileSettingsFatturapa = new ProfileSettingsFatturapaViewModel(Profile.Model);
            ProfileSettingsBookmarks = new ProfileSettingsBookmarksViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsBookmarks);
            ProfileSettingsColorManagement = new ProfileSettingsColorManagementViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsColorManagement);
            ProfileSettingsFonts = new ProfileSettingsFontsViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsFonts);
            ProfileSettingsMetadata = new ProfileSettingsMetadataViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsMetadata);
            ProfileSettingsAttachments = new ProfileSettingsAttachmentsViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsAttachments);
            ProfileSettingsDisplay = new ProfileSettingsDisplayViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsDisplay);
            ProfileSettingsStamp = new ProfileSettingsStampViewModel(Profile.Model, NavHelper);
            ProfileSettingsCards.Add(ProfileSettingsStamp);
            ProfileSettingsHybrid = new ProfileSettingsHybridViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsHybrid);
            ProfileSettingsCertificate = new ProfileSettingsCertificateViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsCertificate);
            ProfileSettingsPermissions = new ProfileSettingsPermissionsViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsPermissions);
            ProfileSettingsEncryption = new ProfileSettingsEncryptionViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsEncryption);
            ProfileSettingTIFFCompression = new ProfileSettingsTIFFCompressionViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingTIFFCompression);
            ProfileSettingTIFFAdvanced = new ProfileSettingsTIFFAdvancedViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingTIFFAdvanced);
            ProfileSettingsStationery = new ProfileSettingsStationeryViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsStationery);
            ProfileSettingsAppend = new ProfileSettingsSupplementsViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsAppend);
            ProfileSettingsPageNumber = new ProfileSettingsPageNumberViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsPageNumber);
            ProfileSettingsOCR = new ProfileSettingsOCRViewModel(Profile.Model);
            ProfileSettingsCards.Add(ProfileSettingsOCR);


            // Order matters: the lists below switch on the loaded format and sub-format, so the
            // format must be read from the model before they are filled.
            InitFormatSubFormat();
            PopulateWorkflows();
            PopulateProfileSettings();
            // In PDF/UA mode only StandardPDF and ArchivingPDF are offered. Setting StandardPDF
            // also resets the sub-format to PDF20, which the next check then replaces with PDF17.
            // With StandardPDF selected, any sub-format other than FormatStandardPDF.PDF17 is
            // replaced; an archiving sub-format is kept.
            if (PDFUAMode)
            {
                ProfileFormats = new ObservableCollection<ProfileFormat> { ProfileFormat.StandardPDF, ProfileFormat.ArchivingPDF };

                if (!ProfileFormats.Contains(SelectedProfileFormat))
                {
                    SelectedProfileFormat = ProfileFormat.StandardPDF;
                }
                if (SelectedProfileFormat == ProfileFormat.StandardPDF && !(SelectedProfileSubFormat is FormatStandardPDF StandardSubFormat && StandardSubFormat == FormatStandardPDF.PDF17))
                {
                    SelectedProfileSubFormat = FormatStandardPDF.PDF17;
                }
                ProfileFormatsConverter.Instance.PDFUAMode = true;
                PopulateProfileSettings();
            }
        }

        #region Properties
        #region Accessors

        public override string LocalizedTitle { get { return (string)PublicVoidProxyElements.Peek(ala.bat.nu()); } }

        public ProfileData Profile { get; private set; }

        public string ProfileName
        {
            get
            {
                return Profile.Title;
            }

            // The second notification is the same one raised after every card is added or removed.
            set
            {
                Profile.Title = value;
                OnPropertyChanged(ala.bat.bi());
                OnPropertyChanged(ala.bat.aDa());
            }
        }

        public string ProfileDescription
        {
            get
            {
                return Profile.Description;
            }

            set
            {
                Profile.Description = value;
                OnPropertyChanged(ala.bat.bj());
                OnPropertyChanged(ala.bat.aDa());
            }
        }

        public Visibility FeedbackVisibility
        {
            get
            {
                // Read from the connector on first access and cached, so a later change in the
                // connector is not picked up by this instance.
                if (!InternalFeedbackVisibility.HasValue)
                {
                    InternalFeedbackVisibility = Model.Connector.getPropertyAsBool(new string[] { ala.bat.aDB() }) ? Visibility.Visible : Visibility.Collapsed;
                }
                return InternalFeedbackVisibility.GetValueOrDefault();
            }
        }

        public bool PDFUAMode
        {
            get
            {
                // Cached after the first read, like FeedbackVisibility; the constructor reads it,
                // so the value is fixed for the editor's lifetime.
                if (!InternalPDFUAMode.HasValue)
                {
                    InternalPDFUAMode = Model.Connector.getPropertyAsBool(new string[] { ala.bat.bw() });
                }
                return InternalPDFUAMode.GetValueOrDefault();
            }
        }

        public string FormatLabelText
        {
            get
            {
                // Built once: the localized label, plus a suffix when PDF/UA mode is on.
                if (InternalFormatLabelText == null)
                {
                    InternalFormatLabelText = (string)PublicVoidProxyElements.Peek(ala.bat.nD());
                    if (PDFUAMode)
                    {
                        InternalFormatLabelText += ala.bat.aDb();
                    }
                }
                return InternalFormatLabelText;
            }
        }


        public Visibility GoBackButtonVisibility
        {
            get
            {
                // Two entries means there is at least one page above the root to return to.
                if (ActiveNavigationList.Count >= 2)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public bool ProfileNameEnabled
        {
            get
            {
                return !Profile.TitleLocked;
            }

        }
        public bool ProfileDescriptionEnabled
        {
            get
            {
                return !Profile.DescriptionLocked;
            }

        }

        public bool ProfileHasModifications
        {
            get
            {
                return Profile.HasModifications();
            }
        }

        public bool IsProfileEditable
        {
            get
            {
                return Profile.Editable;
            }
        }

        public bool ProfilesMustReload { get; set; } = false;

        public bool ProfileWasSaved { get; private set; } = false;

        public bool NewProfileCreated { get; private set; } = false;
        #endregion Accessors
        #endregion Properties
        #region ViewModel Commands
        public SettingsModel Model
        {
            get
            {
                return Profile.Model;
            }
        }

        public string ProfileId
        {
            get
            {
                return Profile.ID;
            }
        }

        public bool ProfileHasIssues(out string Issues)
        {
            return Profile.HasIssues(out Issues);
        }

        /// <summary>
        /// GetDefaultView returns the view WPF shares for this collection, so the sort also applies
        /// to every other binding to AvailableProfileSettings.
        /// </summary>
        public ICollectionView AvailableProfileSettingsSorted
        {
            get
            {
                var Ret = CollectionViewSource.GetDefaultView(AvailableProfileSettings);
                Ret.SortDescriptions.Add(SortByTitleAscending);
                return Ret;
            }
        }

        /// <summary>
        /// Uses a custom comparer rather than a title sort; the cast relies on the default view of
        /// an ObservableCollection being a ListCollectionView.
        /// </summary>
        public ICollectionView AvailableWorkflowsSorted
        {
            get
            {
                var Ret = CollectionViewSource.GetDefaultView(AvailableWorkflows) as ListCollectionView;
                Ret.CustomSort = AvailableWorkflowsSorter;
                return Ret;
            }
        }

        public bool HasMultipleBrewerPrinters
        {
            get
            {
                return (BrewerUI.Utils.Printers.BrewerPrinterCount() > 1);
            }
        }

        public bool CanNavigateBack
        {
            get
            {
                return ActiveNavigationList.Count > 1;
            }
        }

        public ProfileFormat SelectedProfileFormat
        {
            get
            {
                return SelectedProfileFormatInternal;
            }

            // The sub-format is reset to the format's default before the format is stored, so a
            // sub-format assigned after this setter survives. Example: choosing ArchivingPDF
            // selects PDFA3B; InitFormatSubFormat then overrides it with the stored value. A value
            // matching no case keeps the current sub-format.
            set
            {
                switch (value)
                {
                    case ProfileFormat.StandardPDF:
                        SelectedProfileSubFormat = FormatStandardPDF.PDF20;
                        break;
                    case ProfileFormat.ArchivingPDF:
                        SelectedProfileSubFormat = FormatArchivingPDF.PDFA3B;
                        break;
                    case ProfileFormat.Image:
                        SelectedProfileSubFormat = FormatImageOutput.TIFF;
                        break;
                    case ProfileFormat.Invoice:
                        SelectedProfileSubFormat = FormatInvoice.Xrechnung;
                        break;
                }
                SelectedProfileFormatInternal = value;
                OnPropertyChanged(ala.bat.aDC());
                OnPropertyChanged(ala.bat.aDc());
            }
        }

        public Enum SelectedProfileSubFormat
        {
            get
            {
                return SelectedProfileSubFormatInternal;
            }

            set
            {
                SelectedProfileSubFormatInternal = value;
                OnPropertyChanged(ala.bat.aDD());
            }
        }

        public string SelectedProfileSubFormatTooltip
        {
            get
            {
                // Starts from the value of ala.bat.I(), which is returned when the selected format
                // matches no case.
                string retString = ala.bat.I();
                switch (SelectedProfileFormat)
                {
                    case ProfileFormat.StandardPDF:
                        retString = (string)PublicVoidProxyElements.Peek(ala.bat.nF());
                        break;
                    case ProfileFormat.ArchivingPDF:
                        retString = (string)PublicVoidProxyElements.Peek(ala.bat.ne());
                        break;
                    case ProfileFormat.Image:
                        retString = (string)PublicVoidProxyElements.Peek(ala.bat.nE());
                        break;
                    case ProfileFormat.Invoice:
                        retString = (string)PublicVoidProxyElements.Peek(ala.bat.nd());
                        break;
                        // no default
                }
                return retString;
            }
        }

        public bool OpenFeedback
        {
            get
            {
                return InternalOpenFeedback;
            }
            set
            {
                if (InternalOpenFeedback != value)
                {
                    InternalOpenFeedback = value;
                    OnPropertyChanged(ala.bat.aDd());
                }
            }
        }

        public bool FeedbackFinished
        {
            get
            {
                return InternalFeedbackFinished;
            }
            set
            {
                if (InternalFeedbackFinished != value)
                {
                    InternalFeedbackFinished = value;
                    OnPropertyChanged(ala.bat.aDE());
                }
            }
        }

        public string ProductNameAndVersion
        {
            get
            {
                return Profile.Model.GetProductNameAndVersion();
            }
        }

        public string FeedbackLink
        {
            get
            {
                return (string)Profile.Model.GetPropertyFullPath(ala.bat.aDe());
            }
        }
        /// <summary>
        /// Fails before any state changes if copying the properties fails. On success the new
        /// profile takes over the current model, the old profile is reinitialised, and the new
        /// profile is marked changed, registered and saved at once.
        /// </summary>
        public void CreateNewProfile(String Title, String Description)
        {
            // A blank or whitespace title or description is replaced by a default string; the ID
            // is a fresh GUID.
            ProfileData NewProfile = new ProfileData(Guid.NewGuid().ToString(), Manager.Connector, String.IsNullOrWhiteSpace(Title) ? ala.bat.DQ() : Title, String.IsNullOrWhiteSpace(Description) ? ala.bat.Dq() : Description, false, false);
            NewProfile.Model = Profile.Model;
            // Copies the property subtree of the current profile to the subtree of the new ID; the
            // new ID is placed in the same key pattern as the current one.
            if (!Manager.Connector.copyProperties(ala.bat.by() + NewProfile.ID + ala.bat.CS(), ala.bat.by() + Profile.ID + ala.bat.CS()))
            {
                throw new Exception(ala.bat.aDF());
            }
            Profile.reinitModel();
            Profile = NewProfile;
            NewProfile.SetChanged();
            Manager.AddProfile(Profile);
            NewProfileCreated = true;
            Manager.SaveProfiles();
            NotifyAllPropertiesHaveChanged();
        }

        /// <summary>
        /// After the reset the format and sub-format are read again from the model, so the
        /// selectors match the reset values before the lists are rebuilt.
        /// </summary>
        public void ResetProfile()
        {
            Manager.ResetProfile(Profile);
            InitFormatSubFormat();
            NotifyAllPropertiesHaveChanged();
            NavigateRefresh();
        }

        public bool RemoveProfile()
        {
            return Manager.RemoveProfile(Profile);
        }

        /// <summary>
        /// The profile ID, the name and the admin flag are written to the connector before execute
        /// is called.
        /// </summary>
        public void CreateFixedProfilePrinter(string Name, bool AsAdmin)
        {
            Manager.Connector.setProperty(ala.bat.bx(), Profile.ID);
            Manager.Connector.setProperty(ala.bat.aDf(), Name);
            Manager.Connector.setProperty(ala.bat.aDG(), AsAdmin);
            Manager.Connector.execute(ala.bat.aDg());
            OnPropertyChanged(ala.bat.aDH());
        }
        /// <summary>
        /// Saves through the manager as a whole and records that a save happened for the caller to
        /// read.
        /// </summary>
        public void SaveProfile()
        {
            Manager.SaveProfiles();
            ProfileWasSaved = true;
        }

        public void ProfileRollback()
        {
            Profile.Rollback();
        }

        /// <summary>
        /// Raises change notifications and rebuilds both card lists, so cards switched on or off on
        /// the page just left appear in the right list.
        /// </summary>
        public void NavigateRefresh()
        {
            OnPropertyChanged(ala.bat.aDh());
            OnPropertyChanged(ala.bat.aDa());
            OnPropertyChanged(ala.bat.aDI());
            OnPropertyChanged(ala.bat.aDi());
            PopulateWorkflows();
            PopulateProfileSettings();
        }

        /// <summary>
        /// The guard keeps the root page: with 3 entries, Steps 2 pops two and shows the root,
        /// while Steps 3 pops nothing. Each step's BeforePostAction is awaited; if it returns false
        /// the method returns at once, leaving that step on the stack, with no refresh and no
        /// change of EditorContent. PostAction runs after its step is removed.
        /// </summary>
        public async void NavigateBack(int Steps = 1)
        {
            if (Steps != 0 && ActiveNavigationList.Count - Steps > 0)
            {
                for (int i = 0; i < Steps; i++)
                {
                    var Step = ActiveNavigationList.Last();
                    if (Step.BeforePostAction != null)
                    {
                        var Ret = await Step.BeforePostAction();
                        if (!Ret)
                        {
                            return;
                        }
                    }
                    ActiveNavigationList.Remove(Step);
                    Step.PostAction?.Invoke();
                }
                EditorContent = ActiveNavigationList.Last().Control;
            }
            NavigateRefresh();
        }

        public void NavigateTo(ContentControl Control, Func<Task<bool>> BeforePostAction = null, Action PostAction = null)
        {
            // Null, or the control already on top of the stack, pushes nothing, but the lists are
            // still refreshed.
            if (Control != null && ((ActiveNavigationList.Count > 0 && Control != ActiveNavigationList.Last().Control) || ActiveNavigationList.Count == 0))
            {
                // An IPreAction control runs its action with the window that hosts the current
                // page before it is pushed and shown.
                if (Control is IPreAction)
                {
                    ((IPreAction)Control).Execute(Window.GetWindow(EditorContent));
                }
                ActiveNavigationList.Add(new NavigationStep(Control, BeforePostAction, PostAction, new NavigatorHelper.GoBackAction(NavigateBack)));
                EditorContent = Control;
            }
            NavigateRefresh();
        }

        /// <summary>
        /// Returns true when no active card in ProfileSettingsCards rejects the current selection;
        /// the list is cleared first, so it never holds stale entries.
        /// </summary>
        public bool HandleConflicts()
        {
            ConflictedCards.Clear();
            foreach (var Card in ProfileSettingsCards)
            {
                CheckIfHandleProfileSetting(Card);
            }
            return !ConflictedCards.Any();
        }
        #endregion ViewModel Commands
        #region Support Methods

        /// <summary>
        /// A separator is added before every name but the first. Example: cards titled A and B give
        /// A, the separator, then B. TrimEnd then drops any trailing commas.
        /// </summary>
        public string GetNamesFromConflictedCards()
        {
            string Names = ala.bat.I();
            foreach (var Card in ConflictedCards)
            {
                if (!string.IsNullOrEmpty(Names))
                {
                    Names += ala.bat.gC();
                }
                Names += Card.Setting.LocalizedTitle;
            }
            return Names.TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// Expects HandleConflicts to have run for the new selection, since only the cards it
        /// collected are turned off. With no sub-format, the cards are turned off but nothing is
        /// written to the model.
        /// </summary>
        public void ApplyFormatChanges()
        {
            foreach (var Card in ConflictedCards) Card.IsActive = false;
            if (SelectedProfileSubFormat != null)
            {
                // The invoice flag is true exactly when the sub-format is a FormatInvoice value.
                Profile.Model.SetProperty(ala.bat.Ce(), SelectedProfileSubFormat is FormatInvoice);
                PdfVersion pdfVersion = PdfVersionDict.GetPdfVersion(SelectedProfileSubFormat);
                // A mapped version above zero is written; any other result leaves the stored
                // version as it was.
                if (pdfVersion > 0)
                {
                    Profile.Model.SetProperty(ala.bat.Vr(), pdfVersion);
                }

                // TIFF sets the image flag; other FormatImageOutput values leave it unchanged;
                // every non-image sub-format clears it.
                switch (SelectedProfileSubFormat)
                {
                    case FormatImageOutput TIFF:
                        if (TIFF == FormatImageOutput.TIFF)
                        {
                            Profile.Model.SetProperty(ala.bat.CE(), true);
                        }
                        break;
                    default:
                        Profile.Model.SetProperty(ala.bat.CE(), false);
                        break;
                }
                DocumentUtils.AdaptDocumentName(Profile.Model);

                // The lists are rebuilt after the model is written, because they depend on the new
                // sub-format and on the cards just turned off.
                PopulateProfileSettings();
                OnPropertyChanged(ala.bat.aDa());
            }
        }

        /// <summary>
        /// The add card is always first. The command card is always offered as available so that
        /// more programs can be added, even while programs are active. The order of the calls below
        /// sets the order of the active workflows.
        /// </summary>
        private void PopulateWorkflows()
        {
            Workflows.Clear();
            AvailableWorkflows.Clear();
            Workflows.Add(AddWorkflowCard);
            // Custom Commands
            if (WorkflowCmd.IsActive)
            {
                // Each configured program becomes its own removable card; removing it takes the
                // program out of WorkflowCmd.Programs instead of deactivating the whole command
                // card.
                foreach (var Program in WorkflowCmd.Programs)
                {
                    WorkflowCmdViewModel Prog = (WorkflowCmdViewModel)Program;
                    Action<ICard, Setting> RemoveWCard = (ICard _, Setting s) =>
                    {
                        WorkflowCmd.Programs.Remove(Prog);
                        Workflows.Remove(s);
                        OnPropertyChanged(ala.bat.aDa());
                    };
                    Workflows.Add(new RemovableSetting(Prog, RemoveWCard, NavHelper));
                }
            }
            AvailableWorkflows.Add(new SettingAvailableCard(WorkflowCmd, NavHelper));
            // Other Workflows
            if (Manager.Connector.getPropertyAsBool(new string[] { ala.bat.bL() }))
            {
                ClassifyWorkflowSetting(WorkflowBellavex);
            }
            if (Manager.Connector.getPropertyAsBool(new string[] { ala.bat.bk() }))
            {
                ClassifyWorkflowSetting(WorkflowFairbrief);
            }
            if (Manager.Connector.getPropertyAsBool(new string[] { ala.bat.Uu() }))
            {
                ClassifyWorkflowSetting(WorkflowDoxiview);
            }
            ClassifyWorkflowSetting(WorkflowSave);
            ClassifyWorkflowSetting(WorkflowName);
            if (Manager.Connector.getPropertyAsBool(new string[] { ala.bat.aaL() }))
            {
                ClassifyWorkflowSetting(WorkflowConcurrentInvokes);
            }
            ClassifyWorkflowSetting(WorkflowMail);
            ClassifyWorkflowSetting(WorkflowPrinter);
            ClassifyWorkflowSetting(WorkflowView);
            ClassifyWorkflowSetting(WorkflowOpenInExplorer);
            ClassifyWorkflowSetting(WorkflowEmbeddedCommands);
        }

        /// <summary>
        /// Puts an active card into Workflows with the shared remove callback, and an inactive card
        /// into AvailableWorkflows.
        /// </summary>
        private void ClassifyWorkflowSetting(ICard Card)
        {
            if (Card.IsActive)
            {
                Workflows.Add(new RemovableSetting(Card, RemoveWorkflow, NavHelper));
            }
            else
            {
                AvailableWorkflows.Add(new SettingAvailableCard(Card, NavHelper));
            }
        }

        /// <summary>
        /// Rebuilt from scratch on every call. The add card is added first so that the check at the
        /// end can drop it by index 0.
        /// </summary>
        private void PopulateProfileSettings()
        {
            ProfileSettings.Clear();
            AvailableProfileSettings.Clear();
            ProfileSettings.Add(AddSettingCard);
            // Fixed entries have no remove action. Zugferd gets the metadata and Zugferd cards,
            // each other invoice type gets its own card, an unlisted invoice value gets none, and
            // every non-invoice sub-format gets the metadata card.
            switch (SelectedProfileSubFormat)
            {
                case FormatInvoice.Zugferd:
                    ProfileSettings.Add(new FixedSetting(ProfileSettingsMetadata, NavHelper));
                    ProfileSettings.Add(new FixedSetting(ProfileSettingsZugferd, NavHelper));
                    break;
                case FormatInvoice.Xrechnung:
                    ProfileSettings.Add(new FixedSetting(ProfileSettingsXRechnung, NavHelper));
                    break;
                case FormatInvoice.Facturx:
                    ProfileSettings.Add(new FixedSetting(ProfileSettingsFacturx, NavHelper));
                    break;
                case FormatInvoice.Fatturapa:
                    ProfileSettings.Add(new FixedSetting(ProfileSettingsFatturapa, NavHelper));
                    break;
                case FormatInvoice _:
                    break;
                default:
                    ProfileSettings.Add(new FixedSetting(ProfileSettingsMetadata, NavHelper));
                    break;
            }
            // Image output offers only the two TIFF cards; all other setting cards are in neither
            // list while it is selected.
            if (SelectedProfileFormat == ProfileFormat.Image)
            {
                ClassifyProfileSetting(ProfileSettingTIFFCompression);
                ClassifyProfileSetting(ProfileSettingTIFFAdvanced);
            }
            else
            {
                if (ProfileSettingsAttachments.IsActive)
                {
                    // Each existing attachment becomes its own removable card that removes only
                    // that entry. Entries whose Exists is false get no card but stay in the
                    // collection.
                    foreach (var Attch in ProfileSettingsAttachments.Attachments)
                    {
                        if (Attch.Exists)
                        {
                            AttachmentCard Att = new AttachmentCard(Attch, ProfileSettingsAttachments.View as PageAttachments);
                            Action<ICard, Setting> RemoveAttch = (ICard _, Setting s) =>
                            {
                                ProfileSettingsAttachments.Attachments.Remove(Attch);
                                ProfileSettings.Remove(s);
                                OnPropertyChanged(ala.bat.aDa());
                            };
                            ProfileSettings.Add(new RemovableSetting(Att, RemoveAttch, NavHelper));
                        }
                    }
                }
                // The attachments and supplements cards stay available even while active, so
                // further files can be added.
                AvailableProfileSettings.Add(new SettingAvailableCard(ProfileSettingsAttachments, NavHelper));
                if (ProfileSettingsAppend.IsActive)
                {
                    // Covers become FileAppendCard and footers FilePreppendCard items; each remove
                    // callback takes out only its own file.
                    foreach (var File in ProfileSettingsAppend.Covers)
                    {
                        FileAppendCard Att = new FileAppendCard(File, ProfileSettingsAppend.View as PageSupplements);
                        Action<ICard, Setting> RemoveAttch = (ICard _, Setting s) =>
                        {
                            ProfileSettingsAppend.Covers.Remove(File);
                            ProfileSettings.Remove(s);
                            OnPropertyChanged(ala.bat.aDa());
                        };
                        ProfileSettings.Add(new RemovableSetting(Att, RemoveAttch, NavHelper));
                    }
                    foreach (var File in ProfileSettingsAppend.Footers)
                    {
                        FilePreppendCard Att = new FilePreppendCard(File, ProfileSettingsAppend.View as PageSupplements);
                        Action<ICard, Setting> RemoveAttch = (ICard _, Setting s) =>
                        {
                            ProfileSettingsAppend.Footers.Remove(File);
                            ProfileSettings.Remove(s);
                            OnPropertyChanged(ala.bat.aDa());
                        };
                        ProfileSettings.Add(new RemovableSetting(Att, RemoveAttch, NavHelper));
                    }
                }
                AvailableProfileSettings.Add(new SettingAvailableCard(ProfileSettingsAppend, NavHelper));

                ClassifyProfileSetting(ProfileSettingsFonts);
                ClassifyProfileSetting(ProfileSettingsColorManagement);
                ClassifyProfileSetting(ProfileSettingsCompression);
                ClassifyProfileSetting(ProfileSettingsLinks);
                ClassifyProfileSetting(ProfileSettingsBookmarks);
                ClassifyProfileSetting(ProfileSettingsDisplay);
                ClassifyProfileSetting(ProfileSettingsStamp);
                ClassifyProfileSetting(ProfileSettingsHybrid);
                // The certificate card is shown only when its connector flag is true.
                if (Manager.Connector.getPropertyAsBool(new string[] { ala.bat.aDJ() }))
                {
                    ClassifyProfileSetting(ProfileSettingsCertificate);
                }
                ClassifyProfileSetting(ProfileSettingsPermissions);
                ClassifyProfileSetting(ProfileSettingsEncryption);
                ClassifyProfileSetting(ProfileSettingsStationery);
                ClassifyProfileSetting(ProfileSettingsPageNumber);
                ClassifyProfileSetting(ProfileSettingsOCR);
            }
            // With nothing left to add, the add card is dropped. RemoveSetting puts it back as
            // soon as a card becomes available again.
            if (AvailableProfileSettings.Count == 0)
            {
                ProfileSettings.RemoveAt(0);
            }
            // The conflict check runs after every rebuild, so ConflictedCards always matches the
            // lists just built.
            HandleConflicts();
        }

        private void ClassifyProfileSetting(ICard Card)
        {
            if (Card.IsActive)
            {
                ProfileSettings.Add(new RemovableSetting(Card, RemoveSetting, NavHelper));
            }
            else
            {
                AvailableProfileSettings.Add(new SettingAvailableCard(Card, NavHelper));
            }
        }

        /// <summary>
        /// The sub-format is checked when one is set, and the format otherwise. A card is listed
        /// only when it is active and does not handle that value.
        /// </summary>
        private void CheckIfHandleProfileSetting(ICard Card)
        {
            var Format = SelectedProfileSubFormat != null ? SelectedProfileSubFormat : SelectedProfileFormat;
            if (!Card.Handles(Format) && Card.IsActive)
            {
                ConflictedCards.Add(Card);
            }
        }

        /// <summary>
        /// The image flag wins over the invoice flag, and both win over the PDF version. The format
        /// is set before the sub-format because the format setter resets the sub-format.
        /// </summary>
        private void InitFormatSubFormat()
        {
            if ((bool)Profile.Model.GetProperty(ala.bat.CE()))
            {
                SelectedProfileFormat = ProfileFormat.Image;
                SelectedProfileSubFormat = FormatImageOutput.TIFF;
            }
            else if ((bool)Profile.Model.GetProperty(ala.bat.Ce()))
            {
                SelectedProfileFormat = ProfileFormat.Invoice;
                // zugferd1 and zugferd2 both map to Zugferd; any other invoice type keeps the
                // Xrechnung default set by the format setter.
                switch (Profile.Model.GetProperty(ala.bat.Cn()).asEnum<InvoiceType>())
                {
                    case InvoiceType.zugferd1:
                    case InvoiceType.zugferd2:
                        SelectedProfileSubFormat = FormatInvoice.Zugferd;
                        break;
                    case InvoiceType.xrechnung:
                        SelectedProfileSubFormat = FormatInvoice.Xrechnung;
                        break;
                    case InvoiceType.facturx:
                        SelectedProfileSubFormat = FormatInvoice.Facturx;
                        break;
                    case InvoiceType.fatturapa:
                        SelectedProfileSubFormat = FormatInvoice.Fatturapa;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // If the mapped value is neither a standard nor an archiving format, the selection
                // is left unchanged; on the first call that means the field initial values.
                Enum format = PdfVersionDict.GetFormat(Profile.Model.GetProperty(ala.bat.Vr()).asEnum<PdfVersion>());
                if (format is FormatStandardPDF)
                {
                    SelectedProfileFormat = ProfileFormat.StandardPDF;
                    SelectedProfileSubFormat = format;
                }
                else if (format is FormatArchivingPDF)
                {
                    SelectedProfileFormat = ProfileFormat.ArchivingPDF;
                    SelectedProfileSubFormat = format;
                }
            }
        }

        // Set of Method on Format and Subformat Loading and Persistence
        public bool IsLoadingFormatSubFormatValues()
        {
            return InitFormat;
        }

        public void EndLoadingFormatSubFormatValues()
        {
            InitFormat = false;
        }

        /// <summary>
        /// True only while loading and when the selection is the current sub-format; Enum.Equals
        /// also requires the same enum type, so equal numbers from different format enums do not
        /// match.
        /// </summary>
        public bool isLoadingLastSubFormatValue(Enum selection)
        {
            return InitFormat == true && selection.Equals(SelectedProfileSubFormat);
        }
        #endregion Support Methods
    }
}
