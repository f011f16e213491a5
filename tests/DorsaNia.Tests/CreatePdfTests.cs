using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;
using Xunit;

namespace DorsaNia.Tests
{
	/// <summary>
	/// Create PDF on a presentation the test writes. The ribbon and the progress dialog that runs
	/// the export are WPF, which Mono lacks, so the test runs what the dialog's worker runs for a
	/// PowerPoint add-in: the add-in's PDF export and the pipeline's PowerPoint step, which fills
	/// the settings that the engine job receives.
	/// </summary>
	public class CreatePdfTests : IDisposable
	{
		private readonly string Folder = Path.Combine(Path.GetTempPath(), "DorsaNia.Tests", Guid.NewGuid().ToString());

		public CreatePdfTests() { Directory.CreateDirectory(Folder); }

		public void Dispose() { try { Directory.Delete(Folder, true); } catch { } }

		private static object Create(string typeName, params (string Name, object Value)[] properties)
		{
			Type type = typeof(AddinRibbon.Ribbon).Assembly.GetType(typeName, true);
			object instance = Activator.CreateInstance(type, true);
			foreach (var property in properties)
			{
				type.GetProperty(property.Name).SetValue(instance, property.Value);
			}
			return instance;
		}

		[Fact]
		public void CreatePdf_ExportsTheSlidesAndHandsTransitionsStartSlideVideosAndPresentationModeToTheEngineJob()
		{
			ThisAddIn addIn = new AddInHost(PresentationFile.Write(Path.Combine(Folder, "talk.pptx"), "2",
				"><p:cSld><p:spTree/></p:cSld><p:transition><p:dissolve/></p:transition>",
				" show=\"0\"><p:cSld><p:spTree/></p:cSld>",
				PresentationFile.MovieSlide("Movie1"))).AddIn;
			string temp = Path.Combine(Folder, "temp");
			PresentationFile.WriteMovieRelationships(temp, 3, "Movie1");
			object configuration = Create("AddinRibbon.Saving.SavingParameters", ("AddIn", addIn), ("UseEmbeddedVideos", true), ("UsePresentationMode", true));
			object result = Create("AddinRibbon.Saving.CreationParameters", ("TempPath", temp));

			string pdf = addIn.GetPDF(temp);
			try
			{
				Type step = typeof(AddinRibbon.Ribbon).Assembly.GetType("AddinRibbon.Saving.CollectDataStep", true);
				step.GetMethod("CollectPowerPointData", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { addIn, configuration, result });
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}

			Assert.Equal(Path.Combine(temp, "talkText360"), pdf);
			string text = File.ReadAllText(pdf);
			Assert.StartsWith("%PDF-", text);
			Assert.Contains("/Count 2", text);
			var settings = (Dictionary<AlvavexProperty, string>)result.GetType().GetProperty("Settings").GetValue(result);
			JSONArray transitions = JSON.Parse(settings[AlvavexProperty.Transitions]).AsArray;
			Assert.Equal(2, transitions.Count);
			Assert.Equal("GetString889", transitions[0]["GetString887"].Value);
			Assert.Equal("1", settings[AlvavexProperty.OpenPageIndex]);
			JSONArray videos = JSON.Parse(settings[AlvavexProperty.AnnotationAdd]).AsArray;
			Assert.Equal(1, videos[0]["Text366"].AsInt);
			Assert.Equal("OpenMode_Nonfullscreen", settings[AlvavexProperty.OpenMode]);
			Assert.Equal("NonFullScreenPageMode_FullScreen", settings[AlvavexProperty.NonFullScreenPageMode]);
		}
	}
}
