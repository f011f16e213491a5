/*
 * PDF target versions, grouped in numeric ranges by family. Most plain versions follow major * 10
 * + minor, e.g. PDF1_6 is 16 and PDF2_0 is 20, while the 1.7 extension levels take 18 and 19 and
 * PDF_AUTOMATIC takes 21. PDF/A levels take 100 to 110, with PDFA_AUTOMATIC at 111, and PDFUA is
 * 200. A range test such as value >= 100 && value < 200 therefore picks out the PDF/A members.
 */
using BrewerUI.Localization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BrewerUI.Utils
{
    public enum PdfVersion
    {
        PDF1_3 = 13,  // PDF_VERSION_13
        PDF1_4 = 14,  // PDF_VERSION_14
        PDF1_5 = 15,  // PDF_VERSION_15
        PDF1_6 = 16,  // PDF_VERSION_16
        PDF1_7 = 17,  // PDF_VERSION_17
        PDF1_7EL3 = 18,  // PDF_VERSION_17EL3
        PDF1_7EL8 = 19,  // PDF_VERSION_17EL8
        PDF2_0 = 20,  // PDF_VERSION_20

        PDF_AUTOMATIC = 21,

        PDFA_1A = 100,  // PDFA_VERSION_1A
        PDFA_1B = 101,  // PDFA_VERSION_1B
        PDFA_2A = 102,  // PDFA_VERSION_2A
        PDFA_2B = 103,  // PDFA_VERSION_2B
        PDFA_2U = 104,  // PDFA_VERSION_2U
        PDFA_3A = 105,  // PDFA_VERSION_3A
        PDFA_3B = 106,  // PDFA_VERSION_3B
        PDFA_3U = 107,  // PDFA_VERSION_3U
        PDFA_4 = 108,  // PDFA_VERSION_4
        PDFA_4E = 109,  // PDFA_VERSION_4E
        PDFA_4F = 110,  // PDFA_VERSION_4F

        PDFA_AUTOMATIC = 111,

        PDFUA = 200,  // PDFUA_VERSION
    }
}
