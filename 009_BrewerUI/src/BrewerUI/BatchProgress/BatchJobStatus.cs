/*
 * States a batch job can report, from waiting through completion, error or cancellation.
 */
namespace BrewerUI.BatchProgress
{
    public enum BatchJobStatus
    {
        Completed,
        OnProgress,
        Waiting,
        Error,
        Canceled,
    }
}
