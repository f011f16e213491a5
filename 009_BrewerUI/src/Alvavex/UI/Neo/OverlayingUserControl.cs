/*
 * A full-window screen shown over a WindowNeo (the freeware feedback survey). The screen ends
 * itself with Skip, Finish or ErrorExit; ScreenOverlay.ShowScreen presents it, waits for that end
 * and removes it.
 */
using System.Threading.Tasks;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Alvavex.UI.Neo
{
    public class OverlayingUserControl : UserControl
    {
        private readonly TaskCompletionSource<ScreenOverlayResult> Completion = new TaskCompletionSource<ScreenOverlayResult>();

        /// <summary>
        /// Completes with how the screen was left; only the first end counts.
        /// </summary>
        public Task<ScreenOverlayResult> Result => Completion.Task;

        protected void Skip() => Completion.TrySetResult(ScreenOverlayResult.Skip);

        protected void Finish() => Completion.TrySetResult(ScreenOverlayResult.OK);

        protected void ErrorExit() => Completion.TrySetResult(ScreenOverlayResult.ERROR);

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new OverlayAutomationPeer(this);
        }
    }

    public static class ScreenOverlay
    {
        /// <summary>
        /// Must be called on the window's dispatcher thread, like DialogOverlay: the screen is
        /// presented at once and removed there after it ends.
        /// </summary>
        public static async Task<ScreenOverlayResult> ShowScreen(WindowNeo Window, OverlayingUserControl Screen)
        {
            Window.Dispatcher.VerifyAccess();
            Window.PresentOverlay(Screen);
            ScreenOverlayResult Result = await Screen.Result;
            Window.RemoveOverlay(Screen);
            return Result;
        }
    }
}
