using System;
using System.IO;
using SimpleJSON;
using Xunit;

namespace DorsaNia.Tests
{
	/// <summary>
	/// The PowerPoint data the export hands to the engine, read by ThisAddIn from a presentation the
	/// test writes. The hidden strings are placeholders (each accessor's own name, see README), so
	/// keys and values are compared with those names.
	/// </summary>
	public class PowerPointDataTests : IDisposable
	{
		private readonly string Folder = Path.Combine(Path.GetTempPath(), "DorsaNia.Tests", Guid.NewGuid().ToString());

		public PowerPointDataTests() { Directory.CreateDirectory(Folder); }

		public void Dispose() { try { Directory.Delete(Folder, true); } catch { } }

		[Fact]
		public void GetTransitions_ListsVisibleSlidesWithEffectTimingAndDirection()
		{
			ThisAddIn addIn = new AddInHost(PresentationFile.Write(Path.Combine(Folder, "talk.pptx"), null,
				"><p:cSld><p:spTree/></p:cSld><p:transition spd=\"slow\" advTm=\"3000\"><p:wipe dir=\"d\"/></p:transition>",
				" show=\"0\"><p:cSld><p:spTree/></p:cSld><p:transition><p:cover dir=\"r\"/></p:transition>",
				"><p:cSld><p:spTree/></p:cSld><p:transition><p:fade/></p:transition>",
				"><p:cSld><p:spTree/></p:cSld>")).AddIn;

			JSONArray transitions = JSON.Parse(addIn.GetTransitions()).AsArray;

			Assert.Equal(3, transitions.Count);
			Assert.Equal(0, transitions[0]["Text366"].AsInt);
			Assert.Equal(3, transitions[0]["GetString885"].AsInt);
			Assert.Equal(1, transitions[0]["GetString886"].AsDouble);
			Assert.Equal("GetString904", transitions[0]["GetString887"].Value);
			Assert.Equal(270, transitions[0]["GetString892"].AsInt);
			// The hidden slide is skipped: the fade slide is the second entry.
			Assert.Equal(1, transitions[1]["Text366"].AsInt);
			Assert.True(transitions[1]["GetString885"] == null);
			Assert.Equal(0.5, transitions[1]["GetString886"].AsDouble);
			Assert.Equal("GetString890", transitions[1]["GetString887"].Value);
			Assert.Equal("GetString888", transitions[2]["GetString887"].Value);
		}

		[Fact]
		public void GetStartingPage_IsTheZeroBasedStartSlideOfTheShow()
		{
			ThisAddIn addIn = new AddInHost(PresentationFile.Write(Path.Combine(Folder, "talk.pptx"), "2",
				"><p:cSld><p:spTree/></p:cSld>", "><p:cSld><p:spTree/></p:cSld>")).AddIn;

			Assert.Equal("1", addIn.GetStartingPage());
		}

		[Fact]
		public void GetRichMedia_FindsTheEmbeddedMovieAndItsFileThroughTheSlideRelationships()
		{
			ThisAddIn addIn = new AddInHost(PresentationFile.Write(Path.Combine(Folder, "talk.pptx"), null,
				"><p:cSld><p:spTree/></p:cSld>",
				PresentationFile.MovieSlide("Movie1"))).AddIn;
			string temp = Path.Combine(Folder, "temp");
			PresentationFile.WriteMovieRelationships(temp, 2, "Movie1");

			JSONArray media = JSON.Parse(addIn.GetRichMedia(temp)).AsArray;

			Assert.Equal(1, media.Count);
			Assert.Equal(1, media[0]["Text366"].AsInt);
			Assert.Equal(Path.Combine(temp, "GetString9251GetString920"), media[0]["GetString926"].Value);
			Assert.Equal(Path.Combine(temp, "media1.mp4"), media[0]["GetString927"].Value);
			Assert.Equal("10Text18520Text186", media[0]["Text184"].Value);
			Assert.Equal("100Text186", media[0]["Text187"].Value);
			Assert.Equal("50Text186", media[0]["Text188"].Value);
			Assert.Equal("GetString932", media[0]["GetString928"].Value);
		}

		[Fact]
		public void GetHybridSource_IsTheSavedFileOrACopyOfTheUnsavedPresentationInTheTempFolder()
		{
			string path = PresentationFile.Write(Path.Combine(Folder, "talk.pptx"), null, "><p:cSld><p:spTree/></p:cSld>");
			AddInHost host = new AddInHost(path);
			string temp = Path.Combine(Folder, "temp");
			Directory.CreateDirectory(temp);

			Assert.Equal(path, host.AddIn.GetHybridSource(temp));
			host.Application.ActivePresentation.Saved = Microsoft.Office.Core.MsoTriState.msoFalse;
			string copy = host.AddIn.GetHybridSource(temp);

			Assert.Equal(Path.Combine(temp, "talk.pptx"), copy);
			using (var document = DocumentFormat.OpenXml.Packaging.PresentationDocument.Open(copy, false))
			{
				Assert.Single(document.PresentationPart.SlideParts);
			}
		}
	}
}
