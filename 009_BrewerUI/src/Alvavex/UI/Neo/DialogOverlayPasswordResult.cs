/*
 * Pairs the DialogOverlayResult that closed a password overlay with the entered password as a
 * plain string, settable only within this assembly.
 */
namespace Alvavex.UI.Neo
{
    public class DialogOverlayPasswordResult
    {
        public DialogOverlayPasswordResult(DialogOverlayResult OverlayResult, string Password)
        {
            this.OverlayResult = OverlayResult;
            this.Password = Password;
        }

        public DialogOverlayResult OverlayResult { get; internal set; }

        public string Password { get; internal set; }
    }
}
