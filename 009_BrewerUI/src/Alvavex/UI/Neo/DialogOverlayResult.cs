/*
 * Names which of three dialog overlay buttons was picked; Button1 is zero.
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
