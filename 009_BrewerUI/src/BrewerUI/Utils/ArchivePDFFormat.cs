/*
 * Archive PDF/A formats for the profile, with localized labels and explicit values from 0 to 7;
 * each trailing comment names a constant for that value. Members, labels and numbers line up one
 * to one with FormatArchivingPDF, and the names differ only in the case of the last letter, e.g.
 * PDFA3u here and PDFA3U there, both 4. An unset field holds PDFA1b.
 */
using BrewerUI.Localization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BrewerUI.Utils
{
    public enum ArchivePDFFormat
    {
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA1b", typeof(ArchivePDFFormat))]
        PDFA1b = 0,  // ARCHIVE_FORMAT_PDFA1b
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA2b", typeof(ArchivePDFFormat))]
        PDFA2b = 1,  // ARCHIVE_FORMAT_PDFA2b
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA2u", typeof(ArchivePDFFormat))]
        PDFA2u = 2,  // ARCHIVE_FORMAT_PDFA2u
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA3b", typeof(ArchivePDFFormat))]
        PDFA3b = 3,  // ARCHIVE_FORMAT_PDFA3b
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA3u", typeof(ArchivePDFFormat))]
        PDFA3u = 4,  // ARCHIVE_FORMAT_PDFA3u
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA4", typeof(ArchivePDFFormat))]
        PDFA4 = 5,  // ARCHIVE_FORMAT_PDFA4
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA4e", typeof(ArchivePDFFormat))]
        PDFA4e = 6,  // ARCHIVE_FORMAT_PDFA4e
        [LocalizedDescription("ProfileSavingArchiveFormatPDFA4f", typeof(ArchivePDFFormat))]
        PDFA4f = 7  // ARCHIVE_FORMAT_PDFA4f
    };
}
