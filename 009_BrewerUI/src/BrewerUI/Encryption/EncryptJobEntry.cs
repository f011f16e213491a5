/*
 * Encrypts one file as a batch job. The constructor stores the file, format, user and owner
 * passwords, the overwrite flag and seven permission flags, which all default to allowed. Executor
 * writes them into the settings connector and runs its encryption command, keeping the output file
 * name on success. Clicking the entry opens that file or, if no name was recorded, the source
 * folder. Progress is computed from the completed and executed counts in a JSON property.
 */
using BrewerUI.BatchProgress;
using BrewerUI.Localization;
using SimpleJSON;
using System;
using System.Diagnostics;
using System.IO;

namespace BrewerUI.Encryption
{
    public class EncryptJobEntry : BatchJobEntry
    {
        private SettingsConnector Connector;

        private String File;
        private String Format;
        private String FinalFileName;

        private String UserPassword;
        private String OwnerPassword;

        private Boolean Overwrite;
        private Boolean PermAssemble;
        private Boolean PermContentAccess;
        private Boolean PermCopy;
        private Boolean PermFillFormnFields;
        private Boolean PermModify;
        private Boolean PermAnnotations;
        private Boolean PermPrint;

        public EncryptJobEntry(SettingsConnector Connector, string File, bool Overwrite, string Format, String UserPassword, String OwnerPassword, Boolean PermAssemble = true, Boolean PermContentAccess = true, Boolean PermCopy = true, Boolean PermFillFormnFields = true,
            Boolean PermModify = true, Boolean PermAnnotations = true, Boolean PermPrint = true)
        {
            this.Connector = Connector;
            this.File = File;
            this.Overwrite = Overwrite;
            this.Format = Format;

            this.UserPassword = UserPassword;
            this.OwnerPassword = OwnerPassword;

            this.PermAssemble = PermAssemble;
            this.PermContentAccess = PermContentAccess;
            this.PermCopy = PermCopy;
            this.PermFillFormnFields = PermFillFormnFields;
            this.PermModify = PermModify;
            this.PermAnnotations = PermAnnotations;
            this.PermPrint = PermPrint;
        }

        public override string Name
        {
            get { return Path.GetFileName(File); }
        }

        public override bool Executor()
        {
            Connector.setProperty(R.Crypt.JobEntryFileAbsolutePath, File);
            Connector.setProperty(R.Crypt.JobEntryFormat, Format);

            Connector.setProperty(R.Crypt.JobEntryUserPassword, UserPassword);
            Connector.setProperty(R.Crypt.JobEntryOwnerPassword, OwnerPassword);

            Connector.setProperty(R.Crypt.JobEntryPermAnnotations, PermAnnotations);
            Connector.setProperty(R.Crypt.JobEntryPermAssemble, PermAssemble);
            Connector.setProperty(R.Crypt.JobEntryPermCopy, PermCopy);
            Connector.setProperty(R.Crypt.JobEntryPermContentAccess, PermContentAccess);
            Connector.setProperty(R.Crypt.JobEntryPermFillFormnFields, PermFillFormnFields);
            Connector.setProperty(R.Crypt.JobEntryPermModify, PermModify);
            Connector.setProperty(R.Crypt.JobEntryPermPrint, PermPrint);

            Connector.setProperty(R.Crypt.JobEntryOverwrite, Overwrite);

            // A failed run only returns false; no error message is set.
            if (Connector.execute(R.Crypt.JobEntryEncryptionExecutor))
            {
                FinalFileName = Connector.getProperty(R.Crypt.JobEntryEncryptionFinalFileName);
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void CancelExecutor()
        {
            Connector.execute(R.Crypt.JobEntryEncryptionCancelExecutor);
        }

        public override int GetProgress()
        {
            // The check and the values both read the encryption progress property.
            JSONNode ParsedJson = JSON.Parse(Connector.getProperty(R.Crypt.JobEntryProgressEncryptionJsonCompleted));
            if (ParsedJson == null) return 0;
            JSONObject RetrievedJson = ParsedJson.AsObject;
            if (RetrievedJson == null) return 0;

            String Executed = RetrievedJson[R.Crypt.OperationExecuted].Value;
            String Completed = RetrievedJson[R.Crypt.OperationCompleted].Value;

            if (String.IsNullOrWhiteSpace(Executed) || String.IsNullOrWhiteSpace(Completed)) return 0;
            // Rounds up the percentage, so 2 of 3 operations gives 66.7, reported as 67.
            return (int)Math.Ceiling((Double.Parse(Completed) / Double.Parse(Executed)) * 100);
        }

        public override void ItemAction()
        {
            String ExportFolderName = Path.GetDirectoryName(File);
            if (FinalFileName != null)
            {
                // The result path is the source file's folder combined with the recorded output
                // name.
                Process.Start(R.Core.FileProgram, R.Core.Comma + Path.Combine(ExportFolderName, FinalFileName) + R.Core.Comma);
            }
            else
            {
                Process.Start(ExportFolderName);
            }
        }
    }
}
