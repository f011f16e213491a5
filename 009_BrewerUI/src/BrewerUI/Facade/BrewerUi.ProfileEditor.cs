/*
 * The profile editor of the BrewerUi facade, on the profile the job uses, and the question for a
 * save format (a profile format) and password.
 */
using System;
using System.Linq;
using System.Windows.Controls;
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
            ProfileManager Manager = new ProfileManager(Connector);
            Manager.LoadProfiles();
            string Id = Connector.getProperty("Job/UsedProfile");
            ProfileData Profile = Manager.GetProfiles().FirstOrDefault(P => P.ID == Id) ?? Manager.GetProfiles().FirstOrDefault();
            if (Profile != null)
                ShowModal(new ProfileEditorWindow(Profile, Manager));
        }

        partial void ShowSaveFileFormat(ref int Format, ref string Password, ref bool Result)
        {
            ComboBox Formats = new ComboBox { Margin = new System.Windows.Thickness(0, 12, 0, 0) };
            foreach (ProfileFormat Each in Enum.GetValues(typeof(ProfileFormat)))
                Formats.Items.Add(getLocalizeText("ProfileFormat" + Each));
            Formats.SelectedIndex = Format >= 0 && Format < Formats.Items.Count ? Format : 0;
            PasswordBox PasswordInput = new PasswordBox { Password = Password ?? string.Empty, Margin = new System.Windows.Thickness(0, 12, 0, 0) };
            StackPanel Inputs = new StackPanel();
            Inputs.Children.Add(Formats);
            Inputs.Children.Add(PasswordInput);
            Result = AskInWindow(getLocalizeText("AskForSaveFileFormat"), Inputs);
            if (Result)
            {
                Format = Formats.SelectedIndex;
                Password = PasswordInput.Password;
            }
        }
    }
}
