/*
 * Steps the user through a list of validation errors in a floating host window. Start sorts the
 * list, shows the first error, locks the mouse wheel through SetMouseWheelLock and opens the
 * window. The host's previous and next buttons move between errors. Each move collapses the old
 * group, selects and expands the new one, and places the window beside it. Whenever the host
 * closes, whether after the last error, on Cancel or another way, the wheel lock is released and
 * Finish is raised. The abort button only sets Aborted and leaves the window open.
 */
using System;
using System.Collections.Generic;
using AddinRibbon.Utils;

namespace AddinRibbon.EInvoice
{
    using
        global::System;
    using
        global::System.Collections.Generic;

    public class EInvoiceErrorManager
    {
        /// <summary>
        /// Index of the error on screen. It starts at 0, and each move method checks the
        /// neighbouring index before stepping, which keeps it inside the list.
        /// </summary>
        int Current = 0;
        List<EInvoiceError> Errors;
        EInvoiceErrorHost Host;
        bool aborted = false;
        /// <summary>
        /// Starts as an empty delegate so RestoreFormPosition can invoke it without a null check,
        /// even when no one has subscribed.
        /// </summary>
        EventHandler finishHandler = delegate { };
        public EInvoiceErrorManager(EInvoiceErrorHost ErrorHost)
        {
            Host = ErrorHost;

            Errors = new List<EInvoiceError>();

            ErrorHost.PreviousErrorClick += MoveToPreviousError;
            ErrorHost.NextErrorClick += MoveToNextError;
            ErrorHost.AbortClick += AbortOperation;
            ErrorHost.Closed += RestoreFormPosition;
        }

        /// <summary>
        /// Replaces the empty list made by the other constructor with the caller's list, which
        /// Start later sorts in place.
        /// </summary>
        public EInvoiceErrorManager(EInvoiceErrorHost ErrorHost, List<EInvoiceError> Errors)
            : this(ErrorHost)
        {
            this.Errors = Errors;
        }

        /// <summary>
        /// Handlers are added and removed with a compare-and-swap loop. If another thread replaced
        /// the delegate between the read and the exchange, the loop retries with the newer value,
        /// so no subscription is lost.
        /// </summary>
        public event EventHandler Finish
        {
            add
            {
                EventHandler handler = finishHandler;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler desired = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref finishHandler, desired, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                EventHandler handler = finishHandler;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler desired = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref finishHandler, desired, assumed);
                }
                while (handler != assumed);
            }
        }

        public bool Aborted
        {
            get { return aborted; }
            internal set { aborted = value; }
        }

        public int ErrorCount => Errors.Count;

        void MoveToNextError(object sender, EventArgs e)
        {
            // With 3 errors and Current at 2, 3 is not below 3, so the window closes instead of
            // moving. Closing in turn raises Finish through the Closed handler.
            if ((Current + 1) < Errors.Count)
            {
                Errors[Current].CollapseGroup();

                EInvoiceError NextError = Errors[++Current];

                NextError.SelectHostPanel();
                NextError.ExpandGroup();

                Host.PositionFetcher = NextError.GetPosition;
                Host.PositionWindow(true);

                DisplayErrorInfo(NextError);
            }
            else
            {
                SetMouseWheelLock?.Invoke(false);
                Host.Close();
            }
        }
        void MoveToPreviousError(object sender, EventArgs e)
        {
            // At the first error this does nothing, whereas stepping forward past the last error
            // closes the window.
            if ((Current - 1) >= 0)
            {
                Errors[Current].CollapseGroup();

                EInvoiceError NextError = Errors[--Current];

                NextError.SelectHostPanel();
                NextError.ExpandGroup();

                Host.PositionFetcher = NextError.GetPosition;
                Host.PositionWindow(true);

                DisplayErrorInfo(NextError);
            }
        }

        public void Add(EInvoiceError Error)
        {
            Errors.Add(Error);
        }

        public void Start()
        {
            // With no errors the host is closed at once, which still raises Finish, and no wheel
            // lock is taken.
            if (Errors.Count == 0)
            {
                Host.Close();
                return;
            }

            // Sorting has to happen before Errors[Current] is read, so the first error shown is
            // the one with the highest category and, within it, the lowest Order.
            Errors.Sort();

            EInvoiceError e = Errors[Current];

            e.SelectHostPanel();
            e.ExpandGroup();

            DisplayErrorInfo(e);

            SetMouseWheelLock?.Invoke(true);

            // The window is shown first, and only then is the position delegate set and applied.
            Host.Show();
            Host.PositionFetcher = e.GetPosition;
            Host.PositionWindow(true);
        }

        public void Cancel()
        {
            Aborted = true;
            SetMouseWheelLock?.Invoke(false);

            Host.Close();
        }

        public void RefreshWindowPosition()
        {
            Host.PositionWindow(true);
        }

        void DisplayErrorInfo(EInvoiceError Error)
        {
            Host.SetCategory(Error.Category);
            Host.SetType(Error.Type, Error.Name, Error.Content);
            // Progress is one-based: Current 0 of 5 errors shows as 1 of 5.
            Host.SetProgress(Current + 1, Errors.Count);
        }

        public Action<bool> SetMouseWheelLock { get; set; }
        void AbortOperation(object sender, EventArgs e)
        {
            Aborted = true;
        }

        /// <summary>
        /// Runs every time the host closes, so every way out of the walkthrough releases the wheel
        /// lock and notifies Finish subscribers.
        /// </summary>
        void RestoreFormPosition(object sender, EventArgs e)
        {
            SetMouseWheelLock?.Invoke(false);
            finishHandler(this, new EventArgs());
        }
    }
}
