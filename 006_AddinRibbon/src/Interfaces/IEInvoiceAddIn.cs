using AddinRibbon.BrewerSettings;
using AddinRibbon.EInvoice;
using System;

namespace AddinRibbon.Interfaces
{
    /// <summary>
    /// Members are declared out of numeric order, so ZUGFeRD23Extended is 11 and XRechnung231 is 9.
    /// The values, not the positions, are what gets stored and compared, so a new format must take
    /// an unused number and no existing value may be changed.
    /// </summary>
    public enum EInvoiceFormat
    {
        /// <summary>
        /// Each Description attribute holds the display text for its format. Renaming a member
        /// leaves the shown label unchanged, and editing the label leaves the stored value
        /// unchanged.
        /// </summary>
        [System.ComponentModel.Description("ZUGFeRD 1.0 Basic")]
        ZUGFeRD10Basic = 0,
        [System.ComponentModel.Description("ZUGFeRD 1.0 Comfort")]
        ZUGFeRD10Comfort = 1,
        [System.ComponentModel.Description("ZUGFeRD 2.3 Basic")]
        ZUGFeRD23Basic = 2,
        [System.ComponentModel.Description("ZUGFeRD 2.3 Comfort")]
        ZUGFeRD23Comfort = 3,
        [System.ComponentModel.Description("ZUGFeRD 2.3 Extended")]
        ZUGFeRD23Extended = 11,
        /// <summary>
        /// XRechnung members sit between 4 and 10 and are not contiguous, so code must not treat a
        /// numeric range as "all XRechnung".
        /// </summary>
        [System.ComponentModel.Description("XRechnung 2.0")]
        XRechnung200 = 4,
        [System.ComponentModel.Description("XRechnung 2.2")]
        XRechnung220 = 5,
        [System.ComponentModel.Description("XRechnung 2.3.1")]
        XRechnung231 = 9,
        [System.ComponentModel.Description("XRechnung 3.0.2")]
        XRechnung302 = 10,
        /// <summary>
        /// Factur-X members take 6 and 7, between the XRechnung values, so ordering by value does
        /// not group formats by family.
        /// </summary>
        [System.ComponentModel.Description("Factur-X 1.0.5 Basic")]
        FacturXBasic = 6,
        [System.ComponentModel.Description("Factur-X 1.0.5 Comfort")]
        FacturXComfort = 7,
        /// <summary>
        /// FatturaPA is the only member whose label carries no version.
        /// </summary>
        [System.ComponentModel.Description("FatturaPA")]
        FatturaPA = 8,
        [System.ComponentModel.Description("XRechnung 1.2")]
        XRechnung120 = 12,
        [System.ComponentModel.Description("XRechnung 1.3")]
        XRechnung130 = 13
    }

    /// <summary>
    /// Class for EInvoice Addins
    /// </summary>
    public interface IEInvoiceAddIn
    {
        /// <summary>
        /// Check if the all the EInvoice requirements are met to enable the EInvoice geneartion of the document.
        /// </summary>
        /// <returns>True if all requisites are met.</returns>
        bool IsInvoiceReady();
        /// <summary>
        /// Get the current visibility of the EInvoice pane.
        /// </summary>
        /// <returns>True if visible, false otherwise.</returns>
        bool GetEInvoicePaneVisibility();
        /// <summary>
        /// Toggle the visibility of the EInvoice side pane.
        /// </summary>
        void ToggleEInvoicePaneView();
        /// <summary>
        /// Sets the EInvoice pane view.
        /// </summary>
        /// <param name="State">The visibility state</param>
        void SetEInvoicePaneVisibility(bool State);
        /// <summary>
        /// Navigate to the example of an EInvoice format.
        /// </summary>
        /// <param name="Format">The format to navigate to.</param>
        void NavigateToEInvoiceExample(EInvoiceFormat Format);
        /// <summary>
        /// Sets the current EInvoice format.
        /// </summary>
        /// <param name="Format">The format to set</param>
        /// <param name="Hwnd">The window handle</param>
        /// <param name="wb">The workbook name.</param>
        /// <param name="sh">The sheet name</param>
        void SetCurrentEInvoiceFormat(EInvoiceFormat Format, int Hwnd = 0, string wb = null, string sh = null);
        /// <summary>
        /// Check if the EInvoice wizard task pane is cofigured, running and visible.
        /// </summary>
        /// <returns>True if all condition are met, false otherwise.</returns>
        bool IsWizardActive();
        /// <summary>
        /// If the EInvoice wizard is active cancel its form.
        /// </summary>
        void CancelWizard();
        /// <summary>
        /// Stop the EInvoice workflow and deactivate the EInvoice pane.
        /// </summary>
        void StopEInvoiceWorkflow();
        /// <summary>
        /// Report the errors of the EInvoice wizard.
        /// </summary>
        /// <param name="ReAttempt">The Action to validate once data is corrected.</param>
        /// <param name="Array">The errors in JSON format.</param>
        void ReportEInvoiceErrors(Action ReAttempt, string Array);
        /// <summary>
        /// Get the current EInvoice format.
        /// </summary>
        /// <returns>The format enum that represents the current selected format.</returns>
        EInvoiceFormat GetCurrentEInvoiceFormat();
        /// <summary>
        /// Initializes the EInvoice side pane if needed.
        /// </summary>
        void InitPane();

    }
}
