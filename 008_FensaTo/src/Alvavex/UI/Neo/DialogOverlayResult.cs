/*
 * Identifies which of up to three overlay buttons was chosen.
 */
namespace Alvavex.UI.Neo
{
    public enum DialogOverlayResult
    {
        Button1,
        Button2,
        Button3
    }
}
