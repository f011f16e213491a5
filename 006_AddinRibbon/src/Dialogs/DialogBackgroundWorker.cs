/*
 * A BackgroundWorker that also carries the handle and dispatcher of the dialog it runs under,
 * which ProgressDialog fills in on load.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace AddinRibbon.Dialogs
{
    public class DialogBackgroundWorker : BackgroundWorker
    {
        public IntPtr DialogHwnd { get; set; } = IntPtr.Zero;
        public Dispatcher Dispatcher { get; set; } = null;
  
    }
}
