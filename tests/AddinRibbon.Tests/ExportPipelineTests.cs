using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AddinRibbon.BrewerSettings;
using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;
using Xunit;

namespace AddinRibbon.Tests
{
	/// <summary>
	/// The host steps of the export pipeline (Saving/*) and its intermediate engine job, run to the
	/// engine stand-in. The steps run inside a progress dialog in the add-in, which cannot show
	/// here, so the tests call the steps that the dialog's worker calls.
	/// </summary>
	public class ExportPipelineTests : IDisposable
	{
		private readonly string TempPath = Path.Combine(Path.GetTempPath(), "AddinRibbonPipeline-" + Guid.NewGuid().ToString("N"));

		public ExportPipelineTests()
		{
			Directory.CreateDirectory(TempPath);
		}

		public void Dispose()
		{
			Directory.Delete(TempPath, true);
		}

		private static void Step(Type Owner, string Name, params object[] Arguments)
		{
			MethodInfo Method = Owner.GetMethod(Name, BindingFlags.NonPublic | BindingFlags.Static, null,
				Array.ConvertAll(Arguments, a => a.GetType()), null);
			try
			{
				Method.Invoke(null, Arguments);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		private CreationParameters Collected() => new CreationParameters { TempPath = TempPath, DocName = "Book" };

		[Fact]
		public void ExcelLayoutMetadataGoesIntoTheIntermediateJobThatWritesThePdf()
		{
			FakeExcelAddIn AddIn = new FakeExcelAddIn(TempPath) { Combine = true, Comments = true, Threaded = true };
			SavingParameters Configuration = new SavingParameters { AddIn = AddIn };
			CreationParameters Result = Collected();

			Step(typeof(CollectDataStep), "CollectExcelData", AddIn, Configuration, Result);

			Dictionary<AlvavexProperty, string> Settings = Result.ExcelIntermediateSettings;
			Assert.Equal(AddIn.Pdf, Result.ExportedExcelDocument);
			Assert.Equal(Path.Combine(TempPath, "Book.pdf"), Result.ExportedDocument);
			Assert.Equal("10:20:30:40", Settings[AlvavexProperty.PageMargins]);
			Assert.Equal("[\"=A1+1\"]", Settings[AlvavexProperty.Formulas].Replace(" ", ""));
			Assert.True(File.Exists(Settings[AlvavexProperty.FormulasDoXiview]));
			Assert.Equal("combine", Settings[AlvavexProperty.PageContentCombine]);
			Assert.Equal("regions", Settings[AlvavexProperty.TextExtraction]);
			Assert.Equal("<xfdf/>", File.ReadAllText(Settings[AlvavexProperty.XfdfImport]));
			Assert.Equal("true", Settings[AlvavexProperty.XfdfImportAnchor]);
			Assert.Equal(1, Result.Statistics["ExcelCombine"].AsInt);
			Assert.Equal(1, Result.Statistics["ExcelComments"].AsInt);

			object[] Arguments = { Result, false };
			typeof(CreateOutputStep).GetMethod("GetIntermediateExcelPDF", BindingFlags.NonPublic | BindingFlags.Static, null,
				new[] { typeof(CreationParameters), typeof(bool).MakeByRefType() }, null).Invoke(null, Arguments);

			Assert.False((bool)Arguments[1]);
			// The intermediate PDF lands where the final job reads its input.
			Assert.True(File.Exists(Result.ExportedDocument));
		}

		[Fact]
		public void ExcelLayoutWithoutFormulasAddsNoMetadata()
		{
			FakeExcelAddIn AddIn = new FakeExcelAddIn(TempPath) { WithFormulas = false, Combine = true };
			CreationParameters Result = Collected();

			Step(typeof(CollectDataStep), "CollectExcelData", AddIn, new SavingParameters { AddIn = AddIn }, Result);

			Assert.Empty(Result.ExcelIntermediateSettings);
			Assert.Equal(AddIn.Pdf, Result.ExportedExcelDocument);
		}

		[Fact]
		public void PowerPointStepsAddTransitionsStartSlideAndOptionalMediaAndPresentationMode()
		{
			FakePowerPointAddIn AddIn = new FakePowerPointAddIn(TempPath);
			CreationParameters Plain = Collected();
			Step(typeof(CollectDataStep), "CollectPowerPointData", AddIn, new SavingParameters { AddIn = AddIn }, Plain);

			Assert.Equal("[{\"slide\":1}]", Plain.Settings[AlvavexProperty.Transitions]);
			Assert.Equal("3", Plain.Settings[AlvavexProperty.OpenPageIndex]);
			Assert.False(Plain.Settings.ContainsKey(AlvavexProperty.AnnotationAdd));
			Assert.False(Plain.Settings.ContainsKey(AlvavexProperty.OpenMode));

			CreationParameters Full = Collected();
			Step(typeof(CollectDataStep), "CollectPowerPointData", AddIn,
				new SavingParameters { AddIn = AddIn, UseEmbeddedVideos = true, UsePresentationMode = true }, Full);

			Assert.Equal("[\"movie.mp4\"]", Full.Settings[AlvavexProperty.AnnotationAdd]);
			Assert.Equal("OpenMode_Nonfullscreen", Full.Settings[AlvavexProperty.OpenMode]);
			Assert.Equal("NonFullScreenPageMode_FullScreen", Full.Settings[AlvavexProperty.NonFullScreenPageMode]);
		}

		private class FakeAddIn : IAlvavexPdfBrewerAddIn
		{
			protected readonly string Folder;
			public FakeAddIn(string Folder) { this.Folder = Folder; }
			public string Pdf => Path.Combine(Folder, "host.pdf");
			public SettingsReader BrewerSettings { get; } = new TestSettings();
			public void SaveDocument() { }
			public string GetPDF(string TempPath, string documentName = "")
			{
				File.WriteAllText(Pdf, "%PDF-1.4\n%%EOF\n");
				return Pdf;
			}
			public string GetName(string subName = "") => Path.Combine(Folder, "Book.xlsx");
			public string GetTitle() => "Title";
			public string GetAuthor() => "";
			public string GetKeywords() => "";
			public string GetSubject() => "";
			public bool IsProtectedView() => false;
			public string GetHybridSource(string TempPath) => "";
			public bool OnlyALVAVEXAddin() => true;
			public int GetHwnd() => 0;
			public bool IsMaximized() => true;
			public string GetShapes() => "";
		}

		private class FakeExcelAddIn : FakeAddIn, IExcelLayout
		{
			public bool WithFormulas = true, Combine, Comments, Threaded;
			public FakeExcelAddIn(string Folder) : base(Folder) { }

			public JSONObject FormulasInfo()
			{
				JSONObject Info = new JSONObject();
				JSONArray Margins = new JSONArray();
				foreach (int Margin in new[] { 10, 20, 30, 40 }) Margins.Add(Margin);
				Info.Add("margins-LTRB", Margins);
				JSONArray Formulas = new JSONArray();
				if (WithFormulas) Formulas.Add("=A1+1");
				Info.Add("formulas", Formulas);
				JSONObject DoXiview = new JSONObject();
				JSONArray Cells = new JSONArray();
				Cells.Add("A2");
				DoXiview.Add("cells", Cells);
				Info.Add("formulas-doxiview", DoXiview);
				return Info;
			}
			public bool ContainsFormulas() => WithFormulas;
			public bool NeedsToCombineContent() => Combine;
			public string PageContentCombineProperty() => "combine";
			public string GetTextExtractionRegions() => "regions";
			public string CommentsInfo() => "<xfdf/>";
			public bool ContainsComments() => Comments;
			public bool ContainsThreadedComments() => Threaded;
			public void SearchKey(Microsoft.Office.Interop.Excel.Range Sel) { }
		}

		private class FakePowerPointAddIn : FakeAddIn, IPowerPointAddIn
		{
			public FakePowerPointAddIn(string Folder) : base(Folder) { }
			public string GetStartingPage() => "3";
			public string GetTransitions() => "[{\"slide\":1}]";
			public string GetRichMedia(string TempPath) => "[\"movie.mp4\"]";
			public void ExtractPptMedia(string TempPath) { }
			public string LoopThroughRichMedia(string TempPath) => "";
		}
	}
}
