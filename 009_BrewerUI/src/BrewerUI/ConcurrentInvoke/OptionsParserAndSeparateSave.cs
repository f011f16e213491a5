/*
 * Turns a JSON options string into Invokation objects, and separately saves each invokation or
 * page as its own PDF through API jobs that run in parallel. OptionsParser.Parse picks one request
 * shape: a file list, input paths, a device/document request with a track file, or an API query.
 * It copies the options onto each Invokation's Original, and the API shape also loads a
 * Configuration string. SeparateSaveOrchestrator.Run reads InvokerManager's invokes and pages and
 * builds one work item per output file with collision-free names. It parses each invokation's
 * Configuration once into a cache of forwarded property pairs, runs up to four items at a time,
 * and then marks every invoke processed.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using BrewerUI.MergeSplit;
using SimpleJSON;
using System.ComponentModel;
using Alvavex.Wrappers.BrewerApi;
using BrewerUI.AdvancedQueue;
using BrewerUI.Utils;
using BrewerUI.Localization;
using System.IO;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;

namespace BrewerUI.ConcurrentInvoke
{
    class OptionsParser
    {
        /// <summary>
        /// The keys are tried in the order OFE, InputFile, DeviceName, then TargetClass "ApiJob";
        /// the first that matches wins. Options that aren't a JSON object, or that match no branch,
        /// give an empty list.
        /// </summary>
        public static List<Invokation> Parse(SettingsConnector Connector, string Options, RangeObservableCollection<PageToMerge> PagesCollection)
        {
            var Invokations = new List<Invokation>();

            var ParsedOptions = JSON.Parse(Options);

            if (ParsedOptions.IsObject)
            {
                if (ParsedOptions["OFE"] != null && ParsedOptions["OFE"].IsString)
                {
                    string FromOFEPath = ParsedOptions["OFE"].Value;

                    if (File.Exists(FromOFEPath))
                    {
                        string ReadFile = File.ReadAllText(FromOFEPath);

                        // The list file is only used when its text contains '|', so a file holding
                        // a single path without '|' adds no invokations.
                        if (ReadFile.Contains("|"))
                        {
                            foreach (string CurrentFile in ReadFile.Split('|'))
                            {
                                Guid invokeId = Guid.NewGuid();

                                // Parsing the options string again gives each entry its own copy,
                                // so changing InputFile here doesn't touch other entries or
                                // ParsedOptions.
                                var OptionsClone = JSON.Parse(Options);
                                OptionsClone["InputFile"] = CurrentFile;

                                Invokations.Add(new Invokation(CurrentFile, PagesCollection, invokeId, InvokeSource.ContextMenu, true)
                                {
                                    Original = OptionsClone.AsObject
                                });
                            }
                        }
                    }
                }
                else if (ParsedOptions["InputFile"] != null && ParsedOptions["InputFile"].IsString)
                {
                    string InputFile = ParsedOptions["InputFile"].Value;

                    // "a.pdf|b.pdf" gives two invokations with InputFile set to "a.pdf" and
                    // "b.pdf"; a value without '|' keeps the parsed options as they are.
                    if (InputFile.Contains("|"))
                    {
                        foreach (string CurrentFile in InputFile.Split('|'))
                        {
                            Guid invokeId = Guid.NewGuid();

                            var OptionsClone = JSON.Parse(Options);
                            OptionsClone["InputFile"] = CurrentFile;

                            Invokations.Add(new Invokation(CurrentFile, PagesCollection, invokeId, InvokeSource.ContextMenu, true)
                            {
                                Original = OptionsClone.AsObject
                            });
                        }
                    } 
                    else
                    {
                        Invokations.Add(new Invokation(
                        InputFile,
                        PagesCollection,
                        Guid.NewGuid(),
                        InvokeSource.ContextMenu,
                        true)
                        {
                            Original = ParsedOptions.AsObject
                        });
                    }
                }
                else if (ParsedOptions["DeviceName"] != null && ParsedOptions["DeviceName"].IsString)
                {
                    // If DocumentName is missing, a DeviceName request adds nothing.
                    if (ParsedOptions["DocumentName"] != null && ParsedOptions["DocumentName"].IsString)
                    {
                        // The track file is the DeviceName entry inside the DocumentName
                        // directory.
                        string PreTrackPath = Path.Combine(ParsedOptions["DocumentName"].Value, (string)ParsedOptions["DeviceName"]);

                        int Parallelism = 1;

                        if (File.Exists(PreTrackPath))
                        {
                            // Any failure while reading or walking the track file is swallowed.
                            // Parallelism then stays 1 and the plain Driver branch is taken.
                            try
                            {
                                var TrackFile = JSON.Parse(File.ReadAllText(PreTrackPath));

                                // Status is lowercased before comparing. A busy or configuring job
                                // gives one Driver invokation with the flag false, and it returns
                                // at once without checking Parallelism.
                                if (TrackFile.AsObject["Job"].AsObject["Status"].Value.ToLower() == "busy" || TrackFile.AsObject["Job"].AsObject["Configuring"].AsBool)
                                {
                                    Invokations.Add(new Invokation(
                                    ParsedOptions["DocumentName"],
                                    PagesCollection,
                                    Guid.NewGuid(),
                                    InvokeSource.Driver,
                                    false)
                                    {
                                        Original = ParsedOptions.AsObject
                                    });
                                    return Invokations;
                                }
                                else
                                {
                                    Parallelism = TrackFile.AsObject["Job"].AsObject["Parallelism"].AsInt;
                                }
                            }
                            catch
                            {
                            }
                        }

                        // Only exactly 60 selects the PostScript path, which appends ".PS" to
                        // DocumentName; any other value, including the default 1, gives a plain
                        // Driver invokation.
                        if (Parallelism == 60)
                        {
                            // This stays true unless ApplicationName is a string and its
                            // CloneLimitTimeout setting is on. In that case the selected clone
                            // class's Continue setting decides.
                            bool ContinueAfterTimeout = true;

                            if (ParsedOptions["ApplicationName"] != null && ParsedOptions["ApplicationName"].IsString)
                            {
                                string ApplicationName = ParsedOptions["ApplicationName"];

                                if (Connector.getPropertyAsBool("Settings/" + ApplicationName + "/CloneLimitTimeout"))
                                {
                                    string SelectedClass = Connector.getProperty("Settings/" + ApplicationName + "/CloneSelectedTimeout");
                                    ContinueAfterTimeout = Connector.getPropertyAsBool("Clones/" + SelectedClass + "/Continue");
                                }
                            }

                            Invokations.Add(new Invokation(
                            ParsedOptions["DocumentName"] + ".PS",
                            PagesCollection,
                            Guid.NewGuid(),
                            InvokeSource.PostScriptDriver,
                            ContinueAfterTimeout)
                            {
                                Original = ParsedOptions.AsObject
                            });
                        } 
                        else
                        { 
                            Invokations.Add(new Invokation(
                            ParsedOptions["DocumentName"],
                            PagesCollection,
                            Guid.NewGuid(),
                            InvokeSource.Driver,
                            true)
                            {
                                Original = ParsedOptions.AsObject
                            });
                        }
                    }
                } else if (ParsedOptions["TargetClass"] != null && ParsedOptions["TargetClass"].Value == "ApiJob" && ParsedOptions["QueryFile"] != null && ParsedOptions["QueryFile"].IsString)
                {
                    // Config stays string.Empty when ParseTrackFile names no existing file. Read
                    // errors only log a warning and the invokation is still added, and
                    // BuildOverridesCache skips it because its Configuration is blank.
                    string Config = string.Empty;
                    string PTFPath = (string)ParsedOptions["ParseTrackFile"];

                    try
                    {
                        if (File.Exists(PTFPath))
                        {
                            Config = File.ReadAllText(PTFPath);
                        }
                    } catch
                    {
                        QuickLogger.LogWarning("No proper PTF path/configuration for API Job was set!");
                    }

                    Invokations.Add(new Invokation(
                    ParsedOptions["QueryFile"],
                    PagesCollection,
                    Guid.NewGuid(),
                    InvokeSource.API,
                    true)
                    {
                        Original = ParsedOptions.AsObject,
                        Configuration = Config
                    });
                }
            }

            return Invokations;
        }
    }

    static class SeparateSaveOrchestrator
    {
        /// <summary>
        /// These are paths inside an invokation's Configuration JSON. The first two are forwarded
        /// to each job; MailSubject is only read to filter the embedded files list.
        /// </summary>
        private const string ForwardEmbeddedFilesListPath = "Job/Configuration/EmbeddedFilesList";
        private const string ForwardEmbedFilenamesEnabledPath = "Job/Configuration/EmbedFilenamesEnabled";
        private const string MailSubjectConfigPath = "Job/Configuration/MailSubject";

        /// <summary>
        /// Describes one output file: its sources JSON, main path, destination name, password map
        /// string, protection flag and owning invokation.
        /// </summary>
        private class WorkItem
        {
            public JSONObject MultipleSources;
            public string MainPath;
            public string DestinationFilename;
            public string Password;
            public bool ProtectionLifted;
            public Invokation Invoke;
        }

        /// <summary>
        /// Returns false before any job runs if no destination directory is configured or no work
        /// items come out. Otherwise it returns true only when every item printed.
        /// </summary>
        public static bool Run(SettingsConnector Connector, string ProfileId, BackgroundWorker Worker)
        {
            var Manager = InvokerManager.Instance;
            bool PageMode = Manager.ShowPages;

            string Directory = Connector.getProperty("Job/Configuration/Directory");
            if (string.IsNullOrEmpty(Directory))
            {
                QuickLogger.LogError("Separate/Save requires a destination directory to be configured!");
                return false;
            }

            // This value is read from the profile, and RunOne sets it on a job only when it is
            // non-empty.
            string FileExistsAction = Connector.getJobProperty(ProfileId, "Job/Configuration/FileExistsAction");

            var Items = BuildWorkItems(Manager, PageMode);
            if (Items.Count == 0)
            {
                QuickLogger.LogError("Separate/Save encountered no valid items to process (catered invokes/pages are empty!?)!");
                return false;
            }

            // Pre-parse each Invokation's Configuration JSON once, up-front.
            var OverridesCache = BuildOverridesCache(Manager.Invokes);

            int Completed = 0;
            int Failed = 0;

            // At most four items run at once. A failing item only leaves its own lambda, and the
            // others keep going.
            Parallel.ForEach(Items, new ParallelOptions { MaxDegreeOfParallelism = 4 }, (Item, State) =>
            {
                if (!RunOne(Item, ProfileId, Directory, FileExistsAction, OverridesCache))
                {
                    QuickLogger.LogError("Saving file " + Item.DestinationFilename + " failed!");
                    // This only records that at least one item failed; no failure count is kept.
                    Interlocked.Exchange(ref Failed, 1);
                    return;
                }
                int Done = Interlocked.Increment(ref Completed);
                // Only successes count, so progress stops short of 100 when any item fails; with 3
                // of 8 done it reports 37. When a worker is given, it needs WorkerReportsProgress
                // set, or ReportProgress throws.
                Worker?.ReportProgress((int)(Done * 100.0 / Items.Count));
            });

            // Every invoke is marked processed, even when some of its items failed or were
            // skipped.
            foreach (var Invoke in Manager.Invokes)
            {
                Invoke.Processed = true;
            }

            return Failed == 0;
        }

        private static List<WorkItem> BuildWorkItems(InvokerManager Manager, bool PageMode)
        {
            var Items = new List<WorkItem>();

            if (PageMode)
            {
                // Page mode makes one item per page that is neither removed nor empty, and
                // BuildMultipleSources returning null skips the page.
                foreach (var Page in Manager.InvokesPages.Where(P => !P.Removed && !P.IsEmpty))
                {
                    var MultipleSources = InvokerManager.BuildMultipleSources(new[] { Page }, Page.Path);
                    if (MultipleSources == null) continue;

                    var Invoke = Manager.Invokes.FirstOrDefault(I => I.Id == Page.FileId);
                    // For driver sources the page's FileName is used as is; otherwise the
                    // extension is stripped from FileName, or from Path when FileName is null.
                    string Basename = Path.GetFileNameWithoutExtension(Page.FileName ?? Page.Path);
                    if (Invoke.Source == InvokeSource.Driver || Invoke.Source == InvokeSource.PostScriptDriver)
                    {
                        Basename = Page.FileName;
                    }

                    // Page 7 of "report.pdf" becomes "report_page0007.pdf". The password map
                    // covers only this page, and protection lifting is never applied in page mode.
                    Items.Add(new WorkItem
                    {
                        MultipleSources = MultipleSources,
                        MainPath = Page.Path,
                        DestinationFilename = SanitizeFilename(string.Format("{0}_page{1:0000}.pdf", Basename, Page.Page)),
                        Password = BuildPasswordMap(new[] { Page }),
                        ProtectionLifted = false,
                        Invoke = Invoke
                    });
                }
            }
            else
            {
                foreach (var Invoke in Manager.Invokes)
                {
                    // File mode keeps empty pages and drops only removed ones; an invoke with no
                    // pages left gives no item.
                    var Pages = Manager.InvokesPages.Where(P => P.FileId == Invoke.Id && !P.Removed).ToList();
                    if (Pages.Count == 0) continue;

                    var MultipleSources = InvokerManager.BuildMultipleSources(Pages, Invoke.Path);
                    if (MultipleSources == null) continue;

                    string Basename = Path.GetFileNameWithoutExtension(Invoke.Path);
                    if (Invoke.Source == InvokeSource.Driver || Invoke.Source == InvokeSource.PostScriptDriver)
                    {
                        Basename = Pages[0].FileName;
                    }

                    // The name is the basename plus ".pdf". Only cover pages feed the password
                    // map, and ProtectionLifted is copied from the invoke.
                    Items.Add(new WorkItem
                    {
                        MultipleSources = MultipleSources,
                        MainPath = Invoke.Path,
                        DestinationFilename = SanitizeFilename(Basename + ".pdf"),
                        Password = BuildPasswordMap(Pages.Where(P => P.IsCoverPage)),
                        ProtectionLifted = Invoke.ProtectionLifted,
                        Invoke = Invoke
                    });
                }
            }

            // Collisions are resolved once all names exist, in item order, so the earliest item
            // keeps the plain name.
            ResolveFilenameCollisionsFromSource(Items);
            return Items;
        }

        /// <summary>
        /// Matching ignores case. Three "a.pdf" items become "a.pdf", "a_0001.pdf" and
        /// "a_0002.pdf", because the counter stored for "a.pdf" goes 1, 2, 3. A later item
        /// literally named "a_0001.pdf" is already taken, so it becomes "a_0001_0001.pdf".
        /// </summary>
        private static void ResolveFilenameCollisionsFromSource(List<WorkItem> Items)
        {
            var Used = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            foreach (var Item in Items)
            {
                string Canonical = Item.DestinationFilename;

                if (!Used.ContainsKey(Canonical))
                {
                    Used[Canonical] = 1;
                    continue;
                }

                string Stem = Path.GetFileNameWithoutExtension(Canonical);
                string Ext = Path.GetExtension(Canonical);
                int Counter = Used[Canonical];
                string Candidate;

                do
                {
                    Candidate = string.Format("{0}_{1:0000}{2}", Stem, Counter, Ext);
                    Counter++;
                } while (Used.ContainsKey(Candidate));

                Used[Canonical] = Counter;
                Used[Candidate] = 1;
                Item.DestinationFilename = Candidate;
            }
        }

        /// <summary>
        /// Builds a JSON object from cover FileName to password, with a null password becoming
        /// Default.String and entries without a FileName skipped. With no entries it returns
        /// Default.String, and RunOne then sets no password property.
        /// </summary>
        private static string BuildPasswordMap(IEnumerable<PageToMerge> Covers)
        {
            var Map = new JSONObject();
            foreach (var Cover in Covers)
            {
                if (string.IsNullOrEmpty(Cover.FileName)) continue;
                Map.Add(Cover.FileName, Cover.Password ?? Default.String);
            }
            return Map.Count > 0 ? Map.ToString() : Default.String;
        }

        private static bool RunOne(WorkItem Item, string ProfileId, string Directory, string FileExistsAction, System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>> OverridesCache)
        {
            string TrackFile = string.Empty;

            try
            {
                // Each item gets its own GUID-named track file, so parallel jobs never share one.
                TrackFile = Path.Combine(Path.GetTempPath(), "AlvavexPdfWrap", "SeparateSaveTracks", Guid.NewGuid().ToString() + ".track");
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(TrackFile));

                using (var Job = new AlvavexPdfbrewerApiJob(0))
                {
                    string MainInputFile = Item.MainPath;
                    // Driver sources get this fixed marker as the input filename instead of the
                    // invoke's path, while the pages still go in through MultipleSourcesArray.
                    if (Item.Invoke.Source == InvokeSource.Driver || Item.Invoke.Source == InvokeSource.PostScriptDriver)
                    {
                        MainInputFile = "Alvavex-PDF-Spooler-File-Input.OverrideBrokenConnection";
                    }

                    Job.setProperty(AlvavexProperty.LicenseCompany, Alvavex.Wrappers.PdfLicenseUtils.GetLicenseCompany());
                    Job.setProperty(AlvavexProperty.LicenseKey, Alvavex.Wrappers.PdfLicenseUtils.GetLicenseKey());
                    Job.setProperty(AlvavexProperty.UsedProfile, ProfileId);
                    Job.setProperty(AlvavexProperty.InputFilename, MainInputFile);
                    Job.setProperty(AlvavexProperty.DestinationDirectory, Directory);
                    Job.setProperty(AlvavexProperty.DestinationFilename, Item.DestinationFilename);
                    Job.setProperty(AlvavexProperty.SaveLocation, "Local");
                    Job.setProperty(AlvavexProperty.FileQuery, "");
                    if (!string.IsNullOrEmpty(FileExistsAction))
                    {
                        Job.setProperty(AlvavexProperty.FileExistsAction, FileExistsAction);
                    }
                    Job.setProperty(AlvavexProperty.ApiSynchronization, "");
                    Job.setProperty(AlvavexProperty.TrackFile, TrackFile);
                    Job.setProperty(AlvavexProperty.MultipleSourcesArray, Item.MultipleSources.ToString());

                    if (!string.IsNullOrEmpty(Item.Password))
                    {
                        Job.setProperty(AlvavexProperty.PasswordArray, Item.Password);
                    }

                    if (Item.ProtectionLifted)
                    {
                        Job.setProperty(AlvavexProperty.NoDocumentFillinKeysOverride, "true");
                    }

                    // Forwarded properties go in after the base ones, so ShiftIfAppendRoot reads
                    // the job's JSONCount as it stands at this point.
                    ApplyForwardedProperties(Job, Item.Invoke, OverridesCache);

                    Job.start();
                    // The item's result is print's return value; an exception anywhere above is
                    // logged and counts as failure.
                    return Job.print();
                }
            }
            catch (Exception Ex)
            {
                QuickLogger.LogError(string.Format("Separate/Save item failed: {0}", Ex));
                return false;
            }
            finally
            {
                // The track file is removed after both success and failure. If deleting it throws,
                // it is scheduled for deletion on restart.
                if (File.Exists(TrackFile))
                {
                    try
                    {
                        File.Delete(TrackFile);
                    }
                    catch
                    {
                        FileUtils.DeleteFileOnRestart(TrackFile);
                    }
                }
            }
        }

        /// <summary>
        /// These paths are copied from an invokation's Configuration onto each of its jobs.
        /// </summary>
        private static readonly string[] PathsToForward = new[]
        {
            ForwardEmbeddedFilesListPath,
            ForwardEmbedFilenamesEnabledPath,
        };

        /// <summary>
        /// Entries under these roots are appended after the job's existing array entries instead of
        /// overwriting them.
        /// </summary>
        private static readonly string[] AppendArrayRoots = new[]
        {
            ForwardEmbeddedFilesListPath,
        };

        /// <summary>
        /// Does nothing for a null invokation or one without cached pairs. Otherwise it sets each
        /// cached pair on the job, shifting array members of append roots.
        /// </summary>
        private static void ApplyForwardedProperties(AlvavexPdfbrewerApiJob Job, Invokation Source, Dictionary<Guid, List<KeyValuePair<string, string>>> Cache)
        {
            if (Source == null) return;
            if (!Cache.TryGetValue(Source.Id, out var Flat)) return;
            if (Flat.Count == 0) return;

            // This map is created per call, so a job's count is read once per root and all members
            // of one list share the same base.
            var AppendBases = new Dictionary<string, int>();

            foreach (var Pair in Flat)
            {
                string TargetPath = ShiftIfAppendRoot(Pair.Key, Job, AppendBases);
                Job.setProperty(TargetPath, Pair.Value);
            }

            // This runs after the forwarding loop, so "true" takes precedence over any forwarded
            // value for the same path.
            foreach (var Pair in Flat)
            {
                if (Pair.Key.StartsWith(ForwardEmbeddedFilesListPath))
                {
                    Job.setProperty(ForwardEmbedFilenamesEnabledPath, "true");
                    break;
                }
            }
        }

        // Rewrites "Root/JSON[i]/leaf" to point one slot past the engine's current end-of-array.
        // Returns the path unchanged when Path isn't an array member of a known append-root.
        private static string ShiftIfAppendRoot(string PropertyPath, AlvavexPdfbrewerApiJob Job, Dictionary<string, int> Bases)
        {
            foreach (string RootPath in AppendArrayRoots)
            {
                string Prefix = RootPath + "/JSON[";
                if (!PropertyPath.StartsWith(Prefix)) continue;

                int Close = PropertyPath.IndexOf(']', Prefix.Length);
                // A key with no closing bracket or no numeric index is returned unchanged.
                if (Close < 0) return PropertyPath;

                int PathIndex;
                if (!int.TryParse(PropertyPath.Substring(Prefix.Length, Close - Prefix.Length), out PathIndex)) return PropertyPath;

                int BaseIndex;
                // If JSONCount doesn't parse, TryParse leaves BaseIndex at 0 and indices are used
                // as they are.
                if (!Bases.TryGetValue(RootPath, out BaseIndex))
                {
                    int.TryParse(Job.getProperty(RootPath + "/JSONCount"), out BaseIndex);
                    Bases[RootPath] = BaseIndex;
                }

                // With JSONCount "3", "Root/JSON[1]/Name" becomes "Root/JSON[4]/Name".
                return RootPath + "/JSON[" + (BaseIndex + PathIndex) + "]" + PropertyPath.Substring(Close + 1);
            }

            return PropertyPath;
        }

        /// <summary>
        /// Invokes that are null, lack Original or have a blank Configuration are skipped. A parse
        /// error logs and skips only that invoke, and only non-empty lists are stored.
        /// </summary>
        private static Dictionary<Guid, List<KeyValuePair<string, string>>> BuildOverridesCache(IEnumerable<Invokation> Invokes)
        {
            var Cache = new Dictionary<Guid, List<KeyValuePair<string, string>>>();

            foreach (var Invoke in Invokes)
            {
                if (Invoke == null || Invoke.Original == null || string.IsNullOrWhiteSpace(Invoke.Configuration)) continue;

                var Flat = new List<KeyValuePair<string, string>>();

                try
                {
                    var Parsed = JSON.Parse(Invoke.Configuration);
                    if (Parsed == null) continue;

                    ExtractForwardedProperties(Parsed, Flat);
                    FilterFlattenedEmbeddedFilesByMailSubject(Flat, Parsed);
                }
                catch (Exception Ex)
                {
                    QuickLogger.LogError(string.Format("Separate/Save: could not parse Configuration for invokation {0}: {1}", Invoke.Id, Ex.Message));
                    continue;
                }

                if (Flat.Count > 0)
                {
                    Cache[Invoke.Id] = Flat;
                }
            }

            return Cache;
        }

        /// <summary>
        /// Reads each forwarded path from the parsed Configuration; a failure on one path is logged
        /// and the other paths still run.
        /// </summary>
        private static void ExtractForwardedProperties(JSONNode Parsed, List<KeyValuePair<string, string>> Out)
        {
            foreach (string Path in PathsToForward)
            {
                try
                {
                    JSONNode Section = DescendByPath(Parsed, Path);
                    if (Section == null) continue;

                    if (Section.IsArray)
                    {
                        int I = 0;
                        foreach (JSONNode Member in Section.AsArray)
                        {
                            if (Member != null && Member.IsObject)
                            {
                                foreach (KeyValuePair<string, JSONNode> Child in Member.AsObject)
                                {
                                    if (Child.Value == null) continue;
                                    // Array members become "Path/JSON[i]/Key" and scalars stay "Path".
                                    // Index i counts non-object members too, so gaps are possible.
                                    Out.Add(new KeyValuePair<string, string>(Path + "/JSON[" + I + "]/" + Child.Key, Child.Value.Value));
                                }
                            }
                            I++;
                        }
                    }
                    else if (Section.IsString || Section.IsNumber || Section.IsBoolean)
                    {
                        // Object sections and missing sections add nothing; a scalar keeps its
                        // bare path as the key.
                        Out.Add(new KeyValuePair<string, string>(Path, Section.Value));
                    }
                }
                catch (Exception Ex)
                {
                    QuickLogger.LogError("Separate/Save: skipping forwarded property " + Path + ": " + Ex.Message);
                }
            }
        }

        /// <summary>
        /// Leaves the list unchanged when it has no entries, when no entry has a non-blank
        /// MailSubject, or when the configured MailSubject is blank. Otherwise only entries whose
        /// trimmed subject is blank or exactly equal (ordinal) to the configured one are kept.
        /// </summary>
        private static void FilterFlattenedEmbeddedFilesByMailSubject(List<KeyValuePair<string, string>> Flat, JSONNode Parsed)
        {
            var ListsByIndex = new Dictionary<int, Dictionary<string, string>>();

            foreach (var Kvp in Flat)
            {
                if (!TryParseEmbeddedListKey(Kvp.Key, ForwardEmbeddedFilesListPath, out int I, out string Leaf)) continue;
                if (!ListsByIndex.TryGetValue(I, out var Leaves))
                {
                    Leaves = new Dictionary<string, string>(StringComparer.Ordinal);
                    ListsByIndex[I] = Leaves;
                }
                // If a leaf name repeats within one index, the last value wins.
                Leaves[Leaf] = Kvp.Value;
            }

            if (ListsByIndex.Count == 0) return;

            bool AnyPopulated = false;
            foreach (var Leaves in ListsByIndex.Values)
            {
                if (Leaves.TryGetValue("MailSubject", out string Subject) && !string.IsNullOrWhiteSpace(Subject))
                {
                    AnyPopulated = true;
                    break;
                }
            }
            if (!AnyPopulated) return;

            var SectionNode = DescendByPath(Parsed, MailSubjectConfigPath);
            string MailSubject = (SectionNode?.Value ?? Default.String).Trim();
            if (MailSubject.Length == 0) return;

            var Kept = ListsByIndex.Keys.OrderBy(I => I).ToList();
            var Matching = new List<int>();
            foreach (int I in Kept)
            {
                string Subject = ListsByIndex[I].TryGetValue("MailSubject", out string S) ? (S ?? Default.String).Trim() : Default.String;
                // With configured subject "Invoice" and entries 0 "Invoice", 1 "Order" and 2
                // without a subject, entries 0 and 2 are kept.
                if (Subject.Length == 0 || string.Equals(Subject, MailSubject, System.StringComparison.Ordinal))
                {
                    Matching.Add(I);
                }
            }

            string EmbedFilenamesEnabled = null;
            foreach (var Kvp in Flat)
            {
                if (Kvp.Key == ForwardEmbedFilenamesEnabledPath) { EmbedFilenamesEnabled = Kvp.Value; break; }
            }

            // Drops the flag and every list member key. A key equal to the root, or only one
            // character longer, stays.
            Flat.RemoveAll(K => K.Key == ForwardEmbedFilenamesEnabledPath || (K.Key.StartsWith(ForwardEmbeddedFilesListPath, StringComparison.Ordinal) && K.Key.Length > ForwardEmbeddedFilesListPath.Length + 1));

            // Kept entries are renumbered from 0 in ascending old-index order, so old 0 and 2
            // become 0 and 1.
            for (int NewIndex = 0; NewIndex < Matching.Count; NewIndex++)
            {
                int OldIndex = Matching[NewIndex];
                foreach (var Leaf in ListsByIndex[OldIndex])
                {
                    Flat.Add(new KeyValuePair<string, string>(ForwardEmbeddedFilesListPath + "[" + NewIndex + "]/" + Leaf.Key, Leaf.Value));
                }
            }

            // The flag is re-added, with its forwarded value or "true", only when something was
            // kept; if nothing matches, both list and flag are gone.
            if (Matching.Count > 0)
            {
                Flat.Add(new KeyValuePair<string, string>(ForwardEmbedFilenamesEnabledPath, EmbedFilenamesEnabled ?? "true"));
            }
        }

        /// <summary>
        /// Accepts only "Root/JSON[n]/leaf" with an integer n and a non-empty leaf.
        /// "Root/JSON[2]/MailSubject" gives 2 and "MailSubject", while "Root/JSON[2]" returns
        /// false.
        /// </summary>
        private static bool TryParseEmbeddedListKey(string Key, string Root, out int Index, out string LeafName)
        {
            Index = 0;
            LeafName = null;
            string Prefix = Root + "/JSON[";
            if (!Key.StartsWith(Prefix, StringComparison.Ordinal)) return false;
            int Close = Key.IndexOf(']', Prefix.Length);
            if (Close < 0) return false;
            if (!int.TryParse(Key.Substring(Prefix.Length, Close - Prefix.Length), out Index)) return false;
            if (Close + 1 >= Key.Length || Key[Close + 1] != '/') return false;
            LeafName = Key.Substring(Close + 2);
            return LeafName.Length > 0;
        }

        /// <summary>
        /// Follows the '/' segments with the indexer and returns null once the current node
        /// compares equal to null.
        /// </summary>
        private static JSONNode DescendByPath(JSONNode Root, string SlashPath)
        {
            JSONNode Node = Root;

            foreach (string Segment in SlashPath.Split('/'))
            {
                if (Node == null) return null;
                Node = Node[Segment];
            }

            return Node;
        }

        /// <summary>
        /// Each invalid filename character becomes "_", so "a:b?.pdf" becomes "a_b_.pdf".
        /// </summary>
        private static string SanitizeFilename(string Name)
        {
            return string.Join("_", Name.Split(Path.GetInvalidFileNameChars()));
        }
    }
}
