/*
 * Contract for resetting the e-invoice pane, reading its format, ending the workflow and reporting
 * errors with a retry.
 */
using System;

namespace AddinRibbon.Interfaces
{
    public interface IEInvoiceAddIn
    {
        void InitPane();
        EInvoiceFormat GetCurrentEInvoiceFormat();
        void StopEInvoiceWorkflow();
        void ReportEInvoiceErrors(Action ReattemptCallback, string ErrorJson);
    }
}
