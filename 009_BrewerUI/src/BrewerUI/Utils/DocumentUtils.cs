using BrewerUI.EditorPages;
using System.Text.RegularExpressions;

namespace BrewerUI.Utils
{
    internal static class DocumentUtils
    {
        /// <summary>
        /// Replaces a short alphanumeric-looking extension with one chosen from the model's flags;
        /// names without a dot are left unchanged.
        /// </summary>
        public static void AdaptDocumentName(SettingsModel Model)
        {
            string FileName = Model.GetProperty(ala.bat.cc()).asString();

            int LastDot = FileName.LastIndexOf('.');

            if (LastDot != -1)
            {
                string FileNameWithoutExtension = FileName.Substring(0, LastDot);

                string Extension = FileName.Substring(LastDot + 1);

                // Only extensions of up to four characters are replaced, so a dot inside a longer
                // name part is kept.
                if (Extension.Length <= 4 && Regex.IsMatch(Extension, ala.bat.VA()))
                {
                    // Checked first, so this flag wins over the invoice setting.
                    if (Model.GetProperty(ala.bat.CE()).asBool())
                    {
                        Model.SetProperty(ala.bat.cc(), FileNameWithoutExtension + ala.bat.BP());
                    }
                    else if (Model.GetProperty(ala.bat.Ce()).asBool() && (Model.GetProperty(ala.bat.Cn()).asEnum<InvoiceType>() == InvoiceType.xrechnung || Model.GetProperty(ala.bat.Cn()).asEnum<InvoiceType>() == InvoiceType.facturx || Model.GetProperty(ala.bat.Cn()).asEnum<InvoiceType>() == InvoiceType.fatturapa))
                    {
                        // Only the three listed invoice types get this extension; other invoice
                        // types fall through to the default.
                        Model.SetProperty(ala.bat.cc(), FileNameWithoutExtension + ala.bat.cd());
                    }
                    else
                    {
                        Model.SetProperty(ala.bat.cc(), FileNameWithoutExtension + ala.bat.BM());
                    }
                }
            }
        }
    }
}
