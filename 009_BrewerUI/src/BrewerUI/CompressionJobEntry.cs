/*
 * Runs one PDF compression as a batch job through the shared SettingsConnector. Executor writes
 * the source path and output name format as connector properties and then runs the "compressfile"
 * command. On success it reads the output file name back from "FileToCompressResolved"; on failure
 * that same property holds a numeric error code, which becomes JobErrorMessage. While the job
 * runs, GetProgress polls a JSON progress property and CancelExecutor sends the matching cancel
 * command. After the job, AfterExecution and ItemAction open the result or its folder through the
 * shell.
 */
using SimpleJSON;
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;

namespace BrewerUI
{

    public class CompressionJobEntry:BatchJobEntry
    {
        private SettingsConnector Connector;
        private string File;
        private string Format;
        /// <summary>
        /// Set only by a successful Executor run and null until then, which is how ItemAction tells
        /// whether an output exists.
        /// </summary>
        private string FinalFileName;

        private bool OpenAfterwards = false;

        public CompressionJobEntry(SettingsConnector Connector, string File, string Format,bool OpenAfterwards)
        {
            this.Connector = Connector;
            this.File = File;
            this.Format = Format;
            this.OpenAfterwards = OpenAfterwards;
            // Makes sure the format ends in ".pdf", so "report" becomes "report.pdf" and
            // "report.pdf" stays as it is. The check is case-sensitive, so "report.PDF" becomes
            // "report.PDF.pdf".
            if (!this.Format.EndsWith(".pdf"))
            {
                this.Format = this.Format + ".pdf";
            }
        }

        public override string Name => Path.GetFileName(File);
        public override bool Executor()
        {
            // Both properties are set before execute is called, since the command reads its input
            // from the connector and not from arguments.
            Connector.setProperty("FileToCompress", File);
            Connector.setProperty("FileToCompressFormat", Format);

            if (Connector.execute("compressfile"))
            {
                // On success the resolved value is a file name only, and AfterExecution and
                // ItemAction join it with the source directory.
                FinalFileName = Connector.getProperty("FileToCompressResolved");
                return true;
            }
            else
            {
                // On failure the same property carries an error code. A value that is not an
                // integer falls back to the bare message "Error".
                if (int.TryParse(Connector.getProperty("FileToCompressResolved"), out int ErrorValue))
                {
                    switch (ErrorValue)
                    {
                        case 20011:
                            {
                                // The localized text is looked up through the application
                                // dispatcher, so the lookup runs on the UI thread and not on the
                                // thread that runs Executor. The returned string is discarded; the
                                // useful effect is the assignment to JobErrorMessage.
                                Application.Current.Dispatcher.Invoke(
                                    new System.Func<string>(() =>
                                    {
                                        return JobErrorMessage = (string)Localize.PublicVoidProxyElements.Peek(
                                            "FileCompressionEncryptedFile");

                                    }));
                                break;
                            }
                        case 20044:
                            {
                                Application.Current.Dispatcher.Invoke(
                                    new System.Func<string>(() =>
                                    {
                                        return JobErrorMessage = (string)Localize.PublicVoidProxyElements.Peek(
                                            "FileCompressionProtectedFile");

                                    }));
                                break;
                            }
                        default:
                            {
                                // Codes without a localized text are shown raw, so 123 gives
                                // "Error code: 123".
                                JobErrorMessage = "Error code: " + ErrorValue;
                                break;
                            }
                    }
                }
                else
                {
                    JobErrorMessage = "Error";
                }

            }

            return false;
        }

        public override void AfterExecution()
        {
            // Opens the output only when the job succeeded and the caller asked for it. For
            // example, "C:\docs\a.pdf" with a resolved name of "a.small.pdf" opens
            // "C:\docs\a.small.pdf".
            if (Status == JobStatusType.Success)
            {
                if(OpenAfterwards)
                    Process.Start(Path.Combine(Path.GetDirectoryName(File),FinalFileName));
            }
        }

        public override void CancelExecutor()
        {
            Connector.execute("cancelcompressfile");
        }

        public override int GetProgress()
        {
            // A missing or unparsable progress value counts as 0 percent. The property is read and
            // parsed a second time on the next line.
            if (JSON.Parse(Connector.getProperty("progress:compress")) == null) return 0;
            var ProgressInfo = JSON.Parse(Connector.getProperty("progress:compress")).AsObject;
            
            string amountSteps = ProgressInfo["AmountSteps"].Value;
            string currentStep = ProgressInfo["CurrentStep"].Value;

            if (string.IsNullOrWhiteSpace(amountSteps)||string.IsNullOrWhiteSpace(currentStep))
            {
                return 0; 
            }


            // Rounds up, so step 1 of 3 gives 33.33, which becomes 34. Step 3 of 3 gives 100.
            return (int) Math.Ceiling( double.Parse(currentStep) / double.Parse(amountSteps)*100);
        }


        public override void ItemAction()
        {
            var FileFolder = Path.GetDirectoryName(File);

            // With an output present, Explorer opens with that file selected; otherwise only the
            // source folder is opened.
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
