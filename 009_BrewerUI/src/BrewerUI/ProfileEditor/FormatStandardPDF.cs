/*
 * Standard PDF version choices with localized labels, numbered newest first: PDF20 is 0 and PDF14
 * is 4. StandardPDFFormat shares the labels but numbers oldest first, so the same integer means
 * different versions in the two enums, e.g. 0 is PDF 2.0 here and PDF 1.4 there.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.ProfileEditor
{
    public enum FormatStandardPDF
    { 
        [LocalizedDescription("ProfileSavingStdFormatPDF20", typeof(FormatStandardPDF))]
        PDF20 = 0,
        [LocalizedDescription("ProfileSavingStdFormatPDF17", typeof(FormatStandardPDF))]
        PDF17 = 1,
        [LocalizedDescription("ProfileSavingStdFormatPDF16", typeof(FormatStandardPDF))]
        PDF16 = 2,
        [LocalizedDescription("ProfileSavingStdFormatPDF15", typeof(FormatStandardPDF))]
        PDF15 = 3,
        [LocalizedDescription("ProfileSavingStdFormatPDF14", typeof(FormatStandardPDF))]
        PDF14 = 4,
        // Formats that the setting cards name when they refuse one.
        PDF_1_7EL3 = 100,
        /// <summary>
        /// Like PDF_1_7EL3, this member has no LocalizedDescription and lies outside the 0 to 4
        /// range.
        /// </summary>
        BestCompatibility = 101,
    }
}
