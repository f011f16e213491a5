/*
 * Runs one PDF encryption as a batch job through the shared SettingsConnector. The constructor
 * captures both passwords, the overwrite flag and seven permission flags. Executor copies all of
 * them onto "FileToEncrypt…" connector keys and runs "encryptfile". On success the output name is
 * read from "FileToEncryptResolved"; on failure Executor returns false without setting
 * JobErrorMessage. GetProgress reads "progress:encrypt", and ItemAction reveals the output in
 * Explorer.
 */
using SimpleJSON;
using System;
using System.IO;
using System.Windows;
using System.Diagnostics;
using Alvavex.UI;


namespace BrewerUI
{
    public class EncryptJobEntry:BatchJobEntry
    {
        private SettingsConnector Connector;
        private string File;
        private string Format;
        private string FinalFileName;
        private string UserPassword;
        private string OwnerPassword;
        private bool Overwrite;
        private bool PermAssemble;
        private bool PermContentAccess;
        private bool PermCopy;
        private bool PermFillFormnFields;
        private bool PermModify;
        private bool PermAnnotations;
        private bool PermPrint;



        /// <summary>
        /// Every permission parameter defaults to false, so a caller that leaves one out sends
        /// false for that permission.
        /// </summary>
        public EncryptJobEntry(SettingsConnector Connector,
            string File,
            bool Overwrite,
            string Format,
            string UserPassword,
            string OwnerPassword,
            bool PermAssemble = false,
            bool PermContentAccess =false,
            bool PermCopy =false,
            bool PermFillFormnFields = false,
            bool PermModify =false,
            bool PermAnnotations = false,
            bool PermPrint= false)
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

        public override string Name => Path.GetFileName(File);

        public override bool Executor()
        {
            // These permission keys are the same ones FileEncryptSecurityViewModel reads and
            // writes. The values captured here therefore replace whatever the dialog last stored
            // on the connector.
            Connector.setProperty("FileToEncrypt",                File);
            Connector.setProperty("FileToEncryptFormat",          Format);
            Connector.setProperty("FileToEncryptUserPassword",    UserPassword);
            Connector.setProperty("FileToEncryptOwnerPassword",   OwnerPassword);
            Connector.setProperty("FileToEncryptPermAnnotations", PermAnnotations);
            Connector.setProperty("FileToEncryptPermAssemble",    PermAssemble);
            Connector.setProperty("FileToEncryptPermCopy",        PermCopy);
            Connector.setProperty("FileToEncryptPermContentAccess",PermContentAccess);
            Connector.setProperty("FileToEncryptPermFillFormnFields",PermFillFormnFields);
            Connector.setProperty("FileToEncryptPermModify",      PermModify);
            Connector.setProperty("FileToEncryptPermPrint",       PermPrint);
            Connector.setProperty("EncryptFileOverwrite",         Overwrite); 

            // Only the success path records FinalFileName, which ItemAction relies on to pick
            // between selecting the file and opening the folder.
            if (Connector.execute("encryptfile"))
            {
                FinalFileName = Connector.getProperty("FileToEncryptResolved");
                return true;
            }
            return false;
        }
        

        public override void CancelExecutor()
        {
            Connector.execute("cancelencryptfile");
        }

        public override int GetProgress()
        {
            // Returns 0 until the connector holds parsable progress JSON.
            if (JSON.Parse(Connector.getProperty("progress:encrypt")) == null) return 0;
                
            var ProgressInfo = JSON.Parse(Connector.getProperty("progress:encrypt")).AsObject;

            string amountSteps = ProgressInfo["AmountSteps"].Value;
            string currentStep = ProgressInfo["CurrentStep"].Value;

            if (string.IsNullOrWhiteSpace(amountSteps)||string.IsNullOrWhiteSpace(currentStep))
            {
                return 0; 
            }


            // Rounds up, so 1 of 4 steps gives 25 and 5 of 6 gives 83.33, which becomes 84.
            return (int) Math.Ceiling( double.Parse(currentStep) / double.Parse(amountSteps)*100);
        }
        
        
        public override void ItemAction()
        {
            var FileFolder = Path.GetDirectoryName(File);

            // A null FinalFileName means the job did not succeed, so only the folder of the source
            // file is opened.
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
