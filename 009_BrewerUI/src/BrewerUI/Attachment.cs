/*
 * A file embedded in the PDF (the profile's EmbeddedFilesList): a FileAdd entry that also tells
 * whether its file is still there.
 */
namespace BrewerUI
{
    public class Attachment : FileAdd
    {
        public Attachment()
        {
        }

        public Attachment(string File) : base(File)
        {
        }

        public bool Exists => System.IO.File.Exists(File);
    }
}
