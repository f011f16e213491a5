/*
 * The engine's own questions in the BrewerUi facade: a file's password, saving before exit, the
 * e-invoice errors, the expired licence and the hint after opening.
 */
using System.IO;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        /// <summary>
        /// The password that opened the file, empty when none did.
        /// </summary>
        partial void ShowPassword(SettingsConnector Connector, string FileName, string ApplicationName, ref string Result)
        {
            AskPassword Window = new AskPassword(Connector, FileName);
            ShowModal(Window);
            Result = Window.Password;
        }

        /// <summary>
        /// True when the document or its PDF (named after it in the default folder) is to be saved.
        /// </summary>
        partial void ShowSaveAfterExit(string Filename, string DefaultDir, string ApplicationName, ref bool Result)
        {
            EnsureApplication();
            SaveBeforeExitDialog Window = new SaveBeforeExitDialog(Filename, Path.Combine(DefaultDir, Path.GetFileNameWithoutExtension(Filename) + ".pdf"));
            Result = Window.ShowDialog(OwnerHwnd) == true;
        }

        partial void ShowZugferdErrors(string Errors, string Colors, string Documentation, string ApplicationName) =>
            ShowModal(new ZUGFeRDErrors(Errors, Colors, Documentation));

        partial void ShowExpiredLicense(SettingsConnector Connector, string Company, string Key, ref bool Result) =>
            Result = ShowModal(new ShowLicenseExpire(Connector, Company, Key)) == true;

        partial void ShowOpenMessageBox()
        {
            EnsureApplication();
            OpenMessagebox Window = new OpenMessagebox();
            if (Window.IsNeedShow())
                ShowModal(Window);
        }
    }
}
