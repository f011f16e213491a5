/*
 * Images a dialog overlay can show, with None for no image.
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
