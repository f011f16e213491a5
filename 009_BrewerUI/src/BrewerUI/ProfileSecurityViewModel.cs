/*
 * The security settings of a profile as the security page edits them: whether the user is asked
 * for the open password, the user and owner passwords and the permissions that the owner password
 * protects, each read from and written to the profile's Encrypt* property.
 */
namespace BrewerUI
{
    public class ProfileSecurityViewModel : ProfileSecurityAbstractViewModel
    {
        private readonly SettingsModel Model;

        public ProfileSecurityViewModel(SettingsModel Model)
        {
            this.Model = Model;
        }

        private bool Get(string Name) => Model.GetProperty(Name).asBool();

        private void Set(string Name, bool Value)
        {
            Model.SetProperty(Name, Value);
            OnPropertyChanged(string.Empty);
        }

        public override bool AskForPassword { get => Get("EncryptAskForPasswordEnabled"); set => Set("EncryptAskForPasswordEnabled", value); }

        /// <summary>
        /// Encryption is on while the document gets a user or an owner password; switching it sets
        /// both.
        /// </summary>
        public override bool UseEncryption
        {
            get => Get("EncryptUserPasswordEnabled") || Get("EncryptOwnerPasswordEnabled");
            set
            {
                Model.SetProperty("EncryptUserPasswordEnabled", value);
                Set("EncryptOwnerPasswordEnabled", value);
            }
        }

        public override string UserPassword
        {
            get => Model.GetProperty("EncryptUserPassword").asString();
            set { Model.SetProperty("EncryptUserPassword", value); OnPropertyChanged(); }
        }

        public override string OwnerPassword
        {
            get => Model.GetProperty("EncryptOwnerPassword").asString();
            set { Model.SetProperty("EncryptOwnerPassword", value); OnPropertyChanged(); }
        }

        public override bool Printing { get => Get("EncryptEnablePrinting"); set => Set("EncryptEnablePrinting", value); }

        public override bool ChangeDocument { get => Get("EncryptEnableModifying"); set => Set("EncryptEnableModifying", value); }

        public override bool Comment { get => Get("EncryptEnableNotes"); set => Set("EncryptEnableNotes", value); }

        public override bool CopyContents { get => Get("EncryptEnableClipboard"); set => Set("EncryptEnableClipboard", value); }

        public override bool ReadAloud { get => Get("EncryptEnableExtract"); set => Set("EncryptEnableExtract", value); }

        public override bool FillInForms { get => Get("EncryptEnableForms"); set => Set("EncryptEnableForms", value); }

        public override bool EditOperations { get => Get("EncryptEnableAssembling"); set => Set("EncryptEnableAssembling", value); }
    }
}
