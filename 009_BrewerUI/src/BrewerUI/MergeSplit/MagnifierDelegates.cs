/*
 * Magnifier callbacks: get a new preview page from the current one, and report closing.
 */
namespace BrewerUI.MergeSplit
{
    public delegate PageToMerge MagnifierNewPreview(PageToMerge Current);
    public delegate void MagnifierClosed();

}
