/*
 * Bellavex in the BrewerUi facade: a new share of one document, and the sync of files that are
 * already in shares. The sync's arguments are '|'-separated lists that run in parallel (one share,
 * file id, user and password per file; a shorter list repeats its last entry).
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alvavex.Bellavex.Api;
using BrewerUI.BatchProgress;
using BrewerUI.Bellavex;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        private const string BellavexSource = "PDFBrewer";

        /// <summary>
        /// The setting with the service's address, which the upload uses when the redirect
        /// lookup fails (the sync is given its address by the engine).
        /// </summary>
        internal const string BellavexAddressSetting = "BellavexAddress";

        /// <summary>
        /// The retrieve code of the share made, empty when cancelled.
        /// </summary>
        partial void ShowBellavexUpload(SettingsConnector Connector, string DocName, string Filename, ref string Result)
        {
            EnsureApplication();
            List<BellavexFileRequest> Files = new List<BellavexFileRequest>
            {
                new BellavexFileRequest { FilePath = Filename, Content = File.ReadAllBytes(Filename), BellavexFileName = DocName }
            };
            BellavexUpload Window = new BellavexUpload(new SettingsModel(Connector, string.Empty), new BellavexDeposit { Source = BellavexSource }, Files, null, Connector.getProperty(BellavexAddressSetting));
            ShowModal(Window);
            if (!Window.Result.CanceledByUser)
                Result = Window.Result.BellavexRetrieveCode ?? string.Empty;
        }

        partial void ShowBellavexSync(SettingsConnector Connector, string Files, string SharesID, string FilesID, string Users, string Pwds, string Address)
        {
            EnsureApplication();
            string[] Paths = Files.Split('|'), Shares = SharesID.Split('|'), Ids = FilesID.Split('|'), Names = Users.Split('|'), Passwords = Pwds.Split('|');
            BatchProgressWindow Window = new BatchProgressWindow();
            for (int i = 0; i < Paths.Length; i++)
            {
                BellavexFileRequest Request = new BellavexFileRequest { FilePath = Paths[i], Content = File.ReadAllBytes(Paths[i]), BellavexFileName = Path.GetFileName(Paths[i]) };
                BellavexUser User = new BellavexUser(Names[Math.Min(i, Names.Length - 1)], Passwords[Math.Min(i, Passwords.Length - 1)]);
                Window.AddJob(new BellavexSyncJobEntry(Connector, Request, Shares[Math.Min(i, Shares.Length - 1)], Ids[Math.Min(i, Ids.Length - 1)], User, Address));
            }
            ShowModal(Window);
        }
    }
}
