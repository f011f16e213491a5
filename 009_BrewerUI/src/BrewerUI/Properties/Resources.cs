/*
 * The string resources of BrewerUI (Resources.resx beside this file): the localized texts that
 * LocalizationManager looks up by key, and the few that the code reads by name.
 */
using System.Globalization;
using System.Resources;

namespace BrewerUI.Properties
{
    internal class Resources
    {
        private static ResourceManager InternalResourceManager;

        internal static ResourceManager ResourceManager =>
            InternalResourceManager ?? (InternalResourceManager = new ResourceManager("BrewerUI.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string SolutionsWebsiteUrl => ResourceManager.GetString(nameof(SolutionsWebsiteUrl), Culture);
        internal static string EInvoiceWeb => ResourceManager.GetString(nameof(EInvoiceWeb), Culture);
        internal static string Invoice_PDF => ResourceManager.GetString(nameof(Invoice_PDF), Culture);
        internal static string Strings_Images_PDF_compress_blank => ResourceManager.GetString(nameof(Strings_Images_PDF_compress_blank), Culture);
        internal static string OpenPageHintDefault => ResourceManager.GetString(nameof(OpenPageHintDefault), Culture);
        internal static string OpenPageHintExpression => ResourceManager.GetString(nameof(OpenPageHintExpression), Culture);
        internal static string PopUpEncryptionHeadline => ResourceManager.GetString(nameof(PopUpEncryptionHeadline), Culture);
        internal static string PopUpEncryptionMessage => ResourceManager.GetString(nameof(PopUpEncryptionMessage), Culture);
        internal static string ProfileBookmarksHint => ResourceManager.GetString(nameof(ProfileBookmarksHint), Culture);
        internal static string ProfileEncyptionHint => ResourceManager.GetString(nameof(ProfileEncyptionHint), Culture);
        internal static string eInvoiceFacturXMarkupWeb => ResourceManager.GetString(nameof(eInvoiceFacturXMarkupWeb), Culture);
        internal static string eInvoiceFatturaPAMarkupWeb => ResourceManager.GetString(nameof(eInvoiceFatturaPAMarkupWeb), Culture);
        internal static string hintCertificate => ResourceManager.GetString(nameof(hintCertificate), Culture);
        internal static string Strings_Images_PDF_compress_normal => ResourceManager.GetString(nameof(Strings_Images_PDF_compress_normal), Culture);
        internal static string Strings_Images_PDF_compress_highest => ResourceManager.GetString(nameof(Strings_Images_PDF_compress_highest), Culture);
        internal static string Strings_Images_PDF_compress_better => ResourceManager.GetString(nameof(Strings_Images_PDF_compress_better), Culture);
        internal static string Strings_Images_PDF_compress_ZIP => ResourceManager.GetString(nameof(Strings_Images_PDF_compress_ZIP), Culture);
        internal static string SaveBeforeExitDialogHeader => ResourceManager.GetString(nameof(SaveBeforeExitDialogHeader), Culture);
        internal static string HelpFile => ResourceManager.GetString(nameof(HelpFile), Culture);
        internal static string OpenMessageBoxImage => ResourceManager.GetString(nameof(OpenMessageBoxImage), Culture);
        internal static string ButtonSaveChanges => ResourceManager.GetString(nameof(ButtonSaveChanges), Culture);
        internal static string AfterWorkSubtitle => ResourceManager.GetString(nameof(AfterWorkSubtitle), Culture);
        internal static string SaveChangesText => ResourceManager.GetString(nameof(SaveChangesText), Culture);
        internal static string SaveChangesTitle => ResourceManager.GetString(nameof(SaveChangesTitle), Culture);
        internal static string SaveFileDialogTitle => ResourceManager.GetString(nameof(SaveFileDialogTitle), Culture);
        internal static string SaveBeforeExitDialogSavePdf => ResourceManager.GetString(nameof(SaveBeforeExitDialogSavePdf), Culture);
    }
}
