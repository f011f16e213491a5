/*
 * Bit flags for profile actions, one bit per action, so any set of them combines with bitwise OR.
 */
using System;

namespace BrewerUI.ProfileEditor
{
    [Flags]
    public enum ActionMask
    {
        OpenViewer = 1 << 0,
        SendEmail = 1 << 1,
        ExecuteProgram = 1 << 2,
        OpenExplorer = 1 << 3,
        StartFairbrief = 1 << 4,
        StartBellavex = 1 << 5,
        Print = 1 << 6,
        StartDoxiview = 1 << 7,
        AskIfOCRIncorrect = 1 << 8,

        /// <summary>
        /// SendEmail 2 + StartBellavex 32 + Print 64 + StartDoxiview 128 = 226; (mask &amp;
        /// MemoryActions) != 0 tells whether any of the four is set.
        /// </summary>
        MemoryActions = StartDoxiview | Print | StartBellavex | SendEmail,
    }
}
