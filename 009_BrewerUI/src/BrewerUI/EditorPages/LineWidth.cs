/*
 * Link line widths from Slim (0) to Broad (2), each with a LocalizedDescription key for its
 * display text.
 */
using BrewerUI.Localization;

namespace BrewerUI.EditorPages
{
    public enum LineWidth
    {
        [LocalizedDescription("ProfileLinksLineWidthSlim", typeof(LineWidth))]
        Slim,
        [LocalizedDescription("ProfileLinksLineWidthMedium", typeof(LineWidth))]
        Medium,
        [LocalizedDescription("ProfileLinksLineWidthBroad", typeof(LineWidth))]
        Broad
    }
}
