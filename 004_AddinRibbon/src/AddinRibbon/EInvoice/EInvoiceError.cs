/*
 * Walks the user through a list of e-invoice validation errors in a host window, one at a time.
 * EInvoiceErrorManager collects EInvoiceError entries through its constructor or Add. Start sorts
 * them and shows the first one, and the host's Previous and Next buttons then move a shared
 * Pointer through the list. For each error shown, the manager calls that error's delegates to
 * select its panel and expand its group, and it hands the error's position callback to the host.
 * Closing the host, from any path, releases the mouse-wheel lock and raises Finish.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AddinRibbon.EInvoice
{
    public class EInvoiceErrorManager
    {
        public event EventHandler Finish;

        /// <summary>
        /// Index into Errors of the error now displayed. It is changed only by the Next and
        /// Previous handlers.
        /// </summary>
        private int Pointer = 0;
        private List<EInvoiceError> Errors = null;
        private EInvoiceErrorHost ErrorHost = null;

        public EInvoiceErrorManager(EInvoiceErrorHost ErrorHost)
        {
            this.Finish = (e, a) => { };
            this.ErrorHost = ErrorHost;
            this.Errors = new List<EInvoiceError>();
            this.ErrorHost.PreviousErrorClick += this.ErrorHostLoadPrevious;
            this.ErrorHost.NextErrorClick += this.ErrorHostLoadNext;
            this.ErrorHost.AbortClick += (s, e) => Aborted = true;
            // This runs however the host closes: after the last Next, through Cancel, from Start
            // with an empty list, or when the user closes the window.
            this.ErrorHost.Closed += (s, e) => {
                this.SetMouseWheelLock?.Invoke(false);
                this.Finish.Invoke(this, new EventArgs());
            };
        }

        /// <summary>
        /// Replaces the empty list made by the chained constructor with the caller's list itself,
        /// so later Add and Sort calls act on that same list.
        /// </summary>
        public EInvoiceErrorManager(EInvoiceErrorHost ErrorHost, List<EInvoiceError> Errors) : this(ErrorHost)
        {
            this.Errors = Errors;
        }

        public bool Aborted { get; internal set; }

        public int ErrorCount { get { return Errors.Count; } }

        /// <summary>
        /// Collapses the current error's group before advancing and expanding the next one, so at
        /// most one group is left open. With 3 errors and Pointer at 2, 3 &lt; 3 fails and the host
        /// closes instead.
        /// </summary>
        private void ErrorHostLoadNext(object sender, EventArgs e)
        {
            if (Pointer + 1 < Errors.Count)
            {
                Errors[Pointer].CollapseGroup.Invoke();
                var Error = Errors[++Pointer];
                Error.SelectHostPanel.Invoke();
                Error.ExpandGroup.Invoke();
                ErrorHost.PositionFetcher = Error.GetPosition;
                ErrorHost.PositionWindow(true);
                SetData(Error);
            }
            else
            {
                SetMouseWheelLock?.Invoke(false);
                ErrorHost.Close();
            }
        }

        /// <summary>
        /// At index 0 this does nothing, so Previous never wraps around or closes the window.
        /// </summary>
        private void ErrorHostLoadPrevious(object sender, EventArgs e)
        {
            if (Pointer - 1 >= 0)
            {
                Errors[Pointer].CollapseGroup.Invoke();
                var Error = Errors[--Pointer];
                Error.SelectHostPanel.Invoke();
                Error.ExpandGroup.Invoke();
                ErrorHost.PositionFetcher = Error.GetPosition;
                ErrorHost.PositionWindow(true);
                SetData(Error);
            }
        }

        public void Add(EInvoiceError Error)
        {
            this.Errors.Add(Error);
        }

        public void Start()
        {
            if (this.Errors.Count == 0)
            {
                ErrorHost.Close();
                return;
            }

            // Sorting uses EInvoiceError.CompareTo, so errors appear grouped by category and then
            // by Order.
            this.Errors.Sort();
            var Error = this.Errors[this.Pointer];
            Error.SelectHostPanel.Invoke();
            Error.ExpandGroup.Invoke();
            SetData(Error);
            this.SetMouseWheelLock?.Invoke(true);
            this.ErrorHost.Show();
            this.ErrorHost.PositionFetcher = Error.GetPosition;
            this.ErrorHost.PositionWindow(true);
        }

        public void Cancel()
        {
            this.Aborted = true;
            this.SetMouseWheelLock?.Invoke(false);
            this.ErrorHost.Close();
        }

        public void RefreshWindowPosition()
        {
            this.ErrorHost.PositionWindow(true);
        }

        private void SetData(EInvoiceError Error)
        {
            ErrorHost.SetCategory(Error.Category);
            ErrorHost.SetType(Error.Type, Error.Name, Error.Content);
            // Progress is shown 1-based: Pointer 1 of 3 errors displays as 2 of 3.
            ErrorHost.SetProgress(Pointer + 1, Errors.Count);
        }

        /// <summary>
        /// Optional hook. It is called with true when Start shows the window and with false on
        /// every close path. When it is unset, the calls are skipped.
        /// </summary>
        public Action<bool> SetMouseWheelLock { get; set; }
    }

    public class EInvoiceError : IComparable<EInvoiceError>
    {
        public int Order { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }

        public EInvoiceErrorCategory Category { get; set; }

        public EInvoiceErrorType Type { get; set; }

        public string Content { get; set; }

        public EInvoiceErrorHost.BottomRightPosition GetPosition { get; set; }

        public Action ExpandGroup { get; set; }

        public Action CollapseGroup { get; set; }

        public Action SelectHostPanel { get; set; }

        /// <summary>
        /// Category is compared in reverse, so higher categories sort first, and Order breaks ties
        /// in ascending order. For example, this.Category 2 against Other.Category 1 gives
        /// 1.CompareTo(2) = -1, which puts this first. A null Other makes this greater, so nulls
        /// sort before all errors.
        /// </summary>
        public int CompareTo(EInvoiceError Other)
        {
            if (Other == null) return 1;
            int Result = Other.Category.CompareTo(this.Category);
            if (Result != 0) return Result;
            return Order.CompareTo(Other.Order);
        }
    }
}
