/*
 * Lazily builds one shared TaskFactory over a LimitedConcurrencyTaskScheduler; only the first
 * call's ConcurrencyLevel takes effect, and later values are ignored.
 */
using System.Threading.Tasks;

namespace FensaTo.Utils
{

    public static class JobsTaskFactory
    {
        private static TaskFactory Factory;

        public static TaskFactory GetInstance(int ConcurrencyLevel = 4)
        {
            if( Factory == null )
                Factory = new TaskFactory(new LimitedConcurrencyTaskScheduler(ConcurrencyLevel));

            return Factory;
        }
    }
}
