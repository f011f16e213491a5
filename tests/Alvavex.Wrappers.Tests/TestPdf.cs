using System;
using System.IO;
using System.Text;

namespace Alvavex.Wrappers.Tests
{
    /// <summary>Writes small PDF files with a given number of pages into a fresh temporary folder.</summary>
    public sealed class TestPdf : IDisposable
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "wrappers-" + Guid.NewGuid().ToString("N"));

        public TestPdf() { Directory.CreateDirectory(Folder); }

        public string Write(string name, int pages)
        {
            var pdf = new StringBuilder("%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n");
            pdf.Append("2 0 obj << /Type /Pages /Count ").Append(pages).Append(" >> endobj\n");
            for (int i = 0; i < pages; i++)
                pdf.Append(i + 3).Append(" 0 obj << /Type /Page /Parent 2 0 R >> endobj\n");
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, pdf.Append("%%EOF\n").ToString());
            return path;
        }

        public void Dispose() { Directory.Delete(Folder, true); }
    }
}
