// Part of the Word stand-in: the PDF that ExportAsFixedFormat writes. No renderer: one page per
// page of the stand-in's layout, each paragraph's text as one line in Helvetica.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
	internal static class MinimalPdf
	{
		public static void Write(string Path, Document D)
		{
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
			int Pages = D.PageCount;
			var Streams = new List<string>();
			for (int Page = 1; Page <= Pages; Page++)
			{
				var Content = new StringBuilder("BT /F1 11 Tf\n");
				for (int i = 0; i < D.Paras.Count; i++)
				{
					if (D.LineOf(i) / Document.LinesPerPage + 1 != Page) continue;
					float Y = D.PageSetup.PageHeight - D.VerticalOf(D.ParaStart(i)) - 11;
					string Text = new string(D.Paras[i].Text.Select(C => C < 32 || C > 126 ? ' ' : C).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
					Content.Append($"1 0 0 1 {D.PageSetup.LeftMargin} {Y:0.##} Tm ({Text}) Tj\n".Replace(',', '.'));
				}
				Content.Append("ET");
				Streams.Add(Content.ToString());
			}

			var Objects = new List<string>
			{
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, Pages).Select(i => (4 + 2 * i) + " 0 R")) + "] /Count " + Pages + " >>",
				"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
			};
			for (int i = 0; i < Pages; i++)
			{
				Objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {D.PageSetup.PageWidth:0} {D.PageSetup.PageHeight:0}] /Resources << /Font << /F1 3 0 R >> >> /Contents {5 + 2 * i} 0 R >>");
				Objects.Add($"<< /Length {Encoding.ASCII.GetByteCount(Streams[i])} >>\nstream\n{Streams[i]}\nendstream");
			}

			var Pdf = new StringBuilder("%PDF-1.4\n");
			var Offsets = new List<int>();
			for (int i = 0; i < Objects.Count; i++)
			{
				Offsets.Add(Encoding.ASCII.GetByteCount(Pdf.ToString()));
				Pdf.Append($"{i + 1} 0 obj\n{Objects[i]}\nendobj\n");
			}
			int Xref = Encoding.ASCII.GetByteCount(Pdf.ToString());
			Pdf.Append($"xref\n0 {Objects.Count + 1}\n0000000000 65535 f \n");
			foreach (int Offset in Offsets) Pdf.Append(Offset.ToString("D10") + " 00000 n \n");
			Pdf.Append($"trailer\n<< /Size {Objects.Count + 1} /Root 1 0 R >>\nstartxref\n{Xref}\n%%EOF\n");
			File.WriteAllText(Path, Pdf.ToString(), Encoding.ASCII);
		}
	}
}
