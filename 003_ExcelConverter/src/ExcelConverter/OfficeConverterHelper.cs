/*
 * Hides the Office progress-bar window while the process automates Excel. Hook sets a
 * desktop-wide, out-of-context WinEvent hook for foreground changes and routes each event to the
 * static Listener. Listener asks for the window's class name and hides the window only when it
 * matches the progress-bar class. Every Hook must be paired with an Unhook that gets the handle
 * Hook returned, or the hook stays installed until the thread or process ends.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ExcelConverter
{
    public static class OfficeConverterHelper
    {
        /// <summary>
        /// Matches the native WINEVENTPROC signature, so the runtime can hand an instance to user32
        /// as a callback pointer.
        /// </summary>
        internal delegate void WinEventProc(IntPtr hWinEventHook, int iEvent, IntPtr hWnd, int idObject, int idChild, int dwEventThread, int dwmsEventTime);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SetWinEventHook(int eventMin, int eventMax, IntPtr hmodWinEventProc, WinEventProc lpfnWinEventProc, int idProcess, int idThread, int dwflags);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int UnhookWinEvent(IntPtr hWinEventHook);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        ///   Hooks a listener for Office applications.
        /// </summary>
        public static IntPtr Hook()
        {
            // Using the same event as both minimum and maximum limits the hook to foreground
            // changes. Process and thread ids of 0 cover every process and thread, and the zero
            // module handle goes with the out-of-context flag. A zero return means no hook was
            // set.
            return SetWinEventHook(EVENT_SYSTEM_FOREGROUND, EVENT_SYSTEM_FOREGROUND, IntPtr.Zero, ListenerEvent, 0, 0, WINEVENT_OUTOFCONTEXT);
        }

        /// <summary>
        ///   Unhooks the window listener event.
        /// </summary>
        public static void Unhook(IntPtr Handle)
        {
            UnhookWinEvent(Handle);
        }

        /// <summary>
        ///   Actual listener itself.
        /// </summary>
        private static void Listener(IntPtr hWinEventHook, int iEvent, IntPtr handle, int idObject, int idChild, int dwEventThread, int dwmsEventTime) /* EVENT_SYSTEM_FOREGROUND */
        {
            // The buffer and the count both allow 64 characters including the terminator. If
            // GetClassName fails, the builder stays empty, the comparison fails and nothing is
            // hidden.
            var className = new StringBuilder(64);
            GetClassName(handle, className, 64);
            if (className.ToString() == "CMsoProgressBarWindow")
            {
                // ShowWindow's return value reports the window's earlier visibility, not success,
                // so it is not checked.
                ShowWindow(handle, SW_HIDE);
                return;
            }
        }

        // Defined stuff.
        private const int SW_HIDE       = 0;    // Hide the window and activate another window.

        private const int WINEVENT_OUTOFCONTEXT = 0;
        private const int EVENT_SYSTEM_FOREGROUND = 0x00000003;

        /// <summary>
        /// A static field keeps the delegate reachable for as long as the hook exists. If the
        /// garbage collector freed it, user32 would call through a dead callback thunk.
        /// </summary>
        private static WinEventProc ListenerEvent = new WinEventProc(Listener);
    }
}
