namespace AddinRibbon.Interfaces
{
    /// <summary>
    /// Explicit values pin each effect to a fixed number, so reordering the members does not change
    /// the stored effects.
    /// </summary>
    public enum TransitionEffect
    {
        Dissolve = 0,
        Fade = 1,
        Cover = 2,
        Uncover = 3
    }

    /// <summary>
    /// Class for handling the PowerPoint Hybrid PDF handling.
    /// </summary>
    public interface IPowerPointAddIn
    {
        /// <summary>
        /// Gets the starting page of the document.
        /// </summary>
        /// <returns>The starting page number as a string.</returns>
        string GetStartingPage();
        /// <summary>
        /// Returns the slide transitions as a string.
        /// </summary>
        string GetTransitions();
        /// <summary>
        /// Gets the Rich Media files path as string.
        /// </summary>
        /// <param name="TempPath">The temporary folder where the Rich media is extracted.</param>
        /// <returns>The Rich Media file names in CSV format.</returns>
        string GetRichMedia(string TempPath);
        /// <summary>
        /// Extracts the Rich media files to a folder.
        /// </summary>
        /// <param name="TempPath">The folder where the media is to be exported.</param>
        void ExtractPptMedia(string TempPath);
        /// <summary>
        /// Gets all the references of rich media in the PowerPoint slides in CSV format as string.
        /// </summary>
        /// <param name="TempPath">The folder where the media is to be exported.</param>
        /// <returns>The references found as a CSV string.</returns>
        string LoopThroughRichMedia(string TempPath);
    }
}
