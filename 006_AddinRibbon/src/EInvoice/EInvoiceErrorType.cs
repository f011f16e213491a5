/*
 * Names the kinds of e-invoice validation problem, each with an explicit code from 0 to 12.
 */
namespace AddinRibbon.EInvoice
{
    public enum EInvoiceErrorType
    {
        InvalidDate = 0,
        InvalidMoney = 1,
        InvalidTaxPercent = 2,
        InvalidPostCode = 3,
        InvalidCountry = 4,
        InvalidTaxCode = 5,
        InvalidIBAN = 6,
        InvalidBIC = 7,
        InvalidLineAmount = 8,
        NotMarked = 9,
        NotMarkedDefaulted = 10,
        XRechnung_BRDE13 = 11,
        /// <summary>
        /// Unknown has the highest code, 12, after all the specific kinds.
        /// </summary>
        Unknown = 12
    }
}
