using BrewerUI.Localization;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Members count up from zero and do not carry their numeric code; TypeCode31 is 3, not 31, so
    /// the code must be mapped separately.
    /// </summary>
    public enum PaymentTypeCodes
    {
        #region Payment type code "checks" (10, 20, 30 and 31)
        /// <summary>
        /// Code "10": cash
        /// </summary>
        [LocalizedDescription("PaymentTypeCode10", typeof(PaymentTypeCodes))]
        TypeCode10,     // cash

        /// <summary>
        /// Code "20": cheque
        /// </summary>
        [LocalizedDescription("PaymentTypeCode20", typeof(PaymentTypeCodes))]
        TypeCode20,     // cheque

        /// <summary>
        /// Code "30": bank transfer
        /// </summary>
        [LocalizedDescription("PaymentTypeCode30", typeof(PaymentTypeCodes))]
        TypeCode30,     // bank transfer

        /// <summary>
        /// Code "31": central bank clearing
        /// </summary>
        [LocalizedDescription("PaymentTypeCode31", typeof(PaymentTypeCodes))]
        TypeCode31,     // central bank clearing
        #endregion

        #region Payment type code "credits" (42, 48 and 49)
        /// <summary>
        /// Code "42": bank account
        /// </summary>
        [LocalizedDescription("PaymentTypeCode42", typeof(PaymentTypeCodes))]
        TypeCode42,     // bank account

        /// <summary>
        /// Code "48": credit card
        /// </summary>
        [LocalizedDescription("PaymentTypeCode48", typeof(PaymentTypeCodes))]
        TypeCode48,     // credit card

        /// <summary>
        /// Code "49": direct debit
        /// </summary>
        [LocalizedDescription("PaymentTypeCode49", typeof(PaymentTypeCodes))]
        TypeCode49,     // direct debit
        #endregion

        #region Payment type code "other" (57, 58, 59 and 97)
        /// <summary>
        /// Code "57": standing agreement
        /// </summary>
        [LocalizedDescription("PaymentTypeCode57", typeof(PaymentTypeCodes))]
        TypeCode57,     // standing agreement

        /// <summary>
        /// Code "58": SEPA-credit transfer
        /// </summary>
        [LocalizedDescription("PaymentTypeCode58", typeof(PaymentTypeCodes))]
        TypeCode58,     // SEPA-Credit transfer

        /// <summary>
        /// Code "59": SEPA direct debit
        /// </summary>
        [LocalizedDescription("PaymentTypeCode59", typeof(PaymentTypeCodes))]
        TypeCode59,     // SEPA direct debit

        /// <summary>
        /// Code "97": clearing between payee and payer
        /// </summary>
        [LocalizedDescription("PaymentTypeCode97", typeof(PaymentTypeCodes))]
        TypeCode97,     // clearing between payee and payer
        #endregion
    }

}
