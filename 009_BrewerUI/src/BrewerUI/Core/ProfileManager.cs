/*
 * The profiles of the engine behind one connector. LoadProfiles reads the ids under "Profiles"
 * and skips deleted ones; SaveProfiles writes every modified profile back and persists the
 * engine's global configuration.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace BrewerUI
{
    public class ProfileManager
    {
        private readonly ObservableCollection<ProfileData> Profiles = new ObservableCollection<ProfileData>();

        public ProfileManager(SettingsConnector Connector)
        {
            this.Connector = Connector;
        }

        public SettingsConnector Connector { get; }

        public void LoadProfiles()
        {
            Profiles.Clear();
            foreach (string Id in Connector.getSubkeys("Profiles"))
            {
                if (Connector.getPropertyAsBool("Profiles", Id, "Deleted"))
                    continue;

                Profiles.Add(new ProfileData(Id, Connector,
                    Connector.getProperty("Profiles", Id, "Title"),
                    Connector.getProperty("Profiles", Id, "Description"),
                    Connector.getPropertyAsBool("Profiles", Id, "ReadOnly"),
                    false));
            }
        }

        public ObservableCollection<ProfileData> GetProfiles()
        {
            return Profiles;
        }

        public void AddProfile(ProfileData Profile)
        {
            if (!Profiles.Contains(Profile))
                Profiles.Add(Profile);
        }

        /// <summary>
        /// A read-only profile is kept. Otherwise it is marked deleted in the engine at once.
        /// </summary>
        public bool RemoveProfile(ProfileData Profile)
        {
            if (!Profile.Editable)
                return false;

            Profile.Deleted = true;
            Connector.setProperty(new[] { Profile.Path, "Deleted" }, true);
            Profiles.Remove(Profile);
            return Connector.saveGlobalConfig();
        }

        /// <summary>
        /// The engine puts the profile's settings back to their defaults; pending edits are dropped.
        /// </summary>
        public void ResetProfile(ProfileData Profile)
        {
            Connector.setProperty("SelectedProfile", Profile.ID);
            Connector.execute("resetprofile");
            Profile.reinitModel();
        }

        public bool SaveProfiles()
        {
            foreach (ProfileData Profile in Profiles.Where(P => P.HasModifications()))
                Profile.Commit();

            return Connector.saveGlobalConfig();
        }

        public void dispose()
        {
            Connector.dispose();
        }
    }
}
