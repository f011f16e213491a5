/*
 * Runs a single PDF compression as a batch job entry. The constructor stores the input path,
 * target format, password and open-afterwards flag. Executor writes these into the shared
 * SettingsConnector and runs the core job. On success it keeps the reported destination name in
 * FinalFileName, and on failure it turns a numeric code into JobErrorMessage. GetProgress polls
 * the job's status JSON while the job runs, and AfterExecution and ItemAction later use
 * FinalFileName to open the output or its folder.
 */
using BrewerUI.BatchProgress;
using System;
using System.IO;
using System.Windows;
using System.Diagnostics;
using BrewerUI.Localization;
using SimpleJSON;

namespace BrewerUI.Compression
{
    public class CompressionJobEntry : BatchJobEntry
    {
        private SettingsConnector Connector;
        private string File;
        private string Format;
        private string FinalFileName;
        private bool OpenAfterwards;
        private string Password;

        /// <summary>
        /// Format always ends up with a ".pdf" suffix, so "small" becomes "small.pdf" and
        /// "small.pdf" stays as it is; a null Password becomes Default.String.
        /// </summary>
        public CompressionJobEntry(SettingsConnector Connector, string File, string Format, bool OpenAfterwards, string Password)
        {
            this.Connector = Connector;
            this.File = File;
            this.Format = Format;
            this.OpenAfterwards = OpenAfterwards;
            this.Password = Password ?? Default.String;

            if (!this.Format.EndsWith(".pdf"))
            {
                this.Format += ".pdf";
            }
        }

        public override string Name => Path.GetFileName(File);

        /// <summary>
        /// The three settings must be written before Core/RunJob runs. The same DestinationFilename
        /// property holds the output name on success and a numeric error code on failure.
        /// </summary>
        public override bool Executor()
        {
            Connector.setProperty("Settings/Compression/InputFile", File);
            Connector.setProperty("Settings/Compression/Format", Format);
            Connector.setProperty("Settings/Compression/Password", Password);

            if (Connector.execute("Core/RunJob"))
            {
                FinalFileName = Connector.getProperty("Job/Configuration/DestinationFilename");

                return true;
            } else
            {
                if (int.TryParse(Connector.getProperty("Job/Configuration/DestinationFilename"), out int ErrorCode))
                {
                    switch (ErrorCode)
                    {
                        case 20011:
                            // Dispatcher.Invoke is synchronous, so the lookup and assignment run
                            // on the UI thread and finish before Executor returns false.
                            Application.Current.Dispatcher.Invoke(new Func<string>(() => JobErrorMessage = (string)PublicVoidProxyElements.Peek("JobStatus.InputParameterInvalid")));
                            break;
                        case 20044:
                            Application.Current.Dispatcher.Invoke(new Func<string>(() => JobErrorMessage = (string)PublicVoidProxyElements.Peek("JobAssert.Error")));
                            break;
                        default:
                            // Codes with no mapped message get the number appended to the key, so
                            // 123 gives "ApplicationError.General123".
                            JobErrorMessage = "ApplicationError.General" + ErrorCode.ToString();
                            break;
                    }
                } else
                {
                    JobErrorMessage = "ApplicationError.Unknown";
                }

                return false;
            }
        }

        public override void AfterExecution()
        {
            if (Status == BatchJobStatus.Completed)
            {
                if (OpenAfterwards)
                {
                    Process.Start(Path.Combine(Path.GetDirectoryName(File), FinalFileName));
                }
            }
        }

        public override void CancelExecutor()
        {
            Connector.execute("Core/CancelJob");
        }

        /// <summary>
        /// Returns 0 when the status JSON doesn't parse or either count is blank; the rounding is
        /// upward, so 1 of 3 gives 34.
        /// </summary>
        public override int GetProgress()
        {
            if (JSON.Parse(Connector.getProperty("Job/Status/Json")) == null)
            {
                return 0;
            }

            var ParsedJson = JSON.Parse(Connector.getProperty("Job/Status/Json")).AsObject;
            string CurrentObjects = ParsedJson["CurrentObject"].Value;
            string TotalObjects = ParsedJson["TotalObjects"].Value;

            if (string.IsNullOrWhiteSpace(CurrentObjects) || string.IsNullOrWhiteSpace(TotalObjects))
            {
                return 0;
            }

            // This is CurrentObject divided by TotalObjects. For example, 50 of 200 gives 25, so
            // results stay within 0–100 while work advances. A CurrentObject of 0 gives 0.
            return (int)Math.Ceiling((double.Parse(CurrentObjects) / double.Parse(TotalObjects)) * 100);
        }

        /// <summary>
        /// Once a destination name is known, Explorer opens with the output selected; otherwise the
        /// input file's folder opens.
        /// </summary>
        public override void ItemAction()
        {
            var Location = Path.GetDirectoryName(File);

            if (FinalFileName != null)
            {
                Process.Start("explorer.exe", "/select,\"" + Path.Combine(Location, FinalFileName) + "\"");
            }
            else
            {
                Process.Start(Location);
            }
        }
    }
}
