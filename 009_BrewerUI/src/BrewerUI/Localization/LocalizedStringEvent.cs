/*
 * Marks what a localized string change affects: nothing, visibility, or text.
 */
namespace BrewerUI.Localization
{
    public enum LocalizedStringEvent
    {
        NoEvent = 0,
        Visibility = 1,
        Text = 2
    };
}
