using System.IO;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using P = DocumentFormat.OpenXml.Presentation;

namespace DorsaNia.Tests
{
	/// <summary>Writes a .pptx; each slide is given as the rest of its p:sld element after the
	/// namespaces: its attributes, then ">" and its content.</summary>
	internal static class PresentationFile
	{
		public const string Namespaces = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\" xmlns:p14=\"http://schemas.microsoft.com/office/powerpoint/2010/main\"";

		/// <summary>A slide with a movie picture named <paramref name="name"/> (shape id 2) whose
		/// video is a part of the package (relationship ids rIdVideo, rIdMedia).</summary>
		public static string MovieSlide(string name) => string.Format("><p:cSld><p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>"
			+ "<p:pic><p:nvPicPr><p:cNvPr id=\"2\" name=\"{0}\"/><p:cNvPicPr/><p:nvPr><a:videoFile r:link=\"rIdVideo\"/><p:extLst><p:ext uri=\"{{DAA4B4D4-6D71-4841-9C94-3DE7FCFB9230}}\"><p14:media r:embed=\"rIdMedia\"/></p:ext></p:extLst></p:nvPr></p:nvPicPr>"
			+ "<p:blipFill/><p:spPr><a:xfrm><a:off x=\"127000\" y=\"254000\"/><a:ext cx=\"1270000\" cy=\"635000\"/></a:xfrm></p:spPr></p:pic></p:spTree></p:cSld>", name);

		public static string Write(string path, string startSlide, params string[] slides)
		{
			using (PresentationDocument document = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
			{
				PresentationPart presentation = document.AddPresentationPart();
				presentation.Presentation = new P.Presentation(new P.SlideIdList(), new P.SlideSize { Cx = 9144000, Cy = 6858000 });
				uint id = 256;
				foreach (string slide in slides)
				{
					SlidePart part = presentation.AddNewPart<SlidePart>();
					Feed(part, "<p:sld " + Namespaces + slide + "</p:sld>");
					if (slide.Contains("rIdMedia"))
					{
						MediaDataPart video = document.CreateMediaDataPart(MediaDataPartType.MpegVideo);
						using (MemoryStream data = new MemoryStream(new byte[] { 0, 0, 0, 24 }))
						{
							video.FeedData(data);
						}
						part.AddVideoReferenceRelationship(video, "rIdVideo");
						part.AddMediaReferenceRelationship(video, "rIdMedia");
					}
					presentation.Presentation.SlideIdList.Append(new P.SlideId { Id = id++, RelationshipId = presentation.GetIdOfPart(part) });
				}
				if (startSlide != null)
				{
					Feed(presentation.AddNewPart<PresentationPropertiesPart>(), "<p:presentationPr " + Namespaces + "><p:showPr><p:sldRg st=\"" + startSlide + "\" end=\"" + slides.Length + "\"/></p:showPr></p:presentationPr>");
				}
				presentation.Presentation.Save();
			}
			return path;
		}

		/// <summary>
		/// What ExtractPptMedia leaves in the temp folder for a movie's slide: its relationships,
		/// naming the shape's plug-in part, and the part that names the movie file (media1.mp4).
		/// Under the placeholder strings the unzip filters match no entry, so the test puts them
		/// where it would (the attributes are read in the namespace that Text1() names).
		/// </summary>
		public static void WriteMovieRelationships(string temp, int slide, string shape)
		{
			Directory.CreateDirectory(temp);
			File.WriteAllText(Path.Combine(temp, "GetString907" + slide + "GetString908"), "<GetString912" + shape + "GetString913 xmlns:t=\"Text1\"><Relationship t:GetString914=\"rId7\"/></GetString912" + shape + "GetString913>");
			File.WriteAllText(Path.Combine(temp, "GetString907" + slide + "GetString909"), "<Relationships xmlns:t=\"Text1\"><Relationship t:GetString915=\"rId6\" t:GetString916=\"../media/other.mp4\"/><Relationship t:GetString915=\"rId7\" t:GetString916=\"../media/media1.mp4\"/></Relationships>");
		}

		private static void Feed(OpenXmlPart part, string xml)
		{
			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
			{
				part.FeedData(stream);
			}
		}
	}
}
