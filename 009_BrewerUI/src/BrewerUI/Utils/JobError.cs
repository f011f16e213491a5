/*
 * Job error codes with localized messages. Members number implicitly from 0 to 3, so the code in a
 * member's name is not its integer value.
 */
using BrewerUI.Localization;

namespace BrewerUI.Utils
{
    public enum JobError
    {
        [LocalizedDescription("ErrorCode20011", typeof(JobError))]
        JobError20011,
        [LocalizedDescription("ErrorCode20040", typeof(JobError))]
        JobError20040,
        [LocalizedDescription("ErrorCode20044", typeof(JobError))]
        JobError20044,
        [LocalizedDescription("ErrorCode20064", typeof(JobError))]
        JobError20064,
    }
}
