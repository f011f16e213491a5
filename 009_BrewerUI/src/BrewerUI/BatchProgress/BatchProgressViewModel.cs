/*
 * Holds the job list shown by the window and runs the jobs one at a time. Adding or removing
 * entries, and every property change of an entry, triggers a job check that starts the first
 * waiting job if none is in progress. The counter properties are recomputed from job statuses on
 * each read, and NotifyCallback lets the window react to every change.
 */
using BrewerUI.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BrewerUI.BatchProgress
{
    public class BatchProgressViewModel : ViewModelBase
    {
        public ObservableCollection<BatchJobEntry> Jobs { get; set; } = new ObservableCollection<BatchJobEntry>();

        /// <summary>
        /// Tasks from removed jobs that the window waits on when it closes.
        /// </summary>
        public List<Task> PendingTasks = new List<Task>();

        /// <summary>
        /// Static, so job checks are serialized across every model instance, not just within one
        /// window.
        /// </summary>
        private static SemaphoreSlim JobCheckSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Context of the thread that created the model, where Jobs is read and changed.
        /// </summary>
        private readonly SynchronizationContext JobContext = SynchronizationContext.Current;

        public BatchProgressViewModel()
        {
            Jobs.CollectionChanged += JobsCollectionChanged;
            RemoveCommand = new RelayCommand
            (
                (object argument) =>
                {
                    BatchJobEntry BJE = argument as BatchJobEntry;
                    // Order matters: pending tasks are collected before cancel, and removing the
                    // entry unsubscribes it and runs a job check that can start the next waiting
                    // job.
                    BJE.BeforeCancelation();
                    PendingTasks.AddRange(BJE.PendingTasks);
                    BJE.CancelExecute();
                    Jobs.Remove(BJE);
                    OnPropertyChanged(R.Core.JobsCount);
                    NotifySubscriber();
                    BJE.AfterCancelation();
                }
            );
        }
        public RelayCommand RemoveCommand { get; }

        public int JobsCount
        {
            get
            {
                // Canceled entries still in the list are subtracted; for example, 5 entries with 1
                // canceled count as 4.
                return Jobs.Count - Jobs.Where((J) => J.Status == BatchJobStatus.Canceled).Count();
            }
        }
        public int JobsCompleted
        {
            get
            {
                return Jobs.Where((J) => J.Status == BatchJobStatus.Completed).Count();
            }
        }
        public int JobsError
        {
            get
            {
                return Jobs.Where((J) => J.Status == BatchJobStatus.Error).Count();
            }
        }

        private void JobsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // The cast assumes every entry implements INotifyPropertyChanged; removed entries
                // are unsubscribed so they stop triggering checks.
                foreach (object Job in e.NewItems)
                    (Job as INotifyPropertyChanged).PropertyChanged += JobsItemPropertyChanged;
            }
            if (e.OldItems != null)
            {
                foreach (object Job in e.OldItems)
                    (Job as INotifyPropertyChanged).PropertyChanged -= JobsItemPropertyChanged;
            }

            JobCheck();
        }

        private void JobsItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            JobCheck();
            OnPropertyChanged(R.Core.JobsCompleted);
            OnPropertyChanged(R.Core.JobsError);
            OnPropertyChanged(R.Core.JobsCount);

            NotifySubscriber();
        }

        /// <summary>
        /// Sometimes the window is closed and therefore not responding. This callback allows to notify when the model gets right effects
        /// </summary>
        public event PropertyChangedEventHandler NotifyCallback;

        protected void NotifySubscriber()
        {
            NotifyCallback?.Invoke(this, new PropertyChangedEventArgs(R.Core.Notification));
        }

        public async void JobCheck()
        {
            // Checks raised on other threads run on the model's own context, where Jobs is changed.
            if (JobContext != null && SynchronizationContext.Current != JobContext)
            {
                JobContext.Post((State) => JobCheck(), null);
                return;
            }
            // The semaphore is held while a started job runs on the thread pool, so checks raised
            // during that run wait and then pick the next waiting job once it ends.
            await JobCheckSemaphore.WaitAsync();
            try
            {
                // A job already in progress means nothing is started; the first Waiting entry in
                // list order runs next.
                BatchJobEntry NextJob = Jobs.Where((J) => J.Status == BatchJobStatus.OnProgress).FirstOrDefault();

                if (NextJob == null)
                {
                    NextJob = Jobs.Where((J) => J.Status == BatchJobStatus.Waiting).FirstOrDefault();
                    if (NextJob != null)
                    {
                        await Task.Run(() => { NextJob.Execute(); });
                        return;
                    }
                }
            }
            finally
            {
                JobCheckSemaphore.Release();
            }
        }

    }
}
