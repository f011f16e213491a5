/*
 * Line styles for links, each given localized display text through a LocalizedDescription key; the
 * values are implicit, so None is 0 and the rest count up in declaration order.
 */
using BrewerUI.Localization;

namespace BrewerUI.EditorPages
{
    public enum LineType
    {
        [LocalizedDescription("ProfileLinksLineTypeNone", typeof(LineType))]
        None,
        [LocalizedDescription("ProfileLinksLineTypeUnderlined", typeof(LineType))]
        Underlined,
        [LocalizedDescription("ProfileLinksLineTypeFrame", typeof(LineType))]
        Frame,
        [LocalizedDescription("ProfileLinksLineTypeDashedFrame", typeof(LineType))]
        DashedFrame,
        [LocalizedDescription("ProfileLinksLineTypeDottedFrame", typeof(LineType))]
        DottedFrame
    }
}
