/*
 * Icons a dialog overlay can show; None is zero, so it is the default.
 */
namespace Alvavex.UI.Neo
{
    public enum DialogOverlayImage
    {
        None,

        Information,

        Warning,

        DocumentWarning,

        Error
    }
}
