/*
 * Pairs the DialogOverlayResult of a multi-field overlay dialog with the entered texts; the list
 * reference is stored exactly as it was passed in.
 */
using System.Collections.Generic;

namespace Alvavex.UI.Neo
{
    public class DialogOverlayMultipleInputResult
    {
        public DialogOverlayMultipleInputResult(DialogOverlayResult OverlayResult, List<string> Texts)
        {
            this.OverlayResult = OverlayResult;
            this.Texts = Texts;
        }

        public DialogOverlayResult OverlayResult { get; internal set; }

        public List<string> Texts { get; internal set; }
    }
}
