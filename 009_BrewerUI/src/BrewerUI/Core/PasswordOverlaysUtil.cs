using System.IO;
using System.Threading.Tasks;
using Alvavex.UI.Neo;
using Alvavex.Wrappers;
using BrewerUI.Localization;

namespace BrewerUI.Utils
{
    /// <summary>
    /// Opens a document with the PDF toolbox, asking for its password on the host window's overlay
    /// while the document is encrypted.
    /// </summary>
    public static class PasswordOverlaysUtil
    {
        /// <summary>
        /// Job is null when the document cannot be opened or the user gives up; UIRequired says
        /// that a password is needed but there is no window to ask on.
        /// </summary>
        public struct DocumentResult : System.IDisposable
        {
            public AlvavexPdfToolbox2 Job;
            public string Password;
            public bool UIRequired;

            public void Dispose()
            {
                Job?.Dispose();
            }
        }

        public static async Task<DocumentResult> CreateDocumentJob(WindowNeo Host, string File)
        {
            string Company = PdfLicenseUtils.GetLicenseCompany();
            string Key = PdfLicenseUtils.GetLicenseKey();
            try
            {
                if (!AlvavexPdfToolbox2.TestFileEncrypted(File, Company, Key))
                {
                    return new DocumentResult { Job = new AlvavexPdfToolbox2(File, Company, Key, "", true), Password = "" };
                }
                if (Host == null)
                {
                    return new DocumentResult { UIRequired = true };
                }
                while (true)
                {
                    DialogOverlayPasswordResult Answer = await DialogOverlay.ShowPasswordInput(Host, Path.GetFileName(File),
                        (string)PublicVoidProxyElements.Peek("EnterDocumentPassword"), (string)PublicVoidProxyElements.Peek("GlobalOk"), (string)PublicVoidProxyElements.Peek("GlobalCancel"));
                    if (Answer.OverlayResult != DialogOverlayResult.Button1)
                    {
                        return default;
                    }
                    if (AlvavexPdfToolbox2.TestFilePassword(File, Answer.Password, Company, Key))
                    {
                        return new DocumentResult { Job = new AlvavexPdfToolbox2(File, Company, Key, Answer.Password, true), Password = Answer.Password };
                    }
                }
            }
            catch (System.Exception Ex)
            {
                QuickLogger.LogError("The document " + File + " cannot be opened: " + Ex.Message);
                return default;
            }
        }
    }
}
