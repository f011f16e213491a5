/*
 * Electronic invoice formats. The first four members have localized labels and take implicit
 * values 0 to 3. Every later member is pinned from 100 upward with no label, which keeps it out of
 * the 0 to 3 range. Pdf and PDF are separate members with values 111 and 112, since enum names are
 * case-sensitive.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.ProfileEditor
{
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
        // Formats that the setting cards name when they refuse one; the editor stores only the four above.
        ZUGFeRD = 100,
        ZUGFeRD_1_Facturx_1 = 101,
        XRechnung_2_3 = 102,
        XRechnung_3_0 = 103,
        ZUGFeRDXrechung = 104,
        ZUGFeRDFacturX = 105,
        Factur_X = 106,
        FeRD = 107,
        AutoDetect = 108,
        FormCalc = 109,
        NL = 110,
        Pdf = 111,
        PDF = 112,
        PNG = 113,
        JPEG = 114,
        None = 115,
        ePDF = 116,
        ePDF_X1A = 117,
        ePDF_X3 = 118,
        PDFOutputIntentCMYK = 119,
        IccPdfOutputIntentCMYKGenericWebcoatedSWOP2006Grade3Paper = 120,
        IccPdfOutputIntentCMYKGenericCMYKCoatedFOGRA39 = 121,
    };
}
