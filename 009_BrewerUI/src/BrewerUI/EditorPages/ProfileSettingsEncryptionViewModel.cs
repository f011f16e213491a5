/*
 * Presents a profile's PDF encryption settings as a card bound to the shared SettingsModel, and
 * reads and writes every value by property name. The setters of AskForPassword and UserPassword
 * both end in ReviewActiveState, which sets UseEncryption to on exactly when a password is to be
 * asked for or a non-empty password is stored. IsActive is a view of UseEncryption with its own
 * rule for switching on. Handles gates the card by PDF version: it disables the card and records a
 * warning text for versions outside AllowedVersions. The page view is created on first access and
 * then reused.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsEncryptionViewModel : ViewModelBase, ICard
    {
        /// <summary>
        /// Shared settings store; the password, the flags and the PDF version all live here, not in
        /// this view model.
        /// </summary>
        private SettingsModel Model;
        /// <summary>
        /// Handles first maps the format through PdfVersionDict.GetPdfVersion and then looks the
        /// result up here; only these versions keep the card enabled.
        /// </summary>
        public static readonly HashSet<PdfVersion> AllowedVersions = new HashSet<PdfVersion>()
        {
            PdfVersion.PDF1_4,
            PdfVersion.PDF1_5,
            PdfVersion.PDF1_6,
            PdfVersion.PDF1_7,
            PdfVersion.PDF1_7EL3,
            PdfVersion.PDF1_7EL8,
            PdfVersion.PDF2_0,
            PdfVersion.PDFUA
        };

        public const string TitleKey = "ProfileEncryptionTitle";

        /// <summary>
        /// The info panel starts with a title and a single note about decryption.
        /// </summary>
        public ProfileSettingsEncryptionViewModel(SettingsModel model)
        {
            Model = model;
            InfoTitle = Localization.Localization.Get(Translations.noteTitle);
            InfoComments = new ObservableCollection<InfoComment>();
            InfoComments.Add(new InfoComment(Localization.Localization.Get(Translations.decryptNoteDescription)));
        }

        /// <summary>
        /// A new Setting is built on every read, so its description always reflects the current
        /// encryption state.
        /// </summary>
        public Setting Setting => new Setting(
                Translations.ProfileEncryptionTitle,
                 (GetLocalizeDescription()),
                 '\uE72E',
                 false,
                 true
            );

        /// <summary>
        /// Active with AskForPassword gives userAsksForPassword, active without it gives
        /// userSetPassword, and inactive gives inactiveEncryption.
        /// </summary>
        string GetLocalizeDescription()
        {
            if (IsActive)
            {
                return AskForPassword ?
                    Localization.Localization.Get(Translations.userAsksForPassword) : Localization.Localization.Get(Translations.userSetPassword);
            }
            return Localization.Localization.Get(Translations.inactiveEncryption);
        }

        public Boolean IsActive
        {
            get => UseEncryption;
            // Switching on runs ReviewActiveState first. If no password is stored and none is
            // asked for, encryption stays off, so AskForPassword is set to true, and its setter
            // reviews again and turns encryption on. Example: an empty password with
            // AskForPassword false gives false, then true. Switching off writes false directly and
            // leaves the password and the flag as they are.
            set
            {
                if (value == true)
                {
                    ReviewActiveState();
                    if (!UseEncryption)
                        AskForPassword = true;
                }
                else
                {
                    UseEncryption = false;
                }
            }
        }

        private bool InternalIsEnabled = true;
        public bool IsEnabled
        {
            get
            {
                return InternalIsEnabled;
            }
            // Change notification is raised only when the value actually differs.
            set
            {
                if (InternalIsEnabled != value)
                {
                    InternalIsEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        /// <summary>
        /// Holds the name of the last format that Handles rejected; it stays empty until a
        /// rejection.
        /// </summary>
        private string UnhandledFormat { get; set; } = "";

        public string CurrentUnhandledFormat
        {
            get
            {
                // Inserts the rejected format's name into the localized warning template.
                return string.Format(Localization.Localization.Get(Translations.nonPdfSectionWarningLabel), UnhandledFormat);
            }
        }

        /// <summary>
        /// Handles the PDF version
        /// Disables the encryption option in case the versions are not allowed
        /// </summary>
        public bool Handles(Enum format)
        {
            // Check if the format is only AllowedVersions
            if (format != null && AllowedVersions.Contains(PdfVersionDict.GetPdfVersion(format)))
            {
                IsEnabled = true;
                return true;
            }
            else
            {
                // A rejected or null format records its enum description for
                // CurrentUnhandledFormat before the card is disabled.
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }
        }

        UserControl _view;
        /// <summary>
        /// Created once and then cached, so the page and its state survive repeated access.
        /// </summary>
        public UserControl View
        {
            get
            {
                if (_view == null)
                    _view = new PageEncryption(this);
                return _view;
            }
        }

        public Boolean UseEncryption
        {
            get => Model.GetProperty(nameof(UseEncryption)).asBool();
            set => Model.SetProperty(nameof(UseEncryption), value);
        }
        private Boolean IsEnabledPasswordBoxInternal = false;
        public Boolean IsEnabledPasswordBox
        {
            get
            {
                // The box is always enabled when the password is not asked for; when it is asked
                // for, only the explicit override set through the setter enables it.
                return AskForPassword == false || IsEnabledPasswordBoxInternal == true;
            }
            set
            {
                // Sets only the override flag; the getter still combines it with AskForPassword.
                IsEnabledPasswordBoxInternal = value;
                OnPropertyChanged(nameof(IsEnabledPasswordBox));
            }
        }
        public String UserPassword
        {
            get => Model.GetProperty(nameof(UserPassword)).asString();
            // After the password is stored, change is signalled for passwordOk and encryption is
            // re-derived, so clearing the password while AskForPassword is false turns encryption
            // off.
            set
            {
                Model.SetProperty(nameof(UserPassword), value);
                OnPropertyChanged("passwordOk");
                ReviewActiveState();
            }
        }

        public Boolean AskForPassword
        {
            get => Model.GetProperty(nameof(AskForPassword)).asBool();
            set
            {
                Model.SetProperty(nameof(AskForPassword), value);
                // IsEnabledPasswordBox depends on this flag, so its binding is refreshed here.
                OnPropertyChanged(nameof(IsEnabledPasswordBox));
                ReviewActiveState();
            }
        }

        private void ReviewActiveState()
        {
            // Encryption is on if a password will be asked for or a non-empty password is stored.
            UseEncryption = AskForPassword || !String.IsNullOrEmpty(UserPassword);
        }

        /// <summary>
        /// Looks up the current profile's name and reads two lock flags under that profile; for
        /// example, profile A gives the path Profiles/A/PDF/PasswordUserLocked. Each flag that is
        /// set locks the matching property. Flags that are not set leave existing locks untouched.
        /// </summary>
        public void SetLockedInfoFromUsedProfile()
        {
            var curProfile = (string)Model.GetPropertyFullPath("Profile");
            Boolean PasswordUserLockedFromProfile = (Boolean)Model.GetPropertyFullPath("Profiles/" + curProfile + "/PDF/PasswordUserLocked");
            Boolean AskForPasswordLockedFromProfile = (Boolean)Model.GetPropertyFullPath("Profiles/" + curProfile + "/PDF/AskForPasswordLocked");

            if (PasswordUserLockedFromProfile)
                Model.SetPropertyLocked(nameof(UserPassword));

            if (AskForPasswordLockedFromProfile)
                Model.SetPropertyLocked(nameof(AskForPassword));
        } // SetLockedInfoFromUsedProfile

        /// <summary>
        /// Wraps localization lookup in a delegate so a view can translate keys without depending
        /// on Localization directly.
        /// </summary>
        public Func<string, string> TranslatorProxy => proxyFuncParam => Localization.Localization.Get(proxyFuncParam);

        public bool UsingBestVersion
        {
            get
            {
                // Converts the stored PdfVersion into its format enum so that it can be tested
                // against FormatStandardPDF.
                Enum pdfversion = PdfVersionDict.GetFormat(Model.GetProperty(BrewerUIConstants.PDF_VERSION).asEnum<PdfVersion>());
                // False only for a standard-PDF format other than PDF_1_7EL3; any format of
                // another type counts as the best version.
                return !(pdfversion is FormatStandardPDF &&
                    (FormatStandardPDF)pdfversion != FormatStandardPDF.PDF_1_7EL3);
            }
        }

        public string CurrentPDFVersion
        {
            get
            {
                return PdfVersionUtils.Stringify(Model.GetProperty(BrewerUIConstants.PDF_VERSION).asEnum<PdfVersion>());
            }
        }

        private string InternalInfoTitle = "";
        public string InfoTitle
        {
            get => InternalInfoTitle;
            set
            {
                InternalInfoTitle = value;
                OnPropertyChanged(nameof(InfoTitle));
            }
        }
        public ObservableCollection<InfoComment> InfoComments { get; set; }

        /// <summary>
        /// A fixed list of special characters that the view can read.
        /// </summary>
        public string AllowedCharacters
        {
            get => "!?$¿*|/()<>&#\\.";
        }

        public override string LocalizedTitle => Localization.Localization.Get(Translations.ProfileEncryptionTitle); //set as variable to omit Localizer mistakenly identifying translations


        public override string LocalizedDescription => Localization.Localization.Get(Translations.EncryptionDescription); //set as variable to omit Localizer mistakenly identifying translations

    }
}
