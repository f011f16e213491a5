/*
 * Represents one incoming document request with its id, path and source kind, and can start
 * building its preview pages as soon as it is constructed. When a preview is requested, a
 * ProcessFileInfo is given an InvokePageBuilder bound to this id, so every page it produces
 * carries the invocation's id. The path handed to MergeHelper.ProcessFilesAsync is adjusted to
 * suit the source. GetPrintName reads a document name from a currentjob.json file, and CleanUp
 * deletes a PostScript job's directory once the invocation is Processed.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using BrewerUI.MergeSplit;
using SimpleJSON;

namespace BrewerUI.ConcurrentInvoke
{
    internal class Invokation
	{
		public Invokation(Guid Id)
		{
			this.Id = Id;
		}

		public Invokation(string Path, 
							RangeObservableCollection<PageToMerge> PagesCollection, 
							Guid Id, 
							InvokeSource Source, 
							bool Preview = true)
		{
			this.Path = Path;
			this.PagesCollection = PagesCollection;
			this.Id = Id;
			this.Source = Source;

			if (Preview)
			{
				String PreviewablePath;
				ProcessFileInfo Action = new ProcessFileInfo(PagesCollection, new InvokePageBuilder(Id));
				Action.BaseOutputDir = Settings.GetConfigDir();

				switch (Source)
				{
					case InvokeSource.Driver:
						Action.MultipleEMF = true;
						// Driver jobs: Path is a directory, and the file to preview is named after
						// the document name in that directory's job file.
						PreviewablePath = Path + @"\" + GetPrintName(Path);
						break;
					case InvokeSource.PostScriptDriver:
						Action.PostScriptSource = Path;
						// Sets ProtectionLifted on this invocation, which
						// InvokerManager.ProtectionLifted checks across all invocations.
						Action.LiftProtection = () => ProtectionLifted = true;
						// The name is read from the job file in the directory holding the .ps
						// file.
						PreviewablePath = GetPrintName(System.IO.Path.GetDirectoryName(Path));
						break;
					default:
						PreviewablePath = Path;
						break;
				}

				MergeHelper.ProcessFilesAsync(new string[] { PreviewablePath }, Action);
			}
		}



		private ObservableCollection<PageToMerge> PagesCollection;

		public String Path { get; }
		public Guid Id { get; }
		public JSONObject Original { get; set; }
		public InvokeSource Source { get; set; }
		public bool Processed { get; set; }
		public bool MainDocument { get; set; }
		public bool ProtectionLifted { get; set; }

		public String Configuration { get; set; }

		public void CleanUp()
		{
			// Unprocessed invocations keep their files, and deletion errors are swallowed.
			if (!Processed)
				return;

			try
			{
				if (Source == InvokeSource.PostScriptDriver)
					Directory.Delete(System.IO.Path.GetDirectoryName(Path), true);
			}
			catch { }
		}

		private String GetPrintName(String Path)
		{
			string Result = "Untitled";

			try
			{
				string AuxPath = Path + @"\currentjob.json";

				if (File.Exists(AuxPath))
				{
					JSONNode AuxJson = JSON.Parse(File.ReadAllText(AuxPath));
					Result = AuxJson["documentstats"]["docname"].Value;
					// Each invalid file-name character becomes a space, e.g. "a/b:c" gives "a b
					// c".
					Result = String.Join(" ", Result.Split(System.IO.Path.GetInvalidFileNameChars()));
                }
			}
			catch { }

			return Result;
		}
	}
}
