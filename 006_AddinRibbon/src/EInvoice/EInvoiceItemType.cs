/*
 * Classifies e-invoice items. None is -1, and the optional and mandatory kinds take 0 to 5.
 */
namespace AddinRibbon.EInvoice
{
    public enum EInvoiceItemType
    {
        None = -1,
        Optional = 0,
        Mandatory = 1,
        MandatoryDefaulted = 2,
        MandatoryAlternate = 3,
        OptionalDefaulted = 4,
        MandatoryDependend = 5
    }
}
