/*
 * Hands out one shared TaskFactory backed by a LimitedConcurrencyTaskScheduler, built lazily under
 * a lock so that concurrent first callers all get the same instance.
 */
using System;
using System.Threading.Tasks;
using BrewerUI.Utils;

namespace BrewerUI.Utils
{
    public static class ConcurrentTaskFactory
    {
        private static TaskFactory Factory;
        private static readonly Object FactoryLock = new Object();
        /// <summary>
        /// ConcurrencyLevel takes effect only on the first call; later values are ignored.
        /// </summary>
        public static TaskFactory GetInstance(Int32 ConcurrencyLevel = 4)
        {
            lock (FactoryLock)
            {
                if (Factory == null)
                {
                    Factory = new TaskFactory(new LimitedConcurrencyTaskScheduler(ConcurrencyLevel));
                }
                return Factory;
            }
        }
    }
}
