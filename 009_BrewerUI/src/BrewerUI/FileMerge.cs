/*
 * A cover or footer document merged before or after the output (CoverFilesList, FooterFilesList):
 * a FileAdd entry.
 */
namespace BrewerUI
{
    public class FileMerge : FileAdd
    {
    }
}
