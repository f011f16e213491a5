/*
 * Steps the user through validation errors one at a time in an error host window. Start sorts the
 * errors by Order and shows the first. The host's previous and next buttons move an index through
 * the list, collapsing the old error's group, expanding and selecting the new one, and
 * repositioning the window beside it. Finish is raised only from the host's Closed event.
 */
using System;
using System.Collections.Generic;

namespace AddinRibbon {
    /// <summary>
    /// Manages multiple errors at the same time and informs about those with EInvoiceHost
    /// </summary>
    public class EInvoiceErrorManager {
        public event EventHandler Finish = (e, a) => { };
        /// <summary>
        /// This is the index of the error currently shown. Start resets it to the first error.
        /// </summary>
        private int Pointer = 0;
        private List<EInvoiceError> Errors;
        private EInvoiceErrorHost ErrorHost;

        public EInvoiceErrorManager(EInvoiceErrorHost ErrorHost) {
            this.ErrorHost = ErrorHost;
            Errors = new List<EInvoiceError>();

            ErrorHost.PreviousErrorClick += ErrorHostLoadPrevious;
            ErrorHost.NextErrorClick += ErrorHostLoadNext;
            ErrorHost.AbortClick += (s, e) => {
                Aborted = true;
            };
            ErrorHost.Closed += (s, e) => {
                Finish(this, new EventArgs());
            };
        }

        /// <summary>
        /// This keeps the caller's list itself, so Add and the sort in Start change that list.
        /// </summary>
        public EInvoiceErrorManager(EInvoiceErrorHost ErrorHost, List<EInvoiceError> Errors) : this(ErrorHost) {
            this.Errors = Errors;
        }

        public bool Aborted { get; internal set; }
        public int ErrorCount { get => Errors.Count; }

        private void ErrorHostLoadNext(object sender, EventArgs e) {
            // Past the last error the host is closed instead of wrapping around.
            if (Pointer + 1 < Errors.Count) {
                Errors[Pointer].CollapseGroup();
                var Error = Errors[++Pointer];
                Error.SelectHostPanel();
                Error.ExpandGroup();
                ErrorHost.PositionFetcher = Error.GetPosition;
                ErrorHost.PositionWindow(true);
                SetData(Error);
            } else {
                ErrorHost.Close();
            }
        }

        private void ErrorHostLoadPrevious(object sender, EventArgs e) {
            // At the first error this does nothing.
            if (Pointer - 1 >= 0) {
                Errors[Pointer].CollapseGroup();
                var Error = Errors[--Pointer];
                Error.SelectHostPanel();
                Error.ExpandGroup();
                ErrorHost.PositionFetcher = Error.GetPosition;
                ErrorHost.PositionWindow(true);
                SetData(Error);
            }
        }

        public void Add(EInvoiceError Error) {
            Errors.Add(Error);
        }

        public void Start() {
            if (Errors.Count == 0) {
                ErrorHost.Close();
                return;
            }

            // Sorting happens here, so errors added in any order are shown by Order.
            Errors.Sort();
            Pointer = 0;

            var Error = Errors[Pointer];
            Error.SelectHostPanel();
            Error.ExpandGroup();
            SetData(Error);
            // The host is shown before it is positioned. The position fetcher is replaced on every
            // move so that the window follows the current error.
            ErrorHost.Show();

            ErrorHost.PositionFetcher = Error.GetPosition;
            ErrorHost.PositionWindow(true);
        }

        /// <summary>
        /// Interrupts the checking process
        /// </summary>
        public void Cancel() {
            Aborted = true;
            ErrorHost.Close();
        }

        public void RefreshWindowPosition() {
            ErrorHost.PositionWindow(true);
        }

        private void SetData(EInvoiceError Error) {
            ErrorHost.SetCategory(Error.Category);
            ErrorHost.SetType(Error.Type, Error.Name, Error.Content);
            // Progress is 1-based, so the third of five errors shows as 3 of 5.
            ErrorHost.SetProgress(Pointer + 1, Errors.Count);
        }
    }
}
