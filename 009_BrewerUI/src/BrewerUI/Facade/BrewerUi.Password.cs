/*
 * The question for a file's password in the BrewerUi facade.
 */
namespace BrewerUI
{
    public partial class BrewerUi
    {
        /// <summary>
        /// The password that opened the file, empty when none did.
        /// </summary>
        partial void ShowPassword(SettingsConnector Connector, string FileName, string ApplicationName, ref string Result)
        {
            EnsureApplication();
            AskPassword Window = new AskPassword(Connector, FileName);
            ShowModal(Window);
            Result = Window.Password;
        }
    }
}
