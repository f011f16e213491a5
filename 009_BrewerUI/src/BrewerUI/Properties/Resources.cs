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
    }
}
