/*
 * Lets a caller end an indeterminate overlay. StopAsync cancels the token source shared with the
 * overlay task, then awaits that task, so it returns only after the overlay has finished and
 * rethrows any exception the task ended with.
 */
using System.Threading.Tasks;
using System.Threading;

namespace Alvavex.UI.Neo
{
    public class DialogOverlayIndeterminateResult
    {
        private CancellationTokenSource CTS;
        private Task Overlay;

        public DialogOverlayIndeterminateResult(CancellationTokenSource CTS, Task Overlay)
        {
            this.CTS = CTS;
            this.Overlay = Overlay;
        }

        public async Task StopAsync()
        {
            CTS.Cancel();
            await Overlay;
        }
    }
}
