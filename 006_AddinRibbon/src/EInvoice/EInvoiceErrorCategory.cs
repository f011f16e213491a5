/*
 * Ranks an e-invoice problem as a Warning (0) or an Error (1).
 */
namespace AddinRibbon.EInvoice
{
    public enum EInvoiceErrorCategory
    {
        Warning = 0,
        Error = 1
    }
}
