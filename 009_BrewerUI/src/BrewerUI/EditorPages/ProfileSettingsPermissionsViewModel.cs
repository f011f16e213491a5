/*
 * Maps a profile's PDF security settings (permission flags, owner password and the
 * ask-for-user-password flag) onto bindable properties over a shared SettingsModel. Each
 * permission and password setter writes its key and then calls ReviewActiveState, which, when any
 * permission is withheld, sets the overall Permissions key according to whether a user or owner
 * password is configured; IsActive reads that key. Handles enables the card only for PDF versions
 * listed in AllowedVersions, and SetLockedInfoFromUsedProfile locks individual keys according to
 * per-form flags read from composed model paths.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Windows.Controls;
using BrewerUI.Utils;
using Constants;
using BrewerUI.Localization;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsPermissionsViewModel : ViewModelBase, ProfileEditor.ICard
    {
        public bool IsEnabled { get; set; } = true;

        private SettingsModel Model;

        /// <summary>
        /// Versions for which Handles enables the card; a format whose mapped PdfVersion is absent
        /// here disables it.
        /// </summary>
        public static readonly HashSet<PdfVersion> AllowedVersions = new HashSet<PdfVersion>() {
            PdfVersion.PDF1_4,
            PdfVersion.PDF1_5,
            PdfVersion.PDF1_6,
            PdfVersion.PDF1_7,
            PdfVersion.PDF1_7EL3,
            PdfVersion.PDF1_7EL8,
            PdfVersion.PDF2_0,
            PdfVersion.PDFUA,
        };

        public const string TitleKey = "ProfilePermissionsTitle";

        private PagePermissions InternalView = null;

        private string UnhandledFormat { get; set; } = Constants.Temp.EmptyString;

        private string InternalInfoTitle = Constants.Temp.EmptyString;

        public ProfileSettingsPermissionsViewModel(SettingsModel model)
        {
            Model = model;
            
            // Assigning through the InfoTitle setter raises its change notification already during
            // construction.
            InfoTitle = (string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.PDFPerrmissionFAQForm);
            InfoComments = new ObservableCollection<InfoComment>() {
                new InfoComment((string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.OwnerPasswordIsRequired)),
            };
        }

        public override string LocalizedTitle
            => (string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.ProfilePermissionsTitle);

        public override string LocalizedDescription
            => (string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.ProfilePermissionsDescription);

        public ProfileEditor.Setting Setting => new ProfileEditor.Setting(Constants.Localization.Keys.ProfilePermissionsTitle,
            GetLocalizeDescription(),
            '\uE8D7');

        /// <summary>
        /// When active, lists the enabled permissions in fixed order joined by
        /// DescriptionSeparator; Printing is appended without the helper because the builder is
        /// still empty at that point. Example: with Printing and Comment on and the rest off, the
        /// result is the Printing text, a separator, then the Comments text. A requested user
        /// password adds its own entry. With nothing enabled, or when inactive, the PdfDescDefault
        /// text is returned.
        /// </summary>
        private string GetLocalizeDescription()
        {
            if (IsActive)
            {
                StringBuilder activePermissions = new StringBuilder(Constants.Temp.EmptyString);
                if (Printing)
                {
                    activePermissions.Append((string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.Printing));
                }
                if (ChangeDocument)
                {
                    addLocalizedPermissionDescription(ref activePermissions, Constants.Localization.Keys.DocumentChanging);
                }
                if (Comment)
                {
                    addLocalizedPermissionDescription(ref activePermissions, Constants.Localization.Keys.Comments);
                }
                if (CopyContents)
                {
                    addLocalizedPermissionDescription(ref activePermissions, Constants.Localization.Keys.CopyingText);
                }
                if (ReadAloud)
                {
                    addLocalizedPermissionDescription(ref activePermissions, Constants.Localization.Keys.ReadAloud);
                }
                if (FillInForms)
                {
                    addLocalizedPermissionDescription(ref activePermissions, Constants.Localization.Keys.FillingFormFields);
                }
                if (EditOperations)
                {
                    addLocalizedPermissionDescription(ref activePermissions, Constants.Localization.Keys.EditingAsPreviousActions);
                }
                if (AskForPassword)
                {
                    addLocalizedPermissionDescription(ref activePermissions, Constants.Localization.Keys.UserPassword);
                }
                if (activePermissions.Length == 0)
                {
                    addLocalizedPermissionDescription(ref activePermissions, Constants.Localization.Keys.PdfDescDefault);
                }
                return activePermissions.ToString();
            }
            return (string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.PdfDescDefault);
        }

        /// <summary>
        /// Adds a separator only before the second and later entries, so the text never starts with
        /// one.
        /// </summary>
        private void addLocalizedPermissionDescription(ref StringBuilder permissions, string description)
        {
            if (permissions.Length != 0)
            {
                permissions.Append(Constants.Temp.DescriptionSeparator);
            }
            permissions.Append((string)LocalizationManager.Dictionary.Peek(description));
        }

        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    InternalView = new PagePermissions(this);
                }
                return InternalView;
            }
        }

        /// <summary>
        /// Turning this on first re-derives UsePermissions; if that leaves it off, AskForPassword
        /// is set true, whose setter runs ReviewActiveState again and, with at least one permission
        /// withheld, switches UsePermissions on. With all seven permissions granted
        /// ReviewActiveState changes nothing, so UsePermissions keeps its earlier value. Turning it
        /// off clears UsePermissions directly.
        /// </summary>
        public bool IsActive {
            get {
                return UsePermissions;
            }
            set {
                if (value)
                {
                    ReviewActiveState();
                    if (!UsePermissions)
                    {
                        AskForPassword = true;
                    }
                }
                else
                {
                    UsePermissions = false;
                }
            }
        }

        public string CurrentUnhandledFormat
            => string.Format((string)LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.UnsupportedOption)
                            , UnhandledFormat);

        /// <summary>
        /// Accepts a non-null format whose version from PdfVersionDict.GetPdfVersion is in
        /// AllowedVersions; anything else stores the format's description and disables the card.
        /// </summary>
        public bool Handles(Enum format) 
        {
            if (format != null
                && AllowedVersions.Contains(ProfileEditor.PdfVersionDict.GetPdfVersion(format)))
            {
                IsEnabled = true;
                return true;
            }
            UnhandledFormat = EnumUtils.GetEnumDescription(format);
            IsEnabled = false;
            return false;
        }

        public bool AskForPassword {
            get {
                return Model.GetProperty(Constants.Keys.Security.AskForUserPassword).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.AskForUserPassword, value);
                ReviewActiveState();
                // IsEnabledPasswordBox depends on AskForPassword, so its binding is refreshed
                // here.
                OnPropertyChanged(nameof(IsEnabledPasswordBox));
            }
        }

        private bool IsEnabledPasswordBoxInternal = false;

        /// <summary>
        /// True whenever no user password is requested; while one is requested, only when the
        /// internal flag has been set true.
        /// </summary>
        public bool IsEnabledPasswordBox {
            get {
                return !AskForPassword || IsEnabledPasswordBoxInternal;
            }
            set {
                IsEnabledPasswordBoxInternal = value;
                OnPropertyChanged(nameof(IsEnabledPasswordBox));
            }
        }

        public string OwnerPassword {
            get {
                return Model.GetProperty(Constants.Keys.Security.OwnerPassword).asString();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.OwnerPassword, value);
                ReviewActiveState();
                // Raises the border-thickness notification after ReviewActiveState has had a
                // chance to change the Permissions key.
                OnPropertyChanged(Constants.Keys.PropertyHandlerNames.DynamicOwnerPasswordBorderThickness);
            }
        }

        /// <summary>
        /// Acts only when at least one of the seven permissions is off: Permissions then becomes
        /// true if a user password is requested or the owner password is non-empty, and false
        /// otherwise. Example: Printing off, AskForPassword false and an empty owner password give
        /// false; setting an owner password afterwards makes it true.
        /// </summary>
        private void ReviewActiveState()
        {
            if (!Printing
                || !ChangeDocument
                || !Comment
                || !CopyContents
                || !ReadAloud
                || !FillInForms
                || !EditOperations)
            {
                UsePermissions = AskForPassword || !string.IsNullOrEmpty(OwnerPassword);
            }
        }

        public bool UsePermissions {
            get {
                return Model.GetProperty(Constants.Keys.Security.Permissions).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.Permissions, value);
            }
        }

        /// <summary>
        /// Every permission setter below writes first and then re-evaluates the active state, so
        /// the Permissions key always sees the new value.
        /// </summary>
        public bool Printing {
            get {
                return Model.GetProperty(Constants.Keys.Security.Printing).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.Printing, value);
                ReviewActiveState();
            }
        }

        public bool ChangeDocument {
            get {
                return Model.GetProperty(Constants.Keys.Security.Document).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.Document, value);
                ReviewActiveState();
            }
        }

        public bool Comment {
            get {
                return Model.GetProperty(Constants.Keys.Security.Comment).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.Comment, value);
                ReviewActiveState();
            }
        }

        public bool CopyContents {
            get {
                return Model.GetProperty(Constants.Keys.Security.Copy).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.Copy, value);
                ReviewActiveState();
            }
        }

        public bool ReadAloud {
            get {
                return Model.GetProperty(Constants.Keys.Security.Text).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.Text, value);
                ReviewActiveState();
            }
        }

        public bool FillInForms {
            get {
                return Model.GetProperty(Constants.Keys.Security.Fill).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.Fill, value);
                ReviewActiveState();
            }
        }

        public bool EditOperations {
            get {
                return Model.GetProperty(Constants.Keys.Security.Sign).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Security.Sign, value);
                ReviewActiveState();
            }
        }

        /// <summary>
        /// Builds the path as the visibility prefix, the selected form name and the handler name,
        /// and returns the bool stored there; unboxing throws if no value is stored under that
        /// path.
        /// </summary>
        public bool FetchSecurityPermissionsVisibility()
        {
            string form = (string)Model.GetPropertyFullPath(Constants.Keys.FormSpecialized.ItemSelectedForm);

            return (bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.PdfVersionAllowsPermissionsVisibility);
        }

        /// <summary>
        /// Checks ten per-form flags under the same composed path and locks the matching security
        /// key for each flag that is true; keys whose flag is false are left as they are.
        /// </summary>
        public void SetLockedInfoFromUsedProfile() 
        {
            string form = (string)Model.GetPropertyFullPath(Constants.Keys.FormSpecialized.ItemSelectedForm);
            
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.PrintingPermissionLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.Printing);
            }
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.DocumentChangingPermissionLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.Document);
            }
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.CommentingPermissionLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.Comment);
            }
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.CopyCotentPermissionLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.Copy);
            }
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.ReadAloudPermissionLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.Text);
            }
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.FillFormFieldPermissionLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.Fill);
            }
            // The assembly flag locks the Sign key, the same key EditOperations edits.
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.AssemblyPermissionLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.Sign);
            }
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.OwnerPasswordLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.OwnerPassword);
            }
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.ModifyPermissionsLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.Permissions);
            }
            if ((bool)Model.GetPropertyFullPath(Constants.Keys.BindableVisibility.ProfileSecurityPermissions + form + Constants.Keys.PropertyHandlerNames.ModifyUserPasswordLockedVisibility)) 
            {
                Model.SetPropertyLocked(Constants.Keys.Security.AskForUserPassword);
            }
        }

        public bool PdfSecurityPermissionsVisibility {
            get {
                return (bool)Model.GetProperty(Constants.Keys.BindableVisibility.ProfileSecurityPermissionsPdfOptions);
            }
        }

        /// <summary>
        /// Returns a new delegate on each get that looks a key up in the localization dictionary,
        /// letting the view translate keys itself.
        /// </summary>
        public Func<string, string> TranslatorProxy {
            get {
                return (proxyFuncParam)
                    => (string)LocalizationManager.Dictionary.Peek(proxyFuncParam);
            }
        }

        /// <summary>
        /// False only when the stored PDF version maps to a standard-PDF format other than
        /// BestCompatibility; a version that maps to any other format type counts as true.
        /// </summary>
        public bool UsingBestVersion
        {
            get
            {
                Enum format = ProfileEditor.PdfVersionDict.GetFormat(Model.GetProperty(Constants.Keys.Setting.Pdf.PdfVersion).asEnum<PdfVersion>());
                if (format is ProfileEditor.FormatStandardPDF 
                    && (ProfileEditor.FormatStandardPDF)format != ProfileEditor.FormatStandardPDF.BestCompatibility)
                    return false;
                
                return true;
            }
        }

        public string CurrentPDFVersion
            => PdfVersionUtils.Stringify(Model.GetProperty(Constants.Keys.Setting.Pdf.PdfVersion).asEnum<PdfVersion>());

        public string InfoTitle {
            get {
                return InternalInfoTitle;
            }
            set {
                InternalInfoTitle = value;
                OnPropertyChanged(Constants.Keys.PropertyHandlerNames.DynamicInfoTitle);
            }
        }

        public ObservableCollection<InfoComment> InfoComments { get; set; }

        public string AllowedCharacters
            => Constants.Security.passwordFilter;
    }
}
