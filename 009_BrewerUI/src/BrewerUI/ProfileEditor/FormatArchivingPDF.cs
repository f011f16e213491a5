/*
 * Archive PDF/A format choices for the profile editor, each with a localized label and an explicit
 * value from 0 (PDFA1B) to 7 (PDFA4F). ArchivePDFFormat uses the same labels and the same numbers,
 * so a cast between the two enums maps each member to its counterpart. That holds only while both
 * keep their values aligned; renumbering either one alone breaks the match.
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
    public enum FormatArchivingPDF
    { 
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA1b", typeof(FormatArchivingPDF))]
        PDFA1B = 0,
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA2b", typeof(FormatArchivingPDF))]
        PDFA2B = 1,
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA2u", typeof(FormatArchivingPDF))]
        PDFA2U = 2,
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA3b", typeof(FormatArchivingPDF))]
        PDFA3B = 3,
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA3u", typeof(FormatArchivingPDF))]
        PDFA3U = 4,
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA4", typeof(FormatArchivingPDF))]
        PDFA4 = 5,
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA4e", typeof(FormatArchivingPDF))]
        PDFA4E = 6,
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA4f", typeof(FormatArchivingPDF))]
        PDFA4F = 7
    };
}
