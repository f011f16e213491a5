/*
 * Holds the account fields copied from the settings. Two separate mechanisms track edits. A combined
 * hash over all five fields drives Changed and saving. The original user name and password, kept
 * apart, drive LoginChanged, so editing only Remember or the description never triggers a new
 * login check. Save writes every field back, except the mandatory-description flag when a feature
 * forces it.
 */
using FensaTo.Models;

namespace FensaTo.UI.GlobalSettings
{
    public class CustomerDataViewModel : ViewModelBase, ISettingsSaver
    {
        private int InitialConfigurationHash;
        private string OriginalUsername;
        private string OriginalPassword;

        private SettingsManager Manager;

        public CustomerDataViewModel()
        {
            this.Manager = SettingsManager.Instance;

            this.Username = this.Manager.Settings.Username;
            this.Password = this.Manager.Settings.Password;
            this.Remember = this.Manager.Settings.Remember;
            this.Description = this.Manager.Settings.Description;
            this.MandatoryDescription = this.Manager.Settings.MandatoryDescription;

            this.InitialConfigurationHash = this.GetCurrentHash();

            // These originals are never updated by Save. LoginChanged therefore stays true after
            // the page saved itself on unload, which the window reads when it closes.
            this.OriginalUsername = this.Username;
            this.OriginalPassword = this.Password;
        }

        public string Username { get; set; }
        public string Password { get; set; }
        public bool Remember { get; set; }
        public string Description { get; set; }
        public bool MandatoryDescription { get; set; }

        public bool Changed()
        {
            return this.GetCurrentHash() != this.InitialConfigurationHash;
        }

        public void Save()
        {
            this.Manager.Settings.Username = this.Username;
            this.Manager.Settings.Password = this.Password;
            this.Manager.Settings.Remember = this.Remember;
            this.Manager.Settings.Description = this.Description;
            // When the feature forces descriptions, the user's stored preference is left as it was
            // instead of being overwritten with the locked checkbox value.
            if (!SettingsManager.Instance.Settings.Features.IsDescriptionMandatory)
            {
                this.Manager.Settings.MandatoryDescription = this.MandatoryDescription;
            }
        }

        public bool LoginChanged()
        {
            return this.OriginalUsername != this.Username || this.OriginalPassword != this.Password;
        }

        private int GetCurrentHash()
        {
            // Position-weighted, so switching Remember on and the mandatory description off does
            // not cancel out.
            return (this.Username, this.Password, this.Remember, this.Description, this.MandatoryDescription).GetHashCode();
        }
    }
}
