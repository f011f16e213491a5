/*
 * BackgroundWorker carrying a Dispatcher and a dialog window handle, which defaults to
 * IntPtr.Zero.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace AddinRibbon.Dialogs
{
    public class DialogBackgroundWorker : BackgroundWorker
    {
        public Dispatcher Dispatcher { get; set; }
        public IntPtr DialogHwnd { get; set; } = IntPtr.Zero;
    }
}
