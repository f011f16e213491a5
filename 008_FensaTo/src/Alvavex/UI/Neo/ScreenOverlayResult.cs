/*
 * Outcome of a screen overlay: skipped, OK or error.
 */
namespace Alvavex.UI.Neo
{
    public enum ScreenOverlayResult
    {
        Skip,
        OK,
        ERROR,
    }
}
