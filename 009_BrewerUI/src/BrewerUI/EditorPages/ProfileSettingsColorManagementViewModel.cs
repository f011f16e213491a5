/*
 * Card view model for ICC colour management. Profile lists come from the converter as JSON, plus
 * user profile files listed in settings. The chosen CMYK and RGB profiles are stored in the
 * settings model as name and path joined by Constants.profileSeparator, and every profile or
 * colour-space change re-derives the enable flag in ReviewActiveState. Loading is lazy: the
 * Setting description loads only default profiles and does not mark them loaded. The first View
 * access loads everything, sets loadedProfiles, restores the stored selection, subscribes to the
 * collections and builds the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrewerUI.EditorPages
{
    using ProfileEditor;
    using Localization;

    public class ProfileSettingsColorManagementViewModel : ViewModelBase, ICard
    {
        private readonly SettingsModel Model;

        #region Constants

        public const string TitleKey = "ProfileColorManagementTitle";

        #endregion

        #region Relativos a la vista

        private PageColorManagement InternalView;

        #endregion

        #region Atributos Commands

        public ICommand GetICCProfileFile { get; set; }

        #endregion

        #region Settings

        public ObservableCollection<ICCProfile> CMYKProfiles { get; private set; } = new ObservableCollection<ICCProfile>();
        public ObservableCollection<ICCProfile> RGBProfiles { get; private set; } = new ObservableCollection<ICCProfile>();
        /// <summary>
        /// These back CMYKProfile and RGBProfile and stay null until UpdateICCProfileSelection or
        /// the IsActive setter assigns them.
        /// </summary>
        private ICCProfile CMYKProfileInternal;
        private ICCProfile RGBProfileInternal;
        /// <summary>
        /// Set only in View; while it is false, UpdateICCProfileSelection rebuilds the selection
        /// from the stored string instead of searching the lists.
        /// </summary>
        private bool loadedProfiles;

        public ProfileSettingsColorManagementViewModel(SettingsModel model)
        {
            this.Model = model;
            GetICCProfileFile = new RelayCommand(GetICCProfileFileRelay);
            // The setter returns early when the value equals the stored one, so assigning the
            // stored value here writes nothing and skips ReviewActiveState.
            CMYKActive = Model.GetProperty(Constants.AcrobatICCMethodProperty).asEnum<ColorSpace>() == ColorSpace.CMYK;
            loadedProfiles = false;
        }

        public Setting Setting
        {
            get
            {
                // Built anew on every read, so the description follows the current colour space
                // and profile.
                return new Setting(TitleKey, GetLocalizeDescription(), '\uE790', false, true);
            }
        }

        private string GetLocalizeDescription()
        {
            string Description = I.String;
            if (IsActive)
            {
                Description += CMYKActive ? Constants.ColorSpaceSelectedCMYK : Constants.ColorSpaceSelectedRGB;
                // Loading defaults here leaves loadedProfiles false, so each call loads them
                // again; the Distinct step in GetInternalICCProfiles collapses the repeats by
                // name.
                if (!loadedProfiles)
                {
                    GetICCProfiles(true);
                    UpdateICCProfileSelection();
                }
                Description += Constants.listingSeparator + (CMYKActive ? CMYKProfile.Name : RGBProfile.Name);
            }
            else
            {
                Description = (string)PublicVoidProxyElements.Peek(Constants.ColorManagementDisabled);
            }
            return Description;
        }

        public bool IsActive
        {
            get
            {
                return UseColorManagement;
            }
            set
            {
                // Only switching off is handled: it selects RGB and resets both profiles to the
                // first Default entry, and First throws if a list holds none. RGB is then active
                // with a default profile, so the last ReviewActiveState stores UseColorManagement
                // as false. Setting true changes nothing here.
                if (!value)
                {
                    CMYKActive = value;
                    CMYKProfile = CMYKProfiles.Where(p => p.Default).First();
                    RGBProfile = RGBProfile = RGBProfiles.Where(p => p.Default).First();
                }
            }
        }

        public bool IsEnabled { get; set; } = true;
        private string UnhandledFormat { get; set; } = I.String;
        public string CurrentUnhandledFormat
        {
            get
            {
                return string.Format((string)PublicVoidProxyElements.Peek(Constants.ColorManagementDisabledByFormat), UnhandledFormat);
            }
        }

        /// <summary>
        /// Each call overwrites IsEnabled, and a rejected format also sets UnhandledFormat; an
        /// accepted format leaves the last rejected description in place.
        /// </summary>
        public bool Handles(Enum format)
        {
            if (format is FormatInvoice)
            {
                FormatInvoice formatInvoice = (FormatInvoice)format;
                // Of the FormatInvoice values only these three are rejected, while every
                // FormatImageOutput value is rejected.
                if (formatInvoice == FormatInvoice.ePDF ||
                    formatInvoice == FormatInvoice.ePDF_X1A ||
                    formatInvoice == FormatInvoice.ePDF_X3)
                {
                    UnhandledFormat = EnumUtils.GetEnumDescription(formatInvoice);
                    IsEnabled = false;
                    return false;
                }
            }
            else if (format is FormatImageOutput)
            {
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }
            IsEnabled = true;
            return true;
        }

        #endregion

        #region Métodod de la Interfaz ICard
        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    // The lists are filled and loadedProfiles is set before
                    // UpdateICCProfileSelection, so the stored entries can be matched. The
                    // handlers are attached only afterwards, because GetInternalICCProfiles
                    // replaces the collection objects; attaching last also keeps the initial fill
                    // from appending to the ActiveFor properties.
                    if (!loadedProfiles)
                    {
                        GetICCProfiles();
                        loadedProfiles = true;
                        UpdateICCProfileSelection();
                        CMYKProfiles.CollectionChanged += CMYKCollectionChanged;
                        RGBProfiles.CollectionChanged += RGBCollectionChanged;
                    }
                    InternalView = new PageColorManagement(this);
                }
                return InternalView;
            }
        }

        #endregion

        #region Métodos de ICC OEM Converter

        /// <summary>
        /// Default-only mode skips the user profile files and passes the same flag to the
        /// converter.
        /// </summary>
        public void GetICCProfiles(bool onlyDefaultProfiles = false)
        {
            GetInternalICCProfiles(onlyDefaultProfiles);
            if (!onlyDefaultProfiles)
            {
                GetUserICCProfiles();
            }
        }

        private void GetInternalICCProfiles(bool onlyDefaultProfiles = false)
        {
            // Nothing is added unless the converter's text parses to a JSON object. The foreach
            // casts each array element to JSONObject, so any other element type throws.
            SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(AlvavexConverter.Instance.GetICCProfiles(onlyDefaultProfiles, 1024));
            if (json is SimpleJSON.JSONObject)
            {
                if (json[Constants.JSONprofilesCMYK] != null && json[Constants.JSONprofilesCMYK].IsArray)
                {
                    foreach (SimpleJSON.JSONObject s in json[Constants.JSONprofilesCMYK].AsArray)
                    {
                        // Entries without a name or path are skipped. NUL characters are trimmed
                        // from the name, and Default is true only when the flag is present and
                        // true.
                        if (s[Constants.JSONprofileName] != null && s[Constants.JSONprofilePath] != null)
                        {
                            CMYKProfiles.Add(new ICCProfile() { Name = s[Constants.JSONprofileName].Value.Trim('\0'), Path = s[Constants.JSONprofilePath].Value, ColorSpace = ColorSpace.CMYK, Default = s[Constants.JSONprofileDefault] != null && s[Constants.JSONprofileDefault].AsBool });
                        }
                    }
                    // Replaces the collection with a copy that keeps the first entry for each
                    // name, dropping repeats from earlier loads; handlers attached to the old
                    // instance stay on the discarded object.
                    CMYKProfiles = new ObservableCollection<ICCProfile>(CMYKProfiles.Distinct<ICCProfile>(new DistinctItemComparer()));
                }
                if (json[Constants.JSONprofilesRGB] != null && json[Constants.JSONprofilesRGB].IsArray)
                {
                    foreach (SimpleJSON.JSONObject s in json[Constants.JSONprofilesRGB].AsArray)
                    {
                        if (s[Constants.JSONprofileName] != null && s[Constants.JSONprofilePath] != null)
                        {
                            RGBProfiles.Add(new ICCProfile() { Name = s[Constants.JSONprofileName].Value.Trim('\0'), Path = s[Constants.JSONprofilePath].Value, ColorSpace = ColorSpace.RGB, Default = s[Constants.JSONprofileDefault] != null && s[Constants.JSONprofileDefault].AsBool });
                        }
                    }
                    RGBProfiles = new ObservableCollection<ICCProfile>(RGBProfiles.Distinct<ICCProfile>(new DistinctItemComparer()));
                }
            }
        }

        private void ProcessUserProfileFiles(ColorSpace ColorSpace)
        {
            string Suffix = ColorSpace == ColorSpace.RGB ? Constants.ColorSpaceSelectedRGB : Constants.ColorSpaceSelectedCMYK;
            // The key is the colour-space constant followed by
            // Constants.ProfilesPathSelectedSuffix, and its value holds file paths separated by
            // ';'.
            string UserPaths = Model.GetProperty(Suffix + Constants.ProfilesPathSelectedSuffix).asString();
            if (!string.IsNullOrEmpty(UserPaths))
            {
                string[] paths = UserPaths.Split(';');
                List<string> validPaths = new List<string>();
                bool hideProperty = false;
                foreach (string path in paths)
                {
                    // Each existing file becomes a profile named by the converter's description,
                    // or by its path when the description is empty. These profiles are added after
                    // the distinct step, so they are not deduplicated, and they keep Default
                    // false.
                    if (File.Exists(path))
                    {
                        string description = AlvavexConverter.Instance.GetICCProfileDescription(path, 1024);
                        (ColorSpace == ColorSpace.RGB ? RGBProfiles : CMYKProfiles).Add(new ICCProfile() 
                        { 
                            Name = string.IsNullOrEmpty(description) ? path : description, 
                            Path = path,
                            ColorSpace = ColorSpace
                        });
                        validPaths.Add(path);
                    }
                    else
                    {
                        hideProperty = true;
                    }
                }
                // Any missing file rewrites the setting with only the paths that exist. For
                // example, "a.icc;gone.icc;b.icc" with gone.icc absent is stored as a.icc and
                // b.icc joined by Constants.profileSeparator. An empty entry, as in "a;;b", also
                // triggers the rewrite, because File.Exists of an empty string is false.
                if(hideProperty)
                {
                    Model.SetProperty(Suffix + Constants.ProfilesPathSelectedSuffix, string.Join(Constants.profileSeparator, validPaths.ToArray()));
                }
            }
        }

        private void GetUserICCProfiles()
        {
            ProcessUserProfileFiles(ColorSpace.CMYK);
            ProcessUserProfileFiles(ColorSpace.RGB);
        }

        /// <summary>
        /// A stored selection must split into exactly two parts, name and path; any other shape,
        /// such as a name containing ';', goes to the fallback.
        /// </summary>
        public void UpdateICCProfileSelection()
        {
            bool UpdateRGBProfileSelectionToNA = true;
            bool UpdateCMYKProfileSelectionToNA = true;

            string[] SelectedRGBProfile = Model.GetProperty(Constants.RGBProfileSelected).asString().Split(';');
            string[] SelectedCMYKProfile = Model.GetProperty(Constants.CMYKProfileSelected).asString().Split(';');
            // Matching by name and path happens only after View has loaded the lists and while
            // colour management is on. When nothing matches, First throws, and the empty catch
            // leaves the fallback flag set.
            if (loadedProfiles && IsActive)
            {
                if (SelectedRGBProfile.Length == 2)
                {
                    try
                    {
                        RGBProfile = RGBProfiles.Where(p => p.Name == SelectedRGBProfile[0] && p.Path == SelectedRGBProfile[1]).First();
                        UpdateRGBProfileSelectionToNA = false;
                    }
                    catch
                    {
                    }
                }

                if (SelectedCMYKProfile.Length == 2)
                {
                    try
                    {
                        CMYKProfile = CMYKProfiles.Where(p => p.Name == SelectedCMYKProfile[0] && p.Path == SelectedCMYKProfile[1]).First();
                        UpdateCMYKProfileSelectionToNA = false;
                    }
                    catch
                    {
                        
                    }
                }
            }
            // Before loading, the fallback turns the stored pair into a new profile, marked
            // Default when its path contains Constants.iccDefaultSufix. Otherwise it picks the
            // first Default entry, which throws if the list has none. Each assignment goes through
            // the setter, so the stored string and the enable flag are rewritten.
            if (UpdateRGBProfileSelectionToNA)
            {
                if(!loadedProfiles && SelectedRGBProfile.Length==2)
                {
                    RGBProfile = new ICCProfile() { Name = SelectedRGBProfile[0], Path = SelectedRGBProfile[1], ColorSpace = ColorSpace.RGB, Default = SelectedRGBProfile[1].Contains(Constants.iccDefaultSufix) };
                }
                else
                {
                    RGBProfile = RGBProfiles.Where(p => p.Default).First();
                }
            }
            if (UpdateCMYKProfileSelectionToNA)
            {
                if (!loadedProfiles && SelectedCMYKProfile.Length == 2)
                {
                    CMYKProfile = new ICCProfile() { Name = SelectedCMYKProfile[0], Path = SelectedCMYKProfile[1], ColorSpace = ColorSpace.CMYK, Default = SelectedCMYKProfile[1].Contains(Constants.iccDefaultSufix) };
                }
                else
                {
                    CMYKProfile = CMYKProfiles.Where(p => p.Default).First();
                }
            }
        }

        public bool CMYKActive
        {
            get
            {
                return Model.GetProperty(Constants.AcrobatICCMethodProperty).asEnum<ColorSpace>() == ColorSpace.CMYK;
            }
            set
            {
                if (CMYKActive != value)
                {
                    // The value is stored as a ColorSpace, and the change is announced under
                    // Constants.KeyProfileActiveColorSpace.
                    Model.SetProperty(Constants.AcrobatICCMethodProperty, (value ? ColorSpace.CMYK : ColorSpace.RGB));
                    OnPropertyChanged(Constants.KeyProfileActiveColorSpace);
                    OnPropertyChanged(nameof(RGBActive));
                    ReviewActiveState();
                }
            }
        }

        /// <summary>
        /// The RGB radio button's side of CMYKActive: the colour space is one stored value.
        /// </summary>
        public bool RGBActive
        {
            get { return !CMYKActive; }
            set { CMYKActive = !value; }
        }

        public ICCProfile CMYKProfile
        {
            get { return CMYKProfileInternal; }
            set
            {
                // Writes through to the model on every assignment, even an unchanged one; a null
                // value throws at value.Name.
                CMYKProfileInternal = value;
                // Must notify to user
                Model.SetProperty(Constants.CMYKProfileSelected, value.Name + Constants.profileSeparator + value.Path);
                OnPropertyChanged(Constants.CMYKProfileSelected);
                ReviewActiveState();
            }
        }

        public ICCProfile RGBProfile
        {
            get { return RGBProfileInternal; }
            set
            {
                RGBProfileInternal = value;
                // Must notify to user
                Model.SetProperty(Constants.RGBProfileSelected, value.Name + Constants.profileSeparator + value.Path);
                OnPropertyChanged(Constants.RGBProfileSelected);
                ReviewActiveState();
            }
        }

        #endregion

        #region Métodos del Command
        /// <summary>
        /// Fires only for additions made after View attached it, which in this class means
        /// GetICCProfileFileRelay. Each new path is appended to the stored list with the separator,
        /// and TrimStart then strips leading ';' characters.
        /// </summary>
        private void CMYKCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                string AlreadyCMYKtoInform =
                    Model.GetProperty(Constants.ActiveForCMYKProfilesProperty).asString();
                foreach (object newProfile in e.NewItems)
                {
                    AlreadyCMYKtoInform += Constants.profileSeparator + (newProfile as ICCProfile).Path;
                }
                AlreadyCMYKtoInform = AlreadyCMYKtoInform.TrimStart(';');
                Model.SetProperty(Constants.ActiveForCMYKProfilesProperty, AlreadyCMYKtoInform);
            }
        }

        private void RGBCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                string AlreadyRGBtoInform =
                    Model.GetProperty(Constants.ActiveForRGBProfilesProperty).asString();
                
                foreach (object newProfile in e.NewItems)
                {
                    AlreadyRGBtoInform += Constants.profileSeparator + (newProfile as ICCProfile).Path;
                }
                AlreadyRGBtoInform = AlreadyRGBtoInform.TrimStart(';');
                
                Model.SetProperty(Constants.ActiveForRGBProfilesProperty, AlreadyRGBtoInform);
            }
        }

        public void GetICCProfileFileRelay(object Object)
        {
            // The picker starts from the active colour space's current profile path. An empty
            // result leaves the selection alone, but the profiles change is still announced.
            string FilePath = UIHelper.FindICCProfileFile(CMYKActive ? CMYKProfile.Path : RGBProfile.Path);
            if (!string.IsNullOrEmpty(FilePath))
            {
                string iCCProfileDesc = AlvavexConverter.Instance.GetICCProfileDescription(FilePath, 1024);
                if(CMYKActive)
                {
                    // Existing entries are matched by Name against the file's description. The
                    // selection is set before Add, so the setter stores it before the collection
                    // handler appends the path.
                    var item = CMYKProfiles.Where(pc => pc.Name == iCCProfileDesc);
                    if(!item.Any())
                    {
                        CMYKProfile = new ICCProfile() { Name = iCCProfileDesc, Path = FilePath, ColorSpace = ColorSpace.CMYK };
                        CMYKProfiles.Add(CMYKProfile);
                    }
                    else
                    {
                        CMYKProfile = item.First();
                    }
                }
                else
                {
                    var item = RGBProfiles.Where(pc => pc.Name == iCCProfileDesc);
                    if (!item.Any())
                    {
                        // A new RGB entry, like a new CMYK entry, uses the converter's
                        // description.
                        RGBProfile = new ICCProfile() { Name = iCCProfileDesc, Path = FilePath, ColorSpace = ColorSpace.RGB };
                        RGBProfiles.Add(RGBProfile);
                    }
                    else
                    {
                        RGBProfile = item.First();
                    }
                }
            }
            OnPropertyChanged(Constants.KeyProfileColorProfiles);
        }

        #endregion

        public bool UseColorManagement
        {
            get
            {
                return Model.GetProperty(Constants.CustomEnableICCSetting).asBool();
            }
            set
            {
                Model.SetProperty(Constants.CustomEnableICCSetting, value);
            }
        }

        public void ReviewActiveState()
        {
            // Reduces to: CMYK active, or no RGB profile, or a non-default RGB profile. So CMYK
            // gives true, RGB with a Default profile gives false, and RGB with a user file gives
            // true. IsActive reads this flag, so picking a user RGB profile turns colour
            // management on.
            UseColorManagement = CMYKActive || (!CMYKActive && (RGBProfile==null || RGBProfile.Default==false));
        }

        public override string LocalizedTitle { get { return (string)PublicVoidProxyElements.Peek(TitleKey); } }

        /// <summary>
        /// Two profiles are equal when their names match, whatever their paths, so files with the
        /// same description keep only the first. A null Name throws in GetHashCode.
        /// </summary>
        class DistinctItemComparer : IEqualityComparer<ICCProfile>
        {
            public bool Equals(ICCProfile x, ICCProfile y)
            {
                return x.Name == y.Name;
            }

            public int GetHashCode(ICCProfile obj)
            {
                return obj.Name.GetHashCode();
            }
        }
    }
}
