/*
 * Runs one PDF decryption as a batch job through the shared SettingsConnector, in the same way as
 * the compression job. Executor puts the path, name format, password and overwrite flag on the
 * connector and runs "decryptfile". On success it reads the output name from
 * "FileToDecryptResolved"; on failure that property carries an error code that becomes
 * JobErrorMessage. GetProgress turns connector progress JSON into a percentage, and ItemAction
 * shows the result in Explorer.
 */
using SimpleJSON;
using System;
using System.IO;
using System.Windows;
using System.Diagnostics;


namespace BrewerUI
{

    public class DecryptJobEntry:BatchJobEntry
    {
        private SettingsConnector Connector;
        private string File;
        private string Format;
        private string FinalFileName;
        private string Password;
        /// <summary>
        /// Sent to the connector as "DecryptFileOverwrite" when Executor runs, so changes made
        /// after that call have no effect on the running job.
        /// </summary>
        public bool Overwrite;

        public DecryptJobEntry(SettingsConnector Connector,
            string File,
            bool Overwrite,
            string Format,
            string Password)
        {
            this.Connector = Connector;
            this.File = File;
            this.Overwrite = Overwrite;
            this.Format = Format;
            this.Password = Password;
        }

        public override string Name => Path.GetFileName(File);
        public override bool Executor()
        {
            Connector.setProperty("FileToDecrypt", File);
            Connector.setProperty("FileToDecryptFormat", Format);
            // The password travels as a plain connector property together with the other inputs,
            // all set before execute.
            Connector.setProperty("FileToDecryptPassword", Password);
            Connector.setProperty("DecryptFileOverwrite", Overwrite);
            if (Connector.execute("decryptfile"))
            {
                FinalFileName = Connector.getProperty("FileToDecryptResolved");

                return true;
            }
            else
            {
                // Code 20011 maps to the localized "FileDecryptionWrongPassword" text, read on the
                // UI thread through the dispatcher. Any other value is shown after "Error: ".
                if (int.Parse(Connector.getProperty("FileToDecryptResolved")) == 20011)
                {
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        JobErrorMessage = (string)Localize.PublicVoidProxyElements.Peek("FileDecryptionWrongPassword");
                    }));
                }
                else
                {
                    JobErrorMessage = "Error: " + Connector.getProperty("FileToDecryptResolved");
                }
            }
            return false;
        }

        public override void CancelExecutor()
        {
            Connector.execute("canceldecryptfile");
        }

        public override int GetProgress()
        {
            // Any exception while reading or parsing progress gives 0 instead of ending the poll.
            try
            {
                if (JSON.Parse(Connector.getProperty("progress:decrypt")) == null) return 0;
                if (JSON.Parse(Connector.getProperty("progress:compress")) == null) return 0;

                var ProgressInfo = JSON.Parse(Connector.getProperty("progress:compress")).AsObject;

                string amountSteps = ProgressInfo["AmountSteps"].Value;
                string currentStep = ProgressInfo["CurrentStep"].Value;

                if (string.IsNullOrWhiteSpace(amountSteps) || string.IsNullOrWhiteSpace(currentStep))
                {
                    return 0;
                }


                // Rounds up, so 2 of 7 steps gives 28.57, which becomes 29 percent.
                return (int)Math.Ceiling(double.Parse(currentStep) / double.Parse(amountSteps)*100);
            }
            catch
            {
                return 0;
            }

        }
        
        
        public override void ItemAction()
        {
            var FileFolder = Path.GetDirectoryName(File);

            // A null FinalFileName means Executor did not succeed, so only the folder of the
            // source file is opened.
            if (FinalFileName!=null)
            {
                Process.Start("explorer.exe", "/select, \"" + Path.Combine(FileFolder, FinalFileName) + "\"");
            }
            else
            {
                Process.Start(FileFolder);
            }
        }


    }
}
