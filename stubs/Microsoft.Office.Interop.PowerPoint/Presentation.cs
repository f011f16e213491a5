// Stand-in for a PowerPoint presentation: what the .pptx it was opened from holds (slides in show
// order, transitions, shapes, media, animations, start slide, document properties), read with
// DocumentFormat.OpenXml. Save and SaveCopyAs write the package bytes (a valid .pptx);
// ExportAsFixedFormat writes a minimal PDF with one blank page per slide, sized like the slides.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
	public class Presentation
	{
		/// <summary>EMU per point.</summary>
		internal const float Emu = 12700f;

		private byte[] Package;
		private readonly DocumentProperties Properties = new DocumentProperties();

		internal Presentation(string fileName)
		{
			FullName = Path.GetFullPath(fileName);
			Package = File.ReadAllBytes(FullName);
			using (MemoryStream stream = new MemoryStream(Package))
			using (PresentationDocument document = PresentationDocument.Open(stream, false))
			{
				Properties.Add("Title", false, MsoDocProperties.msoPropertyTypeString, document.PackageProperties.Title ?? "");
				Properties.Add("Author", false, MsoDocProperties.msoPropertyTypeString, document.PackageProperties.Creator ?? "");
				Properties.Add("Subject", false, MsoDocProperties.msoPropertyTypeString, document.PackageProperties.Subject ?? "");
				Properties.Add("Keywords", false, MsoDocProperties.msoPropertyTypeString, document.PackageProperties.Keywords ?? "");

				PresentationPart part = document.PresentationPart;
				var size = part.Presentation.SlideSize;
				if (size != null)
				{
					SlideWidth = size.Cx.Value / Emu;
					SlideHeight = size.Cy.Value / Emu;
				}
				int index = 1;
				foreach (var id in part.Presentation.SlideIdList?.Elements<DocumentFormat.OpenXml.Presentation.SlideId>() ?? Enumerable.Empty<DocumentFormat.OpenXml.Presentation.SlideId>())
				{
					Slides.Items.Add(new Slide((SlidePart)part.GetPartById(id.RelationshipId), index++));
				}
				XElement range = part.PresentationPropertiesPart == null ? null
					: XDocument.Load(part.PresentationPropertiesPart.GetStream()).Descendants().FirstOrDefault(e => e.Name.LocalName == "sldRg");
				if (range?.Attribute("st") != null)
				{
					SlideShowSettings.StartingSlide = int.Parse(range.Attribute("st").Value);
				}
			}
		}

		public string FullName { get; private set; }
		public string Name => Path.GetFileName(FullName);
		public MsoTriState Saved { get; set; } = MsoTriState.msoTrue;
		public Slides Slides { get; } = new Slides();
		public SlideShowSettings SlideShowSettings { get; } = new SlideShowSettings();
		public float SlideWidth { get; } = 720;
		public float SlideHeight { get; } = 540;
		/// <summary>An untyped object in the interop assembly, so callers read it late-bound.</summary>
		public dynamic BuiltInDocumentProperties => Properties;

		public void Save()
		{
			File.WriteAllBytes(FullName, Package);
			Saved = MsoTriState.msoTrue;
		}

		public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
		{
			File.WriteAllBytes(FileName, Package);
		}

		public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent = PpFixedFormatIntent.ppFixedFormatIntentScreen,
			MsoTriState FrameSlides = MsoTriState.msoFalse, PpPrintHandoutOrder HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
			PpPrintOutputType OutputType = PpPrintOutputType.ppPrintOutputSlides, MsoTriState PrintHiddenSlides = MsoTriState.msoFalse,
			object PrintRange = null, PpPrintRangeType RangeType = PpPrintRangeType.ppPrintAll, string SlideShowName = "",
			bool IncludeDocProperties = false, bool KeepIRMSettings = true, bool DocStructureTags = true, bool BitmapMissingFonts = true,
			bool UseISO19005_1 = false, object ExternalExporter = null)
		{
			int pages = Slides.Items.Count(s => PrintHiddenSlides == MsoTriState.msoTrue || s.SlideShowTransition.Hidden != MsoTriState.msoTrue);
			File.WriteAllBytes(Path, MinimalPdf(Math.Max(pages, 1), SlideWidth, SlideHeight));
		}

		/// <summary>A PDF 1.4 file of blank pages with a correct cross-reference table.</summary>
		internal static byte[] MinimalPdf(int pages, float width, float height)
		{
			List<string> objects = new List<string>
			{
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, pages).Select(i => (3 + i) + " 0 R")) + "] /Count " + pages + " >>"
			};
			string box = string.Format(CultureInfo.InvariantCulture, "[0 0 {0:0.##} {1:0.##}]", width, height);
			for (int i = 0; i < pages; i++)
			{
				objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox " + box + " >>");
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
			foreach (int offset in offsets)
			{
				pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
			}
			pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			return Encoding.ASCII.GetBytes(pdf.ToString());
		}
	}

	public class SlideShowSettings
	{
		/// <summary>1-based; a .pptx without a slide range starts at 1.</summary>
		public int StartingSlide { get; set; } = 1;
	}

	public class Slides : IEnumerable
	{
		internal List<Slide> Items { get; } = new List<Slide>();
		public int Count => Items.Count;
		public Slide this[int index] => Items[index - 1];
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}
}
