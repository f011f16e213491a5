/*
 * Converts one input file into a preview PDF through a brewer API job, then hands that PDF to the
 * PDF previewer processor, which fills in the placeholder page. Process gives the job fixed
 * intermediate-step properties and writes the output to a fresh GUID folder under the temp path.
 * When an exchanger is given, it also applies extra properties and reads others back. Start and
 * print run under a static one-slot semaphore, so only one instance of this class runs a job at a
 * time. When tracking is on, LaunchTracker polls a JSON track file on a background worker and
 * forwards progress; if the print fails, the placeholder is removed on the UI thread and an error
 * is shown.
 */
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.MergeSplit
{
    internal class BrewerPreviewerProcessor : IPreviewerProcessor
    {
        #region Members

        /// <summary>
        /// Path of the source file; its name without extension is reused for the output name, and
        /// its file name appears in error messages.
        /// </summary>
        private string File;
        /// <summary>
        /// Shared processing context that supplies the output subfolder, the host and tracking
        /// flags, and the collection, undo manager and error display used on failure.
        /// </summary>
        private ProcessFileInfo Info;
        private PageToMerge Placeholder;
        /// <summary>
        /// Passed on unchanged to the PDF previewer processor that takes over after a successful
        /// print.
        /// </summary>
        private Action<Task> AddLiveProcess;
        /// <summary>
        /// Optional; when null, no extra properties are set on the job or read back from it.
        /// </summary>
        private PropertyExchanger Exchanger;
        /// <summary>
        /// Static with one slot, so start and print are serialized across all instances of this
        /// class, not per instance.
        /// </summary>
        private static readonly SemaphoreSlim ProcessingSemaphore = new SemaphoreSlim(1, 1);

        #endregion Members

        #region Constructors

        public BrewerPreviewerProcessor(string File, ProcessFileInfo Info, PageToMerge Placeholder, Action<Task> AddLiveProcess)
        {
            this.File = File;
            this.Info = Info;
            this.Placeholder = Placeholder;
            this.AddLiveProcess = AddLiveProcess;
        }

        /// <summary>
        /// Same as the four-argument constructor, plus an exchanger whose Set pairs are written to
        /// the job and whose Get keys are filled from it after printing.
        /// </summary>
        public BrewerPreviewerProcessor(string File, ProcessFileInfo Info, PageToMerge Placeholder, Action<Task> AddLiveProcess, PropertyExchanger Exchanger) : this(File, Info, Placeholder, AddLiveProcess)
        {
            this.Exchanger = Exchanger;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns true only when the job printed. Cancellation at any checkpoint returns false
        /// without touching the collection, while a failed print or an exception removes the
        /// placeholder and shows an error.
        /// </summary>
        public async Task<bool> Process(CancellationTokenSource CancelToken)
        {
            // For example, an input of report.docx gives report_placeholder.pdf, written into
            // TempPath.
            string DestFilename = Path.GetFileNameWithoutExtension(File) + "_placeholder.pdf";

            string Subfolder = "_brewerui";
            // The default subfolder is replaced only by a non-blank BaseOutputDir.
            if (!string.IsNullOrWhiteSpace(Info.BaseOutputDir) == true)
            {
                Subfolder = Info.BaseOutputDir;
            }
            // A new GUID folder for every call means two calls for files with the same name never
            // share an output folder.
            string TempPath = Path.Combine(Path.GetTempPath(), "ALVAVEX", Subfolder, Guid.NewGuid().ToString());
            Directory.CreateDirectory(TempPath);

            try
            {
                // Declared outside the job block so the finally below can cancel the tracker
                // however the method leaves.
                BackgroundWorker Worker = null;

                // The finally that stops the tracker runs before the job is disposed at the end of
                // this block.
                using (AlvavexPdfbrewerApiJob Job = new AlvavexPdfbrewerApiJob(0))
                {
                    try
                    {
                        Job.setProperty("defaults.profile", "intermediate_step");
                        Job.setProperty(AlvavexProperty.BrewerIntermediateStep, "true");
                        Job.setProperty(AlvavexProperty.LicenseCompany, Alvavex.Wrappers.PdfLicenseUtils.GetLicenseCompany());
                        Job.setProperty(AlvavexProperty.LicenseKey, Alvavex.Wrappers.PdfLicenseUtils.GetLicenseKey());
                        Job.setProperty(AlvavexProperty.InputFilename, File);
                        Job.setProperty(AlvavexProperty.UsedProfile, "intermediate_step");
                        Job.setProperty(AlvavexProperty.SaveLocation, "same");
                        Job.setProperty(AlvavexProperty.FileExistsAction, "true");
                        Job.setProperty(AlvavexProperty.PdfVersion, "1.5");
                        Job.setProperty(AlvavexProperty.StartAction, "none");
                        Job.setProperty(AlvavexProperty.FontsEmbedded, "true");
                        Job.setProperty(AlvavexProperty.FileQuery, "none");

                        // The same DestFilename and TempPath are combined again after printing to
                        // locate the printed file.
                        Job.setProperty(AlvavexProperty.DestinationFilename, DestFilename);
                        Job.setProperty(AlvavexProperty.DestinationDirectory, TempPath);
                        Job.setProperty(AlvavexProperty.ApiSynchronization, "none");

                        if (Info.Host != null)
                        {
                            Job.setProperty(AlvavexProperty.SilentError, "true");
                        }

                        if (Info.TrackProcessing)
                        {
                            // The track file sits beside the output folders, not inside TempPath.
                            // The tracker deletes its containing folder, which is a GUID folder
                            // of its own.
                            string TrackFolder = Path.Combine(Path.GetTempPath(), "ALVAVEX", Subfolder, Guid.NewGuid().ToString());
                            Directory.CreateDirectory(TrackFolder);
                            string TrackFile = Path.Combine(TrackFolder, Guid.NewGuid().ToString());
                            Job.setProperty(AlvavexProperty.TrackFile, TrackFile);
                            Worker = LaunchTracker(TrackFile);
                        }

                        // Exchanger pairs are the last setProperty calls made, after all the fixed
                        // properties and before the job starts.
                        if (Exchanger != null)
                        {
                            foreach (KeyValuePair<string, string> Item in Exchanger.Set)
                            {
                                Job.setProperty(Item.Key, Item.Value);
                            }
                        }

                        // Cancellation is checked both before waiting for the semaphore and after
                        // getting it, because the wait can last as long as another instance's
                        // whole job.
                        bool PrintResult = false;
                        if (CancelToken.IsCancellationRequested)
                        {
                            return false;
                        }
                        await ProcessingSemaphore.WaitAsync();
                        try
                        {
                            if (CancelToken.IsCancellationRequested)
                            {
                                return false;
                            }
                            Job.start();

                            // A cancel requested during start skips print; the finally still frees
                            // the slot for the next waiting job.
                            if (CancelToken.IsCancellationRequested)
                            {
                                return false;
                            }
                            PrintResult = Job.print();

                            if (Exchanger != null)
                            {
                                // Iterates a copy of the keys because each key's value is
                                // overwritten inside the loop; the values are read while the
                                // semaphore is still held, before another job can start.
                                foreach (string Key in Exchanger.Get.Keys.ToList())
                                {
                                    Exchanger.Get[Key] = Job.getProperty(Key);
                                }
                            }
                        }
                        finally
                        {
                            ProcessingSemaphore.Release();
                        }

                        // Checked again after release, so a cancel that arrived during print skips
                        // both the hand-off and the error display.
                        if (CancelToken.IsCancellationRequested)
                        {
                            return false;
                        }
                        if (PrintResult)
                        {
                            // The printed file at TempPath/DestFilename becomes the input of the
                            // next processor, which continues with the same placeholder; its own
                            // result is not used here.
                            PdfToolbox2PreviewerProcessor Processor = new PdfToolbox2PreviewerProcessor(Path.Combine(TempPath, DestFilename), Info, Placeholder, AddLiveProcess);
                            await Processor.Process(CancelToken);
                        }
                        else
                        {
                            // Send priority runs the cleanup ahead of other pending dispatcher
                            // work. The placeholder is dropped, its FileId goes to LockerBurnDown
                            // when an undo manager exists, and the localized message is formatted
                            // with the input file name.
                            await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(() =>
                            {
                                Info.Collection.Remove(Placeholder);
                                Info.UndoRedoManager?.LockerBurnDown(Placeholder.FileId);
                                Info.DisplayError(string.Format(PublicVoidProxyElements.Peek("CommandMergeSplitPreviewUpdateProvideError"), Path.GetFileName(File)));
                            }));
                        }
                        return PrintResult;
                    }
                    finally
                    {
                        // Runs on every exit from the job block, including early cancellation
                        // returns and exceptions, so the polling loop stops.
                        Worker?.CancelAsync();
                    }
                }
            }
            catch
            {
                // Any exception from the job, the tracker launch or the hand-off ends up here and
                // returns false; the cleanup runs only while the placeholder is still in the
                // collection.
                if (Info.Collection.Contains(Placeholder))
                {
                    await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(() =>
                    {
                        Info.Collection.Remove(Placeholder);
                        Info.UndoRedoManager?.LockerBurnDown(Placeholder.FileId);
                        Info.DisplayError(string.Format(PublicVoidProxyElements.Peek("CommandMergeSplitPreviewUpdateProvideError"), Path.GetFileName(File)));
                    }));
                }
                return false;
            }
        }

        /// <summary>
        /// Creates the track file empty before starting the worker, so the loop condition holds on
        /// the first pass; the same path is given to the job as its track file.
        /// </summary>
        private BackgroundWorker LaunchTracker(string TrackFile)
        {
            System.IO.File.Create(TrackFile).Close();
            BackgroundWorker Worker = new BackgroundWorker();
            Worker.WorkerSupportsCancellation = true;
            Worker.DoWork += (sender, e) =>
            {
                // The loop ends when the file disappears or when CancelAsync from Process sets
                // CancellationPending.
                while (System.IO.File.Exists(TrackFile) && Worker.CancellationPending == false)
                {
                    try
                    {
                        // ReadWrite sharing lets the file be read while another handle still has
                        // it open for writing.
                        using (FileStream TrackStream = new FileStream(TrackFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            using (StreamReader TrackReader = new StreamReader(TrackStream))
                            {
                                // The whole file is reread on every pass, so only its latest
                                // content counts.
                                string JsonData = TrackReader.ReadToEnd();
                                if (string.IsNullOrWhiteSpace(JsonData) == false)
                                {
                                    JSONNode Parsed = JSONNode.Parse(JsonData);
                                    if (Parsed != null && Parsed.IsObject == true)
                                    {
                                        // Progress is forwarded only when all three fields exist
                                        // with the right types; for example
                                        // {"progress_current":3,"progress_total":10,"progress_message":"Page
                                        // 3"} calls notifyProgress(3, 10, "Page 3").
                                        if (Parsed["progress_current"] != null && Parsed["progress_current"].IsNumber == true)
                                        {
                                            if (Parsed["progress_total"] != null && Parsed["progress_total"].IsNumber == true)
                                            {
                                                if (Parsed["progress_message"] != null && Parsed["progress_message"].IsString == true)
                                                {
                                                    BrewerUi.GetBrewerUi().notifyProgress(Parsed["progress_current"].AsInt, Parsed["progress_total"].AsInt, Parsed["progress_message"].Value);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Polls roughly four times a second.
                        Thread.Sleep(250);
                    }
                    catch (Exception)
                    { }
                }
                // If the file still exists after the loop, as after cancellation, its whole GUID
                // folder is deleted, and any failure to delete is ignored.
                if (System.IO.File.Exists(TrackFile) == true)
                {
                    try
                    {
                        Directory.Delete(Path.GetDirectoryName(TrackFile), true);
                    }
                    catch { }
                }
            };
            Worker.RunWorkerAsync();
            return Worker;
        }

        #endregion Methods
    }
}
