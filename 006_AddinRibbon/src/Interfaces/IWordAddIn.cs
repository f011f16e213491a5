namespace AddinRibbon.Interfaces
{
    /// <summary>
    /// Class for Word Addins.
    /// </summary>
    public interface IWordAddIn : IEInvoiceAddIn, IMailMerger, IFormFieldsHandler
    {

        /// <summary>
        /// Checks if the the PDF Addin ribbon is operational.
        /// </summary>
        /// <returns></returns>
        bool IsRibbonOperative();
    }
}
