/*
 * Top-level output format kinds with localized labels. Implicit values run 0 to 3 in declaration
 * order, so StandardPDF is the default of an unset field.
 */
using BrewerUI.Localization;

namespace BrewerUI.ProfileEditor
{
    public enum ProfileFormat
    {
        [LocalizedDescription("ProfileFormatStandardPDF", typeof(ProfileFormat))]
        StandardPDF,
        [LocalizedDescription("ProfileFormatArchivingPDF", typeof(ProfileFormat))]
        ArchivingPDF,
        [LocalizedDescription("ProfileFormatInvoice", typeof(ProfileFormat))]
        Invoice,
        [LocalizedDescription("ProfileFormatImage", typeof(ProfileFormat))]
        Image
    }
}
