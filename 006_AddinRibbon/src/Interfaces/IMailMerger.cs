using System.Resources;

namespace AddinRibbon.Interfaces
{
    /// <summary>
    /// Class for handling Mail Merges.
    /// </summary>
    public interface IMailMerger
    {
        /// <summary>
        /// Check if the document is ready for a PDF generation with form fields. (Mail Merge only used in Word).
        /// </summary>
        /// <returns>True if the document is ready.</returns>
        bool IsMailMergeReady();
        /// <summary>
        /// Executes the Mail Merge.
        /// </summary>
        void CustomMailMerge(ResourceManager Manager);
    }
}
