/*
 * The process-wide facade that LibraryInterface forwards the engine's calls to.
 */
using System;
using System.ComponentModel;

namespace BrewerUI
{
    public class BrewerUi
    {
        private static readonly Lazy<BrewerUi> Instance = new Lazy<BrewerUi>(() => new BrewerUi());

        public static BrewerUi GetBrewerUi() => Instance.Value;

        /// <summary>
        /// The worker of the running conversion, if any; the engine's progress goes to it.
        /// </summary>
        public BackgroundWorker BackgroundWorker { get; set; }

        /// <summary>
        /// Reports current of total as a percentage, with the message, to the running conversion.
        /// </summary>
        public void notifyProgress(int current, float total, string message)
        {
            BackgroundWorker Worker = BackgroundWorker;
            if (Worker != null && Worker.WorkerReportsProgress)
            {
                Worker.ReportProgress(total > 0 ? (int)(current * 100 / total) : 0, message);
            }
        }
    }
}
