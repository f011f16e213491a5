/*
 * Kinds and display times of the toasts (CustomToast, CustomToastNeo).
 */
namespace Alvavex.UI
{
    public enum ToastType
    {
        Success,
        Information,
        Warning,
        Error
    }

    public enum ToastDuration
    {
        Quick,
        Normal,
        Long
    }
}
