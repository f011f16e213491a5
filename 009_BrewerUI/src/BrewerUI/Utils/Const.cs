/*
 * The Win32 error codes that the code compares with.
 */
namespace BrewerUI.Utils
{
    public static class Const
    {
        /// <summary>
        /// The user declined the elevation prompt (ERROR_CANCELLED).
        /// </summary>
        public const int ERROR_CANCELLED = 1223;
    }
}
