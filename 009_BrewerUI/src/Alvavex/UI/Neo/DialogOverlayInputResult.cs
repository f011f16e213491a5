/*
 * Carries the outcome of a single-text overlay dialog: the DialogOverlayResult that closed it and
 * the entered text. Both are set in the constructor and can be changed only within this assembly.
 */
namespace Alvavex.UI.Neo
{
    public class DialogOverlayInputResult
    {
        public DialogOverlayInputResult(DialogOverlayResult OverlayResult, string Text)
        {
            this.OverlayResult = OverlayResult;
            this.Text = Text;
        }

        public DialogOverlayResult OverlayResult { get; internal set; }

        public string Text { get; internal set; }
    }
}
