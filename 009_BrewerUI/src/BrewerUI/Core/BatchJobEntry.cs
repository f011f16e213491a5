/*
 * One job of a batch window (compression, encryption, OCR, upload ...). Execute runs the
 * subclass's Executor on the calling thread while a timer polls GetProgress, then records
 * Completed or Error (unless the job was canceled meanwhile) and calls AfterExecution.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrewerUI.BatchProgress;

namespace BrewerUI
{
    public abstract class BatchJobEntry : ViewModelBase
    {
        private BatchJobStatus InternalStatus = BatchJobStatus.Waiting;
        private int InternalProgress;
        private bool InternalJobIndeterminate;
        private string InternalJobErrorMessage;

        public abstract string Name { get; }

        /// <summary>
        /// Does the work; false (or an exception) marks the job as failed.
        /// </summary>
        public abstract bool Executor();

        public abstract void CancelExecutor();

        public abstract int GetProgress();

        /// <summary>
        /// What clicking the entry does, e.g. opening the result.
        /// </summary>
        public abstract void ItemAction();

        public virtual void AfterExecution()
        {
        }

        public virtual void BeforeCancelation()
        {
        }

        public virtual void AfterCancelation()
        {
        }

        /// <summary>
        /// Work started by a cancelation that the window waits for before it closes.
        /// </summary>
        public List<Task> PendingTasks { get; } = new List<Task>();

        /// <summary>
        /// Sets the status from inside a job, such as a job that the engine reports canceled.
        /// </summary>
        protected void ChangeState(BatchJobStatus State)
        {
            Status = State;
        }

        public BatchJobStatus Status
        {
            get => InternalStatus;
            set { InternalStatus = value; OnPropertyChanged(); }
        }

        public int Progress
        {
            get => InternalProgress;
            set { InternalProgress = value; OnPropertyChanged(); }
        }

        public bool JobIndeterminate
        {
            get => InternalJobIndeterminate;
            set { InternalJobIndeterminate = value; OnPropertyChanged(); }
        }

        public string JobErrorMessage
        {
            get => InternalJobErrorMessage;
            set { InternalJobErrorMessage = value; OnPropertyChanged(); }
        }

        public void Execute()
        {
            if (Status != BatchJobStatus.Waiting)
                return;

            Status = BatchJobStatus.OnProgress;
            bool Success;
            using (new Timer(_ => PollProgress(), null, 250, 250))
            {
                try
                {
                    Success = Executor();
                }
                catch (Exception Ex)
                {
                    JobErrorMessage = JobErrorMessage ?? Ex.Message;
                    Success = false;
                }
            }

            if (Status == BatchJobStatus.Canceled)
                return;

            if (Success)
                Progress = 100;
            Status = Success ? BatchJobStatus.Completed : BatchJobStatus.Error;
            AfterExecution();
        }

        public void CancelExecute()
        {
            if (Status != BatchJobStatus.Waiting && Status != BatchJobStatus.OnProgress)
                return;

            bool Running = Status == BatchJobStatus.OnProgress;
            Status = BatchJobStatus.Canceled;
            if (Running)
                CancelExecutor();
        }

        private void PollProgress()
        {
            try
            {
                if (Status == BatchJobStatus.OnProgress)
                    Progress = GetProgress();
            }
            catch
            {
                // A progress source that is not ready yet reads as no progress.
            }
        }
    }
}
