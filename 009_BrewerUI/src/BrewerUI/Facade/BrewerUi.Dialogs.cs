/*
 * The engine's own questions in the BrewerUi facade: where to save, saving before exit, the
 * e-invoice errors, the expired licence and the hint after opening.
 */
using System;
using System.IO;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        /// <summary>
        /// The save dialog of the workflow; Type takes the chosen FileExists action.
        /// </summary>
        partial void ShowSaveAsFilename(string Filename, ref int Type, bool ShowAppendPrepend, string ApplicationName, ref string Result)
        {
            EnsureApplication();
            string Chosen = Filename;
            if (new SaveFileDialog().ShowDialog(null, OwnerHwnd, IntPtr.Zero, ref Chosen, out var Action, ShowAppendPrepend))
            {
                Type = (int)Action;
                Result = Chosen;
            }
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

        partial void ShowZugferdErrors(string Errors, string Colors, string Documentation, string ApplicationName)
        {
            EnsureApplication();
            ShowModal(new ZUGFeRDErrors(Errors, Colors, Documentation));
        }

        partial void ShowExpiredLicense(SettingsConnector Connector, string Company, string Key, ref bool Result)
        {
            EnsureApplication();
            Result = ShowModal(new ShowLicenseExpire(Connector, Company, Key)) == true;
        }

        partial void ShowOpenMessageBox()
        {
            EnsureApplication();
            OpenMessagebox Window = new OpenMessagebox();
            if (Window.IsNeedShow())
                ShowModal(Window);
        }
    }
}
