/*
 * Standard PDF output versions with localized labels, numbered oldest first from PDF14 at 0 to
 * PDF20 at 4. FormatStandardPDF shares the labels but numbers newest first, so PDF17 is 3 here and
 * 1 there. An integer cast between the two enums changes the version.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.Utils
{
    public enum StandardPDFFormat
    {
        [LocalizedDescription("ProfileSavingStdFormatPDF14", typeof(StandardPDFFormat))]
        PDF14 = 0,  // OUTPUT_PDF_14
        [LocalizedDescription("ProfileSavingStdFormatPDF15", typeof(StandardPDFFormat))]
        PDF15 = 1,  // OUTPUT_PDF_15
        [LocalizedDescription("ProfileSavingStdFormatPDF16", typeof(StandardPDFFormat))]
        PDF16 = 2,  // OUTPUT_PDF_16
        [LocalizedDescription("ProfileSavingStdFormatPDF17", typeof(StandardPDFFormat))]
        PDF17 = 3,  // OUTPUT_PDF_17
        [LocalizedDescription("ProfileSavingStdFormatPDF20", typeof(StandardPDFFormat))]
        PDF20 = 4,  // OUTPUT_PDF_20
    }
}
