/*
 * The profile editor of the BrewerUi facade, on the profile the job uses.
 */
using System.Linq;
using BrewerUI.ProfileEditor;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        /// <summary>
        /// Opens the job's profile, or the first one when the job names none.
        /// </summary>
        partial void ShowProfileEditor(SettingsConnector Connector)
        {
            EnsureApplication();
            ProfileManager Manager = new ProfileManager(Connector);
            Manager.LoadProfiles();
            string Id = Connector.getProperty("Job/UsedProfile");
            ProfileData Profile = Manager.GetProfiles().FirstOrDefault(P => P.ID == Id) ?? Manager.GetProfiles().FirstOrDefault();
            if (Profile != null)
                ShowModal(new ProfileEditorWindow(Profile, Manager));
        }
    }
}
