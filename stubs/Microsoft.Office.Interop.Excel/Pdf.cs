// Stand-in for Excel's PDF export (ExportAsFixedFormat): no renderer here. Writes a minimal valid
// PDF, one page per exported range, with the displayed text of its cells row by row.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
	internal static class Pdf
	{
		public static void Write(string path, IEnumerable<Range> pages)
		{
			List<string> contents = pages.Select(Content).ToList();
			List<string> objects = new List<string>
			{
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [" + string.Join(" ", contents.Select((c, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + contents.Count + " >>",
				"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
			};
			foreach (string content in contents)
			{
				objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
				objects.Add("<< /Length " + Encoding.ASCII.GetByteCount(content) + " >>\nstream\n" + content + "\nendstream");
			}

			StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
			List<int> offsets = new List<int>();
			for (int i = 0; i < objects.Count; i++)
			{
				offsets.Add(pdf.Length);
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			int xref = pdf.Length;
			pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (int offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
			pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
		}

		private static string Content(Range range)
		{
			StringBuilder text = new StringBuilder("BT /F1 10 Tf 40 800 Td 14 TL\n");
			foreach (var row in range.CellList().GroupBy(c => c.Item1))
			{
				string line = string.Join("  ", row.Select(c => Range.Format(range.Sheet.Cell(c.Item1, c.Item2, false)?.Value)).Where(t => t.Length > 0));
				if (line.Length == 0) continue;
				text.Append('(').Append(Escape(line)).Append(") Tj T*\n");
			}
			return text.Append("ET").ToString();
		}

		private static string Escape(string text)
		{
			StringBuilder escaped = new StringBuilder();
			foreach (char c in text)
			{
				if (c == '(' || c == ')' || c == '\\') escaped.Append('\\').Append(c);
				else escaped.Append(c < 32 || c > 126 ? '?' : c);
			}
			return escaped.ToString();
		}
	}
}
