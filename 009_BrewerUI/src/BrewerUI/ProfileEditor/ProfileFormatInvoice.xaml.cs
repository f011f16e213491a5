using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.ProfileEditor
{
    /// <summary>
    /// Implicit values from zero in declaration order; reordering changes stored numbers.
    /// </summary>
    public enum FormatInvoice
    {
        [LocalizedDescription("ProfileEInvoiceXRechnung", typeof(FormatInvoice))]
        Xrechnung,
        [LocalizedDescription("ProfileEInvoiceZUGFeRD", typeof(FormatInvoice))]
        Zugferd,
        [LocalizedDescription("ProfileEInvoiceFatturaPA", typeof(FormatInvoice))]
        Fatturapa,
        [LocalizedDescription("ProfileEInvoiceFACTURX", typeof(FormatInvoice))]
        Facturx,
    };
}
