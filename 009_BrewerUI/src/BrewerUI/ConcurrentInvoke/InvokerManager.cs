/*
 * A single shared manager holds every invocation and the page collection the user edits. Add
 * parses requests into invocations under MasterLock. ProcessActiveInvokes marks which invocations
 * still have pages, then compresses the remaining pages into JSON page ranges per source through
 * BuildMultipleSources and BuildSingleSource. The cancel and stop methods shut off new invokes and
 * return a task that waits for MergeHelper's running processes. After that wait,
 * StopAcceptingInvokes also registers invocations for files added by drag and drop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrewerUI.MergeSplit;
using SimpleJSON;

namespace BrewerUI.ConcurrentInvoke
{
	internal sealed class InvokerManager : INotifyPropertyChanged
	{
		public static InvokerManager Instance { get; } = new InvokerManager();

		private bool InternalShowPages;

		public bool AcceptingInvokes { get; private set; } = true;
		public List<Invokation> Invokes { get; set; } = new List<Invokation>();
		public bool ShowPages { get => InternalShowPages;
			set
			{
				if (value != InternalShowPages)
				{
					InternalShowPages = value;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowPages)));
					// MoreThanOneOutputPossible depends on ShowPages, so it is notified too.
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MoreThanOneOutputPossible)));
				}
			}
		}

		/// <summary>
		/// Counts non-removed cover pages, i.e. more than one source file still present.
		/// </summary>
		public bool MoreThanOne => InvokesPages.Where(P => P.IsCoverPage && !P.Removed).Count() > 1;

        public bool MoreThanOneOutputPossible
        {
			get
			{
				if (MoreThanOne)
					return true;

				// With ShowPages, any two remaining pages can become separate outputs.
				if (ShowPages)
					return InvokesPages.Where(P => !P.Removed).Count() > 1;

				return false;
			}
        }

		public RangeObservableCollection<PageToMerge> InvokesPages { get; set; } = new RangeObservableCollection<PageToMerge>();
		public PageToMergeCreator PageCreator { get; set; } = new InvokePageBuilder();
		public UndoRedoManager URManager { get; set; } = new UndoRedoManager();

		private Object MasterLock = new Object();

		private InvokerManager()
		{
			// Any page edit re-raises the collection and the derived MoreThanOneOutputPossible.
			InvokesPages.CollectionChanged += (sender, e) =>
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InvokesPages)));
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MoreThanOneOutputPossible)));
			};
		}

		public bool ProtectionLifted()
        {
			return Invokes.Any(I => I.ProtectionLifted);
        }

		public bool Add(SettingsConnector Connector, string Invokation)
		{
			lock (MasterLock)
			{
				if (!AcceptingInvokes)
					return false;

				List<Invokation> Parsed = OptionsParser.Parse(Connector, Invokation, InvokesPages);
				if (Parsed.Count < 1)
					return false;

				// Taken before adding. If the manager was empty, the first parsed invocation
				// becomes the main document and the whole batch is marked processed. Later batches
				// keep the Processed value they were parsed with.
				bool First = Invokes.Count == 0;

				foreach (Invokation invoke in Parsed)
					Invokes.Add(invoke);

				if (First)
				{
					Invokes[0].MainDocument = true;

					foreach (Invokation invoke in Invokes)
						invoke.Processed = true;
				}

				return true;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public bool HasPendingInvokes() => Invokes.Any(i => !i.Processed);

		public JSONArray GetRemainingInvokes()
		{
			lock (MasterLock)
			{
				JSONArray Array = new JSONArray();

				foreach (Invokation invoke in Invokes)
				{
					// Invocations without their raw JSON cannot be reported and are skipped.
					if (invoke.Processed == false && invoke.Original != null)
						Array.Add(invoke.Original);
				}

				return Array;
			}
		}

		public string GetFilePasswords()
		{
			if (!InvokesPages.Any())
				return "";

			JSONObject FinalJson = new JSONObject();

			foreach (PageToMerge cover in InvokesPages.Where(P => P.IsCoverPage))
				FinalJson.Add(cover.FileName, cover.Password != null ? cover.Password : "");
			
			return FinalJson.ToString();
		}

		public JSONObject ProcessActiveInvokes()
		{
			lock (MasterLock)
			{
				foreach (Invokation Invoke in Invokes)
				{
					// Processed now means "still has a non-removed page". An invocation whose
					// pages were all removed becomes unprocessed, so GetRemainingInvokes reports
					// it and CleanUp leaves its files.
					var Pages = InvokesPages.Where(P => P.FileId == Invoke.Id && !P.Removed);
					Invoke.Processed = Pages.Any();
				}

				JSONObject FinalResult = new JSONObject();

				if (InvokesPages.Count == 0)
				{
					return FinalResult;
				}

				Invokation MainInvoke = Invokes.Where(I => I.MainDocument).FirstOrDefault();
				
				if (MainInvoke == null)
                {
					return FinalResult;
                }

				// The merged result is written to the main document's path.
				JSONObject ReturnObject = BuildMultipleSources(InvokesPages.Where(P => !P.Removed), MainInvoke.Path);

				if (ReturnObject == null)
				{
					return FinalResult;
				}

				// Reached only when a result was built.
				Invokes.ForEach(I => I.CleanUp());
				
				return ReturnObject;
			}
		}

		/// <summary>
		/// Accumulates the run being built: its source, alias, password, first and last page,
		/// rotation, thumbnail-pending flag, and the output array.
		/// </summary>
		private	struct Aux
        {
			public string CurrentPath;
			public string CurrentAlias;
			public int CurrentPageStart;
			public int CurrentPage;
			public bool CurrentStillProcessing;
			public int CurrentRotation;
			public string CurrentPassword;
			public JSONArray FilesArray;
		}

		public static JSONObject BuildMultipleSources(IEnumerable<PageToMerge> Pages, String MainPath)
		{
			List<PageToMerge> Converted = Pages.ToList();

			if (Converted.Count == 0)
				return null;

			Aux aux;

			aux.FilesArray = new JSONArray();
			aux.CurrentPath = Converted[0].Path;
			aux.CurrentAlias = Converted[0].Alias;
			aux.CurrentPassword = Converted[0].Password;
			aux.CurrentPageStart = Converted[0].Page;
			aux.CurrentPage = Converted[0].Page;
			aux.CurrentRotation = Converted[0].RotationOffset;
			aux.CurrentStillProcessing = Converted[0].ThumbnailNotReady;

			// A new run starts when the path changes (unless both pages share the same non-empty
			// alias), the rotation changes, or the page is not the next one. For example, pages
			// a:1, a:2, a:4, b:1 give ranges "1-2", "4" and "1". Passwords are not compared.
			for (int i = 1; i < Converted.Count; ++i)
			{
				if (((Converted[i].Path != aux.CurrentPath) &&
					((String.IsNullOrEmpty(Converted[i].Alias) && String.IsNullOrEmpty(aux.CurrentAlias)) ||
					(Converted[i].Alias != aux.CurrentAlias))) || 
					(Converted[i].RotationOffset != aux.CurrentRotation) ||
					(Converted[i].Page != (aux.CurrentPage + 1)))
				{
					BuildSingleSource(Converted[i], ref aux);
				}
				else
				{
					aux.CurrentPage = Converted[i].Page;
				}
			}

			// Flushes the final run; null means no next page is loaded into aux.
			BuildSingleSource(null, ref aux);

			JSONObject FinalObject = new JSONObject();
			FinalObject.Add("OutputToSource", MainPath);
			FinalObject.Add("Files", aux.FilesArray);

			return FinalObject;
		}

		private static void BuildSingleSource(PageToMerge Page, ref Aux aux)
        {
			JSONObject SourceObject = new JSONObject();

			// For an aliased .ps source, the directory is reported rather than the file.
			SourceObject.Add("FileName", aux.CurrentPath.EndsWith(".ps") && !String.IsNullOrEmpty(aux.CurrentAlias)
						? Path.GetDirectoryName(aux.CurrentPath) : aux.CurrentPath);

			// A single page gives "5", and a run gives "3-7".
			SourceObject.Add("PageRange", aux.CurrentPageStart == aux.CurrentPage ?
				String.Format("{0}", aux.CurrentPage) : String.Format("{0}-{1}", aux.CurrentPageStart, aux.CurrentPage));

			// If thumbnail wasn't ready when we did the duplicate/move, we need to check
			// that the next page is ready before we use it.
			if (aux.CurrentStillProcessing)
			{
				SourceObject["PageRange"] = "current";
			}

			if (aux.CurrentRotation != 0)
				SourceObject.Add("RotationOffset", aux.CurrentRotation);

			if (!String.IsNullOrEmpty(aux.CurrentPassword))
				SourceObject.Add("Password", aux.CurrentPassword);

			aux.FilesArray.Add(SourceObject);

			if (Page != null)
			{
				aux.CurrentPath = Page.Path;
				aux.CurrentAlias = Page.Alias;
				aux.CurrentPassword = Page.Password;
				aux.CurrentPageStart = Page.Page;
				aux.CurrentPage = Page.Page;
				aux.CurrentRotation = Page.RotationOffset;
				aux.CurrentStillProcessing = Page.ThumbnailNotReady;
			}
		}

		public Task CancelAll()
		{
			lock (MasterLock)
			{
				AcceptingInvokes = false;
				MergeHelper.KillRunningProcesses();

				// Nothing remains pending after a full cancel.
				foreach (Invokation invoke in Invokes)
					invoke.Processed = true;

				return MergeHelper.WaitRunningProcesses();
			}
		}

		public Task CancelCurrent(bool IsConcurrent)
		{
			lock (MasterLock)
			{
				AcceptingInvokes = false;
				MergeHelper.KillRunningProcesses();

				// Non-concurrent cancel: every invocation after the first becomes unprocessed
				// again, so GetRemainingInvokes reports it.
				if (!IsConcurrent)
				{
					for (int i = 1; i < Invokes.Count; ++i)
						Invokes[i].Processed = false;
				}

				return MergeHelper.WaitRunningProcesses();
            }
		}

		public Task StopAcceptingInvokes()
		{
			lock (MasterLock)
			{
				AcceptingInvokes = false;
			}
			
			// The continuation runs after the outer lock is released, so it takes MasterLock again
			// before touching Invokes.
			return MergeHelper.WaitRunningProcesses().ContinueWith(a => { lock (MasterLock) { SyncDnD(); } });
		}

		private void SyncDnD()
		{
			// Files that have pages by drag and drop, but no existing invokations,
			// get new invokations.
			foreach (PageToMerge DragAndDrop in InvokesPages.Where(P =>
			 P.IsCoverPage &&
			 !Invokes.Any(I => P.FileId == I.Id) &&
			 InvokesPages.Any(P2 => P.FileId == P2.FileId && !P2.Removed)))
			{
				Invokation NewInvoke = new Invokation(DragAndDrop.FileId)
				{
					Original = new JSONObject() { { "filename", "dragandrop" }, { "path", DragAndDrop.Path } },
					Source = InvokeSource.DragAndDrop, 
					Processed = true
				};

				Invokes.Add(NewInvoke);
			}
		}
	}
}
