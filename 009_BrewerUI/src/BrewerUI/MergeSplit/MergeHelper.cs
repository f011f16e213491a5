/*
 * Runs file-preview jobs in the background and lets callers wait for them, cancel them and read
 * their progress. ProcessFilesAsync puts a placeholder page for each file into the target
 * collection on the UI thread. It then starts a job that picks a processor through
 * PreviewerProcessor.Create and awaits it. The processors get AddLiveProcess, so the thumbnail
 * tasks they start later join the same LiveProcesses list that IsProcessing, WaitRunningProcesses
 * and ProcessPercentage read. KillRunningProcesses cancels every job started with the current
 * source.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    public class MergeHelper
    {
        /// <summary>
        /// Guards LiveProcesses; the static cancel source is shared by the jobs started before a
        /// kill and is replaced on each kill, so later jobs start with a fresh source.
        /// </summary>
        private static object MergeLock = new object();
        private static List<Task> LiveProcesses = new List<Task>();
        private static CancellationTokenSource CancelToken = new CancellationTokenSource();
        private static int ActiveJobs = 0;

        private static TaskFactory TaskFactory = BrewerUI.Utils.ConcurrentTaskFactory.GetInstance(4);

        /// <summary>
        /// True only while some job body has started and its continuation has not yet run; a job
        /// cancelled before it starts never raises the count.
        /// </summary>
        public static Boolean AcceptsMessages => ActiveJobs > 0;

        public static bool IsProcessing()
        {
            lock (MergeLock)
            {
                // Finished tasks are pruned first, so the result is whether any tracked task is
                // still running.
                LiveProcesses.RemoveAll(T => T.IsCompleted);
                return LiveProcesses.Count > 0;
            }
        }

        public async static Task WaitRunningProcesses()
        {
            // Returns control to the caller before the first scan of the list.
            await Task.Yield();
            // Loops because a processor can register new tasks through AddLiveProcess while the
            // snapshot is being awaited; the loop exits only when a fresh scan finds nothing left.
            while (true)
            {
                List<Task> Processes;

                lock (MergeLock)
                {
                    LiveProcesses.RemoveAll(T => T.IsCompleted);
                    Processes = LiveProcesses.ToList();
                }

                if (Processes.Count == 0)
                    break;

                try
                {
                    // Failed or cancelled tasks are swallowed here so one fault does not stop the
                    // wait for the rest.
                    await Task.WhenAll(Processes);
                }
                catch { }
            }
        }

        public static void KillRunningProcesses()
        {
            lock (MergeLock)
            {
                CancelToken.Cancel();
                CancelToken = new CancellationTokenSource();
            }
        }

        public static int ProcessPercentage()
        {
            // Reads the list under the lock; the value is approximate and drops as completed
            // tasks are pruned elsewhere.
            lock (MergeLock)
            {
                // An empty list reads as done; otherwise, for example, 4 tracked tasks with 1
                // completed gives 100 * 1 / 4 = 25.
                if (LiveProcesses.Count == 0) return 100;
                else return 100 * LiveProcesses.Count(T => T.IsCompleted) / LiveProcesses.Count;
            }
        }

        private static void AddLiveProcess(Task T)
        {
            lock (MergeLock)
            {
                LiveProcesses.Add(T);
            }
        }

        public static void ProcessFilesAsync(IEnumerable<string> Files, ProcessFileInfo Info)
        {
            lock (MergeLock)
            {
                // Captured so each job in this batch is cancelled by the source in effect when it
                // was queued, not one swapped in by a later kill.
                CancellationTokenSource Cts = CancelToken;
                foreach (string File in Files)
                {
                    PageToMerge Placeholder = Info.Factory.Build(File, null, Guid.NewGuid());

                    // The synchronous Invoke makes sure the placeholder is in the collection
                    // before its job can start and fill it.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new ThreadStart(() =>
                    {
                        Info.UndoRedoManager?.LockerCreate(Placeholder.FileId);
                        if (Info.InsertBefore == null)
                        {
                            Info.Collection.Add(Placeholder);
                        }
                        else
                        {
                            Info.Collection.Insert(
                                Info.Collection.IndexOf(Info.InsertBefore),
                                Placeholder
                                );
                        }
                    }));

                    // Set only inside the job body; if the token is already cancelled the body
                    // never runs, and the continuation must not decrement ActiveJobs.
                    bool Started = false;
                    // Unwrap makes PreviewTask track the async body rather than just its start; the
                    // continuation releases the locker even on failure or cancellation.
                    Task PreviewTask = TaskFactory.StartNew(async () => 
                      {
                          Started = true;
                          Interlocked.Increment(ref ActiveJobs);
                          IPreviewerProcessor Factory = MergeSplit.PreviewerProcessor.Create(File, Info, Placeholder, AddLiveProcess);
                          await Factory.Process(Cts);
                      }, 
                      Cts.Token)
                      .Unwrap()
                      .ContinueWith( _ => 
                      {
                          Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(() =>
                              {
                                  // Runs on every outcome, so the locker created above is always
                                  // left for this placeholder.
                                  Info.UndoRedoManager?.LockerLeave(Placeholder.FileId, ala.bat.@add());
                              }));

                          if (Started) Interlocked.Decrement(ref ActiveJobs);
                      });

                    LiveProcesses.Add(PreviewTask);
                }
            }
        }
    }
}
