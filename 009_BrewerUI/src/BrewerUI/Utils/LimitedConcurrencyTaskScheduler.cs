/*
 * Runs tasks on the thread pool while keeping no more than a fixed number of them running at once.
 * QueueTask appends each task to a shared FIFO list and starts a pool worker only while fewer
 * workers than the limit are active. Each worker keeps draining the list until it is empty and
 * then retires. All access to the list and to the worker count happens under a lock on the list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BrewerUI.Utils
{
    public class LimitedConcurrencyTaskScheduler : TaskScheduler
    {
        /// <summary>
        /// Per-thread marker that is set while one of this scheduler's workers is draining the
        /// queue; inline execution is allowed only on such threads.
        /// </summary>
        [ThreadStatic]
        private static Boolean _currentThreadIsProcessingItems;

        private readonly LinkedList<Task> _tasks = new LinkedList<Task>();

        private readonly int _maxDegreeOfParallelism;

        /// <summary>
        /// Number of active pool workers; QueueTask raises it and a worker lowers it when it finds
        /// the queue empty, both under the list lock.
        /// </summary>
        private int _delegatesQueuedOrRunning = 0;

        public LimitedConcurrencyTaskScheduler(int maxDegreeOfParallelism)
        {
            if (maxDegreeOfParallelism < 1)
                throw new ArgumentOutOfRangeException("maxDegreeOfParallelism");
            _maxDegreeOfParallelism = maxDegreeOfParallelism;
        }

        protected sealed override void QueueTask(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddLast(task);

                // Example with a limit of 4: while four workers are running, a fifth task just
                // waits in the list until one of them dequeues it.
                if (_delegatesQueuedOrRunning < _maxDegreeOfParallelism)
                {
                    ++_delegatesQueuedOrRunning;
                    NotifyThreadPoolOfPendingWork();
                }
            }
        }

        private void NotifyThreadPoolOfPendingWork()
        {
            ThreadPool.UnsafeQueueUserWorkItem(_ =>
            {
                _currentThreadIsProcessingItems = true;
                try
                {
                    while (true)
                    {
                        Task item;
                        lock (_tasks)
                        {
                            if (_tasks.Count == 0)
                            {
                                // Lowering the count in the same lock as the emptiness check stops
                                // a concurrent QueueTask from seeing a full count when no worker
                                // will pick up its task.
                                --_delegatesQueuedOrRunning;
                                break;
                            }

                            item = _tasks.First.Value;
                            _tasks.RemoveFirst();
                        }

                        TryExecuteTask(item);
                    }
                }
                finally
                {
                    _currentThreadIsProcessingItems = false;
                }
            }, null);
        }

        protected sealed override Boolean TryExecuteTaskInline(Task task, Boolean taskWasPreviouslyQueued)
        {
            // Running a task inline on a thread that is not a worker would add to the running
            // count, so such requests are refused and the task stays queued.
            if (!_currentThreadIsProcessingItems) return false;

            // If the task was previously queued, remove it from the queue
            if (taskWasPreviouslyQueued)
                return TryDequeue(task) && TryExecuteTask(task);
            else
                return TryExecuteTask(task);
        }

        protected sealed override Boolean TryDequeue(Task task)
        {
            lock (_tasks) return _tasks.Remove(task);
        }

        public sealed override int MaximumConcurrencyLevel
        {
            get { return _maxDegreeOfParallelism; }
        }

        protected sealed override IEnumerable<Task> GetScheduledTasks()
        {
            Boolean LockTaken = false;
            try
            {
                // The list itself is returned only if the lock can be taken at once, and
                // NotSupportedException is thrown otherwise; the lock is released before the
                // caller reads the list.
                Monitor.TryEnter(_tasks, ref LockTaken);
                if (LockTaken)
                {
                    return _tasks;
                }
                else throw new NotSupportedException();
            }
            finally
            {
                if (LockTaken)
                {
                    Monitor.Exit(_tasks);
                }
            }
        }
    }
}
