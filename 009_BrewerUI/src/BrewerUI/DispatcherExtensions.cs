/*
 * Runs an action on an element's own thread, as PostOptionUpdate does for the download progress
 * that it reads on a worker.
 */
using System;
using System.Windows.Threading;

namespace BrewerUI
{
    internal static class DispatcherExtensions
    {
        public static DispatcherOperation BeginInvoke(this DispatcherObject Element, Action Action, DispatcherPriority Priority)
        {
            return Element.Dispatcher.BeginInvoke(Action, Priority);
        }
    }
}
