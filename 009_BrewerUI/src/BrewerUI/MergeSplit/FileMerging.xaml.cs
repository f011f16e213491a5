/*
 * Builds a window that gathers pages into the view model's PagesToMerge collection, which
 * MergePanel edits, and turns that collection into the delimited strings that the connector's
 * merge action reads. The window starts either from a vertical-bar separated file list, injected
 * once on Loaded, or from a shared collection that it edits as a picker for another window through
 * AdaptAsExternalUtil. MergeClick asks for a target path, builds the input, rotation and password
 * strings on a background worker with DoMergePageWise or DoMergeFileWise, runs the merge and
 * closes. After Loaded, messages from other instances reach MainWindowMessageEvent and either add
 * files or show a dialog whose answer is sent back.
 */
using BrewerUI.Localization;
using BrewerUI.Feedback;
using BrewerUI.Utils;
using Alvavex.UI;
using Alvavex.UI.CommonStyle;
using Alvavex.UI.Neo;
using SimpleJSON;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using Alvavex.UI.SeamlessRedux;
using System.ComponentModel;

namespace BrewerUI.MergeSplit
{
    /// <summary>
    /// Interaction logic for FileMerging.xaml
    /// </summary>
    public partial class FileMerging : WindowNeo
    {
        /// <summary>
        /// Holds the localized title text; UpdateTitle reads its Content to compose the window
        /// title.
        /// </summary>
        private ProxyFrameworkElement WindowTitleHandler;
        private SettingsConnector Connector;
        private FileMergingViewModel VM;
        /// <summary>
        /// Set once AdaptAsExternalUtil has run; it guards against repeated adaptation and changes
        /// what closing the window does.
        /// </summary>
        private bool MorfedAsUtil;

        /// <summary>
        /// Shared setup for both public constructors, which then create the view model themselves.
        /// </summary>
        private FileMerging(SettingsConnector Connector)
        {
            this.Connector = Connector;
            // The title handler is built before InitializeComponent, with UpdateTitle as its
            // callback, so the title can be refreshed from the localized text.
            ProxyFrameworkElement.Builder(ref WindowTitleHandler, Strings.ID_BREWERSUITEUI_MERGESPLIT_TITLE, UpdateTitle, true);
            InitializeComponent();
            // When the property is false the logo stays visible but stops reacting to clicks.
            if (!Connector.getPropertyAsBool(Properties.MSEC_CAN_ACCESS_BREWER))
            {
                Logo.Cursor = null;
                Logo.MouseUp -= VisitBrewerMouseUp;
            }
        }

        public FileMerging(SettingsConnector Connector, string Files) : this(Connector)
        {
            VM = new FileMergingViewModel(Connector, ShowErrorToast);
            DataContext = VM;
            // Declared before it is assigned so the lambda can refer to itself and remove its own
            // subscription.
            RoutedEventHandler FilesInjector = null;
            FilesInjector = (sender, e) =>
              {
                  // The builder creates the page entries; the undo manager lets additions be
                  // undone, and errors go to the toast.
                  ProcessFileInfo Info = new ProcessFileInfo(VM.PagesToMerge, new PageToMergeBuilder())
                  {
                      UndoRedoManager = VM.URManager,
                      ShowErrorToast = ShowErrorToast,
                      Host = this
                  };
                  // Files holds one path per vertical-bar separated segment, for example
                  // "a.pdf|b.pdf" gives two files.
                  MergeHelper.ProcessFilesAsync(Files.Split(PdfBrewerConstants.CHAR_VERTICALBAR), Info);
                  // Unsubscribing makes the injection run only on the first Loaded.
                  Loaded -= FilesInjector;
              };
            Loaded += FilesInjector;
        }

        /// <summary>
        /// Used when another owner supplies its own collection and page creator; no files are
        /// injected here.
        /// </summary>
        public FileMerging(SettingsConnector Connector, RangeObservableCollection<PageToMerge> Collection, PageToMergeCreator Creator) : this(Connector)
        {
            VM = new FileMergingViewModel(Connector, ShowErrorToast, Collection);
            VM.PageCreator = Creator;
            DataContext = VM;
        }

        /// <summary>
        /// Runs at finalization, not at close, and ignores every failure, so a missing or locked
        /// temp directory is left alone.
        /// </summary>
        ~FileMerging()
        {
            try { Directory.Delete(Path.Combine(Path.GetTempPath(), UtilStrings.ID_BREWERSUITE_TEMPPREFIX, Constants.TEMPFILE_MERGECL_DIRATE), true); }
            catch { }
        }

        public bool ShowPages => VM.ShowPagesToMerge;
        public bool Accepted { get; private set; }

        /// <summary>
        /// Turns the window into a page picker whose merge button only accepts and closes; the
        /// owner reads Accepted and ShowPages afterwards.
        /// </summary>
        public void AdaptAsExternalUtil(bool ShowPages)
        {
            if (MorfedAsUtil) return;
            // Locking recording keeps the setup steps below out of the undo history, so UndoAll on
            // cancel reverts only the user's edits.
            VM.URManager.LockActionRecording();

            VM.Subscribe();
            VM.ShowPagesToMerge = ShowPages;
            // Replaces the merge handler, so MergeClick never runs in this mode.
            FileMergingMerge.Click -= MergeClick;
            FileMergingMerge.Click += (sender, e) =>
            {
                Accepted = true;
                Close();
            };
            FileMergingMerge.Content = PublicVoidProxyElements.Peek(Strings.ID_BREWERSUITEUI_MERGESPLIT_SELECT).ToString();
            GenericExtensions.SetTextIcon(FileMergingMerge, FontAwesome5.SolidIcons.Check);
            // Closing without accepting restores the original view mode and undoes every recorded
            // edit, leaving the shared collection as it was.
            Closing += (sender, e) => { if (!Accepted) { VM.ShowPagesToMerge = ShowPages; VM.URManager.UndoAll(); } };

            VM.URManager.UnlockActionRecording();

            MorfedAsUtil = true;
        }

        /// <summary>
        /// Combines the connector's FILENAME property, the separator constant and the localized
        /// title.
        /// </summary>
        public void UpdateTitle() => Title = Connector.getProperty(Properties.FILENAME) + Constants.STRING_SEPARATOR + WindowTitleHandler.Content;

        public void ShowErrorToast(string Message) => Toasty.ShowToast(ToastType.Error, Message, true);

        /// <summary>
        /// Needs at least one page that is not removed: CalcSuggestedMergeName calls First on those
        /// pages, and the save dialog reads the directory of PagesToMerge[0]. Without one, nothing
        /// is done.
        /// </summary>
        private async void MergeClick(object sender, RoutedEventArgs e)
        {
            // The feedback screen is awaited, so it finishes before any merge work starts.
            if (FeedbackUtils.FreewareFeedbackNeeded(Connector))
                await ScreenOverlay.ShowScreen(this, new FreewareFeedback(new SettingsModel(Connector, Constants.STRING_EMPTY)));

            // While MergeHelper is still processing, the merge is refused with an information
            // toast and the window stays open.
            if (MergeHelper.IsProcessing())
            {
                Toasty.ShowToast(ToastType.Information, (string)PublicVoidProxyElements.Peek(Strings.ID_BREWERSUITEUI_MERGESPLIT_PROCESSING), true);
                return;
            }

            if (!VM.PagesToMerge.Any(P => !P.Removed)) return;
            var Name = CalcSuggestedMergeName();
            string File = UIHelper.SavePDFAs(Name, VM.PagesToMerge[0].Directory);
            // An empty result means the save dialog was cancelled.
            if (string.IsNullOrWhiteSpace(File)) return;

            // Disabling the grid blocks edits to the collection while the worker reads it on
            // another thread.
            MainGrid.IsEnabled = false;
            BackgroundWorker Worker = new BackgroundWorker();
            Worker.DoWork += (WorkSender, WorkArgs) =>
            {
                string StringInputFilename, StringPageRotation, FilePasswords;
                // In page view every page that is not removed is merged one by one; in file view
                // only cover pages are passed, one entry per whole file.
                if (VM.ShowPagesToMerge)
                    DoMergePageWise(VM.PagesToMerge.Where(Item => !Item.Removed), out StringInputFilename, out StringPageRotation, out FilePasswords);
                else DoMergeFileWise(VM.PagesToMerge.Where(Item => Item.IsCoverPage), out StringInputFilename, out StringPageRotation, out FilePasswords);
                // The lowercased extension is compared, so "Out.PDF" is kept as is while "out"
                // becomes "out" plus the PDF extension.
                if (Path.GetExtension(File.ToLower()) != FileTypes.PDF) File += FileTypes.PDF;
                Connector.setProperty(Properties.OUTPUT_FILENAME, File);
                Connector.setProperty(Properties.INPUT_FILENAME, StringInputFilename);
                Connector.setProperty(Properties.PAGE_ROTATION, StringPageRotation);
                Connector.setProperty(Properties.INTER_FILENAMEPASSWORD, FilePasswords);
                // The four properties must be set before execute, because the merge action reads
                // them from the connector.
                Connector.execute(Actions.MERGE_FILES);
            };
            // The window closes when the worker ends successfully; on an error it shows a toast
            // and stays open.
            Worker.RunWorkerCompleted += (WorkSender, WorkArgs) => Application.Current.Dispatcher.Invoke(() =>
             {
                 if (WorkArgs.Error != null)
                 {
                     MainGrid.IsEnabled = true;
                     ShowErrorToast(WorkArgs.Error.Message);
                     return;
                 }
                 Close();
             }
            );
            Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Names the output by what is left: one page, a whole file, a contiguous range, a mixed
        /// selection of one file, or several files.
        /// </summary>
        private string CalcSuggestedMergeName()
        {
            var UnremovedPages = VM.PagesToMerge.Where(P => !P.Removed);
            var FirstUnremoved = UnremovedPages.First();

            if (UnremovedPages.All(P => P.FileId == FirstUnremoved.FileId))
            {
                var Count = UnremovedPages.Count();
                if (Count == 1) return string.Format(Strings.ID_BREWERSUITEUI_MERGESPLIT_ONEPAGE,
                        FirstUnremoved.FileNameWithoutExtension, FirstUnremoved.Page);
                if (FirstUnremoved.TotalPages == Count) return FirstUnremoved.FileNameWithoutExtension;
                // Subtracting each page's index from its number gives one value for a contiguous
                // run: pages 3,4,5 give 3,3,3, while pages 3,5 give 3,4.
                var Distinct = UnremovedPages.Select((A, B) => A.Page - B).Distinct();
                // True when at most one distinct value exists, that is, when the pages form one
                // ascending run without gaps.
                if (!Distinct.Skip(1).Any())
                {
                    var Min = UnremovedPages.Min(P => P.Page);
                    var Max = UnremovedPages.Max(P => P.Page);
                    return string.Format(Strings.ID_BREWERSUITEUI_MERGESPLIT_ISOLATEDMERGE, FirstUnremoved.FileNameWithoutExtension, Min, Max);
                }
                return string.Format((string)PublicVoidProxyElements.Peek(Strings.ID_BREWERSUITEUI_MERGESPLIT_UNIQUEMERGE), FirstUnremoved.FileNameWithoutExtension);
            }
            return (string)PublicVoidProxyElements.Peek(Strings.ID_BREWERSUITEUI_MERGESPLIT_MULTIMERGE);
        }

        /// <summary>
        /// Builds one entry per file, with paths escaped for percent signs and the delimiter;
        /// rotations refer to output page positions.
        /// </summary>
        public static void DoMergeFileWise(IEnumerable<PageToMerge> Source, out string StringInputFilename, out string StringPageRotation, out string FilePasswords)
        {
            StringInputFilename = StringPageRotation = FilePasswords = Constants.STRING_EMPTY;
            int Accumulator = 0;
            foreach (var Item in Source)
            {
                // Percent signs are doubled and any delimiter inside the path is replaced, so the
                // path cannot break the list.
                StringInputFilename += Item.Path.Replace(FileTypes.PERCENT, Constants.STRING_DOUBLEPERCENT).Replace(Strings.AllowedMergeSplitDelimiters, Constants.STRING_FILESPRESERVEDIMITER) + Strings.AllowedMergeSplitDelimiters;
                FilePasswords += Item.Password + Strings.AllowedMergeSplitDelimiters;
                if (Item.RotationOffset != 0)
                {
                    // Positions are 1-based and cover the whole file: with files of 3 and 2 pages,
                    // a rotated second file gives From 4 and To 5.
                    int From = Accumulator, To = Accumulator + Item.TotalPages;
                    From++;
                    StringPageRotation += Constants.STRING_10NUMBERSIGN + From.ToString() + PdfBrewerConstants.CHAR_RANGE[0].ToString() + To.ToString() + PdfBrewerConstants.CHAR_CAP + Item.RotationOffset.ToString() + Strings.AllowedMergeSplitDelimiters;
                }
                Accumulator += Item.TotalPages;
            }
        }

        /// <summary>
        /// Packs consecutive pages of one file into runs and equal rotations into runs of output
        /// positions; Source must not be empty, because Last is called at the end.
        /// </summary>
        public static void DoMergePageWise(IEnumerable<PageToMerge> Source, out string StringInputFilename, out string StringPageRotation, out string FilePasswords)
        {
            StringInputFilename = StringPageRotation = FilePasswords = Constants.STRING_EMPTY;
            int Accumulator = 0;
            string PreviousFile = null;
            string PreviousPassword = null;
            // From/To track the current run of source pages; the rotation pair tracks output
            // positions, which always increase by one.
            int FromRun = 1, ToRun = 0;
            int? RotationRun = null;
            int FromRotationRun = 1, ToRotationRun = 0;

            foreach (var Item in Source)
            {
                Accumulator++;
                // A page extends the run if it comes from the same path and directly follows it;
                // the first page opens the first run.
                if ((PreviousFile == Item.Path && ToRun + 1 == Item.Page) || PreviousFile == null)
                {
                    ToRun = Item.Page;
                    if (PreviousFile == null)
                    {
                        PreviousFile = Item.Path;
                        PreviousPassword = Item.Password;
                        FromRun = Item.Page;
                    }
                }
                else
                {
                    // Closing a run writes its range and path, for example pages A1, A2, B1 give
                    // "1-2" for A before B opens a new run.
                    StringInputFilename += Constants.STRING_10NUMBERSIGN + (FromRun == ToRun ? FromRun.ToString() : FromRun + PdfBrewerConstants.CHAR_RANGE[0].ToString() + ToRun) +
                        PdfBrewerConstants.CHAR_CAP + PreviousFile.Replace(FileTypes.PERCENT, Constants.STRING_DOUBLEPERCENT).Replace(Strings.AllowedMergeSplitDelimiters, Constants.STRING_FILESPRESERVEDIMITER) + Strings.AllowedMergeSplitDelimiters;
                    PreviousFile = Item.Path; FromRun = Item.Page; ToRun = FromRun;
                    // One password is written per run, matching the number of entries in the input
                    // string.
                    FilePasswords += PreviousPassword + Strings.AllowedMergeSplitDelimiters;
                    PreviousPassword = Item.Password;
                }

                // Rotations of 0, 90, 90, 0 form the runs 1 (0), 2-3 (90) and 4 (0), and only the
                // range 2-3 is written.
                if (RotationRun == Item.RotationOffset || !RotationRun.HasValue)
                {
                    ToRotationRun = Accumulator;
                    if (!RotationRun.HasValue)
                    {
                        RotationRun = Item.RotationOffset;
                        FromRotationRun = Accumulator;
                    }
                }
                else
                {
                    // Runs with no rotation are skipped; the string lists only rotated ranges.
                    if (RotationRun != 0) StringPageRotation += Constants.STRING_10NUMBERSIGN + (FromRotationRun == ToRotationRun ? FromRotationRun.ToString() : FromRotationRun + PdfBrewerConstants.CHAR_RANGE[0].ToString() + ToRotationRun) +
                           PdfBrewerConstants.CHAR_CAP + RotationRun.ToString() + Strings.AllowedMergeSplitDelimiters;
                    RotationRun = Item.RotationOffset;
                    FromRotationRun = Accumulator; ToRotationRun = FromRotationRun;
                }
            }
            // The loop writes a run only when the next one starts, so the last file and rotation
            // runs are written here.
            StringInputFilename += Constants.STRING_10NUMBERSIGN +
                (FromRun == ToRun ? FromRun.ToString() : FromRun + PdfBrewerConstants.CHAR_RANGE[0].ToString() + ToRun) +
                PdfBrewerConstants.CHAR_CAP + PreviousFile.Replace(FileTypes.PERCENT, Constants.STRING_DOUBLEPERCENT).Replace(Strings.AllowedMergeSplitDelimiters, Constants.STRING_FILESPRESERVEDIMITER) + Strings.AllowedMergeSplitDelimiters;
            FilePasswords += Source.Last().Password + Strings.AllowedMergeSplitDelimiters;
            if (RotationRun != 0) StringPageRotation += Constants.STRING_10NUMBERSIGN + (FromRotationRun == ToRotationRun ? FromRotationRun.ToString() : FromRotationRun + PdfBrewerConstants.CHAR_RANGE[0].ToString() + ToRotationRun) +
                    PdfBrewerConstants.CHAR_CAP + RotationRun.ToString() + Strings.AllowedMergeSplitDelimiters;
        }

        /// <summary>
        /// Returns a function that looks up a localized string by key.
        /// </summary>
        public System.Func<string, string> TranslatorProxy =>
            proxyFuncParam => (string)PublicVoidProxyElements.Peek(proxyFuncParam);

        private void SwitchModeClick(object sender, RoutedEventArgs e)
        {
            // Switching views clears the panel's selection.
            MergePanel.CleanSelection();
        }

        /// <summary>
        /// Returns the first descendant of type T with the given name, or null.
        /// </summary>
        private static T FindChildrenByName<T>(DependencyObject depObj, string Name) where T : FrameworkElement
        {
            foreach (var child in Alvavex.UI.CommonStyle.Utils.FindChildren<T>(depObj))
                if (child.Name == Name) return child;
            return null;
        }

        /// <summary>
        /// True when every file's pages appear in order from 1 to TotalPages without interruption,
        /// none is removed and no multi-page file has a changed rotation; these are the conditions
        /// under which file view shows the same result.
        /// </summary>
        private bool PagesInSequenceAndComplete()
        {
            int TotalPages = 0, Current = 0;
            foreach (var Item in VM.PagesToMerge)
            {
                if (Item.Removed) return false;
                if (Item.TotalPages > 1 && Item.Rotation360 != Item.RotationOriginal360) return false;
                // A zero TotalPages marks the start of a file, which must begin at page 1.
                if (TotalPages == 0)
                {
                    if (Item.Page != 1) return false;
                    TotalPages = Item.TotalPages; Current = 1;
                }
                else
                {
                    if (Item.Page != Current + 1) return false;
                    Current = Item.Page;
                }
                // Reaching the last page resets the counters so the next entry must start a new
                // file.
                if (Current == TotalPages)
                {
                    TotalPages = 0; Current = 0;
                }
            }
            // A file cut off at the end leaves Current below TotalPages and fails.
            return Current == TotalPages;
        }

        /// <summary>
        /// Counts consecutive entries per FileId and checks each group's size against its
        /// TotalPages; unlike the first variant it ignores page order, removals and rotation.
        /// </summary>
        private bool PagesInSequenceAndComplete2()
        {
            Guid Previous = new Guid();
            int Current = 0, TotalPages = 0;
            foreach (var Item in VM.PagesToMerge)
            {
                if (Previous == Item.FileId) Current++;
                else
                {
                    if (Current != TotalPages) return false;
                    Previous = Item.FileId; Current = 1; TotalPages = Item.TotalPages;
                }
            }
            return Current == TotalPages;
        }

        /// <summary>
        /// True when the list holds pages 1, 2, … in order and its length equals the first page's
        /// TotalPages.
        /// </summary>
        private bool FileIsComplete(List<PageToMerge> Pages)
        {
            if (Pages.Count < 1) return false;
            int Current = 1;
            foreach (var Item in Pages)
            {
                if (Item.Page != Current++) return false;
            }
            if (Current != Pages[0].TotalPages + 1) return false;
            return true;
        }

        private void AddFileToMergeClick(object sender, RoutedEventArgs e)
        {
            MergePanel.AddFileDialog();
        }

        /// <summary>
        /// Runs in the preview phase so that setting Handled stops the radio button from switching
        /// when the page order cannot be shown as files.
        /// </summary>
        private async void ViewFilesModeMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!PagesInSequenceAndComplete())
            {
                e.Handled = true;
                // Choice 0 is the yes button; on yes the pages are restored and the mode is
                // switched by hand. Otherwise the click stays suppressed and page view remains.
                if (await DialogOverlay.ShowMessage(this, (string)PublicVoidProxyElements.Peek(Strings.ID_DIALOG_ORDERWARNING_SUBTITLE),
                    (string)PublicVoidProxyElements.Peek(Strings.ID_DIALOG_ORDERWARNING_TITLE), (string)PublicVoidProxyElements.Peek(Strings.ID_CONFIRM_YES),
                    (string)PublicVoidProxyElements.Peek(Strings.ID_CONFIRM_NO), null, DialogOverlayImage.DocumentWarning, null) == 0)
                {
                    FixPages();
                    VM.ShowPagesToMerge = false;
                    (sender as RadioButton).IsChecked = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Regroups pages by file in the order each file first appears, sorts them by page number,
        /// and resets rotation and removal so file view matches the content.
        /// </summary>
        private void FixPages()
        {
            var Ids = VM.PagesToMerge.GroupBy(x => x.FileId).Select(x => x.FirstOrDefault().FileId).ToList();
            List<List<PageToMerge>> Groups = new List<List<PageToMerge>>();
            foreach (var id in Ids)
            {
                var Group = VM.PagesToMerge.Where(Item => Item.FileId == id).OrderBy(Item => Item.Page).ToList();
                Groups.Add(Group);
            }
            // Clearing before adding back keeps the collection free of duplicates; the items are
            // the same objects, only reordered.
            VM.PagesToMerge.Clear();
            foreach (var Group in Groups)
            {
                foreach (var Item in Group)
                {
                    Item.Rotation = Item.RotationOriginal;
                    Item.Removed = false;
                    VM.PagesToMerge.Add(Item);
                }
            }
        }

        /// <summary>
        /// Passes the constant to Process.Start, which opens it with the shell's default handler.
        /// </summary>
        private void VisitBrewerMouseUp(object sender, MouseButtonEventArgs e) => System.Diagnostics.Process.Start(Constants.URL_BREWER);

        private void AddEmptyPage(object sender, RoutedEventArgs e)
        {
            // An empty path is what the panel treats as a blank page.
            MergePanel.AddFile(Constants.STRING_EMPTY);
        }

        private void FileMergingWindowClosed(object sender, EventArgs e)
        {
            // In picker mode the view model's subscriptions end, but running merge processes are
            // left to the owner.
            if (MorfedAsUtil)
            {
                VM.Unsubscribe();
                return;
            }
            MergeHelper.KillRunningProcesses();
        }

        private void FileMergingWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Subscribing on Loaded means messages that arrive before the window is loaded are not
            // handled here.
            MessageEvent += MainWindowMessageEvent;
        }

        /// <summary>
        /// Returns true only when the message was handled; malformed JSON or missing fields give
        /// false.
        /// </summary>
        private bool MainWindowMessageEvent(IntPtr Tag, string Message)
        {
            if (Tag == Messages.MergeSplitTag)
            {
                var Obj = JSON.Parse(Message)?.AsObject;
                if (Obj != null && Obj[Properties.PROPERTY_FILENAME] != null && Obj[Properties.PROPERTY_FILENAME].IsString)
                {
                    // The filename value holds vertical-bar separated paths, as in the
                    // constructor's file list.
                    MergePanel.AddFiles(Obj[Properties.PROPERTY_FILENAME].Value.Split(PdfBrewerConstants.CHAR_VERTICALBAR));
                    FlashWindow.FlashUntilActivated(this);
                    return true;
                }
            } else if (Tag == Messages.DisplayMessageTag && MergeHelper.AcceptsMessages)
            {
                var Obj = JSON.Parse(Message)?.AsObject;
                if (Obj != null && Obj[Properties.PROPERTY_MESSAGE] != null && Obj[Properties.PROPERTY_MESSAGE].IsString &&
                    Obj[Strings.PROPERTY_MESSAGE_TYPE] != null && Obj[Strings.PROPERTY_MESSAGE_TYPE].IsString && Enum.TryParse<MessageType>(Obj[Strings.PROPERTY_MESSAGE_TYPE].Value, out MessageType Type) &&
                    Obj[Strings.PROPERTY_MESSAGE_BUTTON] != null && Obj[Strings.PROPERTY_MESSAGE_BUTTON].IsString && Enum.TryParse<MessageButton>(Obj[Strings.PROPERTY_MESSAGE_BUTTON].Value, out MessageButton Button))
                {
                    // The async lambda makes Invoke return at the first await, so true is returned
                    // before the dialog is answered.
                    Dispatcher.Invoke(async () =>
                    {
                        // The sender's window handle comes as a decimal string, and the reply goes
                        // back to it.
                        var TargetHwnd = new IntPtr(long.Parse(Obj[Strings.PROPERTY_MESSAGE_SOURCEHWND].Value));
                        bool Result = await BrewerUi.displayMessage(Obj[Properties.PROPERTY_MESSAGE].Value, Type, Button);
                        // The result is sent as the text form of the bool.
                        SendMessage(TargetHwnd, Messages.DisplayMessageReplyTag, Result.ToString());
                    });
                    return true;
                }
            }
            return false;
        }
    }
}
