/*
 * Outcome of a screen overlay; its values are fixed, so default(ScreenOverlayResult) is Skip.
 */
namespace Alvavex.UI.Neo
{
    public enum ScreenOverlayResult
    {
        Skip = 0,
        OK = 1,
        ERROR = 2
    }
}
