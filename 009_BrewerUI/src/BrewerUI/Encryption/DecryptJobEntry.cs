/*
 * Decrypts one file as a batch job by writing the file path, format, password and overwrite flag
 * into a settings connector and running its decryption command. On success, it keeps the output
 * file name so that clicking the entry opens the result. On failure, it turns the value read back
 * into an error message. Progress is read from JSON properties of the same connector.
 */
using BrewerUI.BatchProgress;
using SimpleJSON;
using System;
using System.IO;
using System.Windows;
using System.Diagnostics;
using BrewerUI.Localization;

namespace BrewerUI.Encryption
{
    public class DecryptJobEntry : BatchJobEntry
    {
        private SettingsConnector Connector;

        private String File;
        private String Format;
        private String FinalFileName;
        private String Password;
        public bool Overwrite;

        public DecryptJobEntry(SettingsConnector Connector, string File, bool Overwrite, string Format, String Password)
        {
            this.Connector = Connector;
            this.File = File;
            this.Overwrite = Overwrite;
            this.Format = Format;
            this.Password = Password;
        }

        public override string Name
        {
            get { return Path.GetFileName(File); }
        }

        public override bool Executor()
        {
            Connector.setProperty(R.Crypt.JobEntryFileAbsolutePath, File);
            Connector.setProperty(R.Crypt.JobEntryFormat, Format);
            Connector.setProperty(R.Crypt.JobEntryPassword, Password);
            Connector.setProperty(R.Crypt.JobEntryOverwrite, Overwrite);

            // On success the property holds the output file name; on failure the same property is
            // parsed as a numeric code.
            if (Connector.execute(R.Crypt.JobEntryDecryptionExecutor))
            {
                FinalFileName = Connector.getProperty(R.Crypt.JobEntryDecryptionFinalFileName);
                return true;
            }
            else
            {
                // The code 20011 selects a dedicated message; any other value is appended to the
                // generic format message.
                if (Int32.Parse(Connector.getProperty(R.Crypt.JobEntryDecryptionFinalFileName)) == 20011)
                {
                    Application.Current.Dispatcher.Invoke(() => JobErrorMessage = R.Crypt.ErrorWrongDecryptPassword);
                }
                else
                {
                    JobErrorMessage = R.Crypt.ErrorDecryptFileFormat + Connector.getProperty(R.Crypt.JobEntryDecryptionFinalFileName);
                }
                return false;
            }
        }

        public override void CancelExecutor()
        {
            Connector.execute(R.Crypt.JobEntryDecryptionCancelExecutor);
        }

        public override int GetProgress()
        {
            try
            {
                // Both JSON properties must parse, and any exception yields 0, so progress never
                // throws.
                if (JSON.Parse(Connector.getProperty(R.Crypt.JobEntryProgressJson)) == null) return 0;
                if (JSON.Parse(Connector.getProperty(R.Crypt.JobEntryProgressJsonCompleted)) == null) return 0;

                JSONObject RetrievedJson = JSON.Parse(Connector.getProperty(R.Crypt.JobEntryProgressJsonCompleted)).AsObject;

                String Executed = RetrievedJson[R.Crypt.OperationExecuted].Value;
                String Completed = RetrievedJson[R.Crypt.OperationCompleted].Value;

                if (String.IsNullOrWhiteSpace(Executed) || String.IsNullOrWhiteSpace(Completed)) return 0;
                // Rounds up: 1 of 3 operations gives 33.3, reported as 34; 3 of 4 gives 75.
                return (int)Math.Ceiling((Double.Parse(Completed) / Double.Parse(Executed)) * 100);

            }
            catch
            {
                return 0;
            }
        }

        public override void ItemAction()
        {
            String ExportFolderName = Path.GetDirectoryName(File);
            if (FinalFileName != null)
            {
                // Assumes the output sits in the source file's folder, and passes the path wrapped
                // in R.Core.Comma on both sides as the argument. If no name was recorded, the
                // folder itself is opened.
                Process.Start(R.Core.FileProgram, R.Core.Comma + Path.Combine(ExportFolderName, FinalFileName) + R.Core.Comma);
            }
            else
            {
                Process.Start(ExportFolderName);
            }
        }
    }
}
