/*
 * Backs a merge window: an ordered observable list of page entries that the user fills by dropping
 * files, reorders by drag and drop, deletes from, and finally hands to a merge job through the
 * settings connector. Dropped PDFs and images are opened on a background task, one file at a time
 * behind a static semaphore. Other file types are first converted to a temporary PDF while a
 * placeholder entry sits in the list. Each entry gets an empty thumbnail image at once and its
 * bitmap later from a background render. The ShowPagesToMerge flag switches deleting, saving and
 * moving between single pages and whole files, grouped by a per-file Guid.
 */
using Alvavex.UI;
using Alvavex.Wrappers;
using GongSolutions.Wpf.DragDrop;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using System.Threading;
using System.Threading.Tasks;

namespace BrewerUI.Windows.MergeSplit
{
    /// <summary>
    /// The drag-and-drop handler of the bound list calls DragOver and Drop through IDropTarget;
    /// bound state is pushed to the view with OnPropertyChanged from the base class.
    /// </summary>
    public class FileMergingViewModel : ViewModelBase, IDropTarget
    {
        private const double Scaling = .50; //Thumbnail scaling factor
        private const double ThumbHeight = 148;
        private const double ThumbWidth = 105;
        /// <summary>
        /// Static with a count of one, so across all instances at most one ProcessPagesFromFile
        /// call runs past its wait at a time; that method releases it in its finally block.
        /// </summary>
        private static SemaphoreSlim PageProcessingSemaphore = new SemaphoreSlim(1, 1);
        private SettingsConnector Connector;
        /// <summary>
        /// False is file-wise mode, where delete, save and move act on every entry sharing a
        /// FileID; true is page-wise mode, where they act on single entries.
        /// </summary>
        private bool ShowPagesToMergeInternal = false;
        private Action<ToastType, string> ShowToast;
        /// <summary>
        /// Receives the file name, an attempt counter starting at 0, and true in the owner-password
        /// loop or false in the file-password loop; a null result cancels loading that file.
        /// </summary>
        private Func<string, int, bool, Task<LoginDialogData>> AskPassword;
        private Visibility PreviewPanelVisibilityInternal = Visibility.Collapsed;
        public const string ApiRibbonLc = "<LICENSE_COMPANY_PLACEHOLDER>";
        public const string ApiRibbonLk = "<LICENSE_KEY_PLACEHOLDER>";

        /// <summary>
        /// The collection handler is attached before any entry is added, so every entry added later
        /// gets its property-change hook in PagesCollectionChanged.
        /// </summary>
        public FileMergingViewModel(SettingsConnector Connector, Action<ToastType, string> ShowToast, Func<string, int, bool, Task<LoginDialogData>> AskPassword)
        {
            this.Connector = Connector;
            this.ShowToast = ShowToast;
            this.AskPassword = AskPassword;
            PagesToMerge = new ObservableCollection<PageToMerge>();
            PagesToMerge.CollectionChanged += PagesCollectionChanged;
            DeleteCommand = new RelayCommand(DeleteCommandFn);
            SaveSelectionCommand = new RelayCommand(SaveSelectionCommandFn);
        }
        /// <summary>
        /// The parameter is expected to be the view's selected items; any other type is ignored. In
        /// file mode one selected entry removes its whole file, e.g. selecting the cover of a
        /// three-page file removes all three entries.
        /// </summary>
        private void DeleteCommandFn(object Parameter)
        {
            if (Parameter is ObservableCollection<object>)
            {
                var TargetColection = Parameter as ObservableCollection<object>;
                //We copy the list in order to be able to modify it while we iterate through it
                List<PageToMerge> Selection = TargetColection.Cast<PageToMerge>().ToList();
                foreach (PageToMerge Page in Selection)
                {
                    if (ShowPagesToMerge)
                    {
                        PagesToMerge.Remove(Page);
                    }
                    else
                    {
                        //We copy the list in order to be able to modify it while we iterate through it
                        var DeleteList = PagesToMerge.Where(x => x.FileID == Page.FileID).ToList();
                        foreach (PageToMerge FilePage in DeleteList)
                        {
                            PagesToMerge.Remove(FilePage);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a default file name, asks for the output path, lets FileMerging build the input
        /// list and rotations, then runs the merge through the connector. Only a non-empty
        /// ObservableCollection&lt;object&gt; parameter is acted on.
        /// </summary>
        private void SaveSelectionCommandFn(object Parameter)
        {
            if (Parameter is ObservableCollection<object>)
            {
                var TargetColection = Parameter as ObservableCollection<object>;
                if (TargetColection.Count > 0)
                {
                    Collection<PageToMerge> SelectedPages = new Collection<PageToMerge>();

                    // The flag stays true only while every selected entry has the same FileID as
                    // the first one seen.
                    bool UseFilenameForDefault = true;
                    Guid FileID = Guid.Empty;
                    foreach (PageToMerge Page in TargetColection.Cast<PageToMerge>().ToList())
                    {
                        SelectedPages.Add(Page);
                        if (FileID == Guid.Empty)
                        {
                            FileID = Page.FileID;
                        }
                        if ((UseFilenameForDefault) && (Page.FileID != FileID))
                        {
                            UseFilenameForDefault = false;
                        }
                    }
                    // Example: three pages all from report.pdf give the localized template
                    // formatted with "report.pdf"; pages from two files give the different-pages
                    // name. In file mode the save dialog gets the different-pages name whatever
                    // this yields.
                    string DefaultName = (UseFilenameForDefault) ? string.Format(Localize.Get("FileMergingPagesFileName"), SelectedPages[0].FileName) : Localize.Get("FileMergingDifferentPagesFileName");
                    //We save the destination using the right extension (.pdf) if the user hasn"t written it down
                    string File = UIHelper.SavePDFAs((ShowPagesToMerge) ? DefaultName : Localize.Get("FileMergingDifferentPagesFileName"), SelectedPages[0].Directory);
                    if (!string.IsNullOrWhiteSpace(File))
                    {
                        string FileNames;
                        string PageRotation;
                        if (ShowPagesToMerge)
                        {
                            // Both helpers return the input file list and the page rotations as
                            // strings through out parameters, which are then passed on unchanged
                            // as connector properties.
                            FileMerging.DoMergePageWise(SelectedPages, out FileNames, out PageRotation);
                        }
                        else
                        {
                            FileMerging.DoMergeFileWise(SelectedPages, out FileNames, out PageRotation);
                        }
                        // The test lowercases first, so "Out.PDF" is kept as is while "out"
                        // becomes "out.pdf".
                        if (Path.GetExtension(File.ToLower()) != ".pdf")
                        {
                            File += ".pdf";
                        }
                        // All three properties are set before execute("mergefile"); on a false
                        // return the toast shows "Error", with MergeFileResult appended in
                        // parentheses when it is not blank.
                        Connector.setProperty("MergeOutputFileName", File);
                        Connector.setProperty("MergeInputFileNames", FileNames);
                        Connector.setProperty("MergePageRotation", PageRotation);
                        if (!Connector.execute("mergefile"))
                        {
                            string Message = "Error";
                            string MessageDetails = Connector.getProperty("MergeFileResult");
                            if (!string.IsNullOrWhiteSpace(MessageDetails))
                            {
                                Message += " (" + MessageDetails + ")";
                            }
                            ShowToast.Invoke(ToastType.Error, Message);
                        }
                    }
                }
            }
        }
        public ICommand DeleteCommand { get; }
        public ICommand SaveSelectionCommand { get; }
        /// <summary>
        /// Always the opposite of ShowPagesVisibility, so exactly one of the two views is visible
        /// for a given mode.
        /// </summary>
        public Visibility ShowDocumentsVisibility
        {
            get
            {
                return (!ShowPagesToMerge) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility ShowPagesVisibility
        {
            get
            {
                return (!ShowPagesToMerge) ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public ObservableCollection<PageToMerge> PagesToMerge { get; set; }
        /// <summary>
        /// ShowMergeButton and ShowGrid are both true once at least one entry exists;
        /// PagesCollectionChanged raises them on every change to the list.
        /// </summary>
        public bool ShowMergeButton
        {
            get
            {
                return (PagesToMerge.Count > 0);
            }
        }

        /// <summary>
        /// The insert adorner is always shown; external file drops get the Copy effect, and
        /// anything else, such as an internal reorder, gets Move.
        /// </summary>
        void IDropTarget.DragOver(IDropInfo Info)
        {
            Info.DropTargetAdorner = DropTargetAdorners.Insert;
            if ((Info.Data is IDataObject) && (((IDataObject)Info.Data).GetDataPresent(DataFormats.FileDrop)))
            {
                Info.Effects = DragDropEffects.Copy;
            }
            else
            {
                Info.Effects = DragDropEffects.Move;
            }
        }
        /// <summary>
        /// A file-drop list goes to OutsideDropProcess; any other data is treated as an internal
        /// move. Any exception is caught and discarded, so no message is shown for a failed drop.
        /// </summary>
        void IDropTarget.Drop(IDropInfo Info)
        {
            try
            {
                var FilePaths = Info.Data as System.Windows.DataObject;
                // Check wether  we have a filepath (filedrop context) or a PageObj we want to relocate
                if ((FilePaths != null) && (FilePaths.ContainsFileDropList()))
                {
                    var FilePathCollection = FilePaths.GetFileDropList();
                    if (FilePathCollection != null)
                    {
                        OutsideDropProcess(FilePathCollection.Cast<string>().ToList());
                    }
                }
                else
                {
                    LocalDropProcess(Info);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on a thread-pool task, so the drop returns at once. Files are handled in the given
        /// order, but ProcessPagesFromFile is async void and is not awaited; the shared semaphore
        /// is what keeps two files from loading at the same time.
        /// </summary>
        public void OutsideDropProcess(IEnumerable<string> Files)
        {
            Task.Run(() =>
            {
                foreach (string File in Files)
                {
                    string Extension = Path.GetExtension(File).ToLower();
                    // The extension is lowercased, so "A.PDF" and "a.pdf" both load directly; any
                    // extension outside these five goes through conversion.
                    if ((Extension == ".pdf") || (Extension == ".png") || (Extension == ".bmp") || (Extension == ".jpg") || (Extension == ".tif"))
                    {
                        ProcessPagesFromFile(File);
                    }
                    else
                    {
                        //Non-native document - we need to convert it to a pdf and then work with that file
                        string SourceFile = Path.GetFileNameWithoutExtension(File) + ".pdf";
                        // Each converted file gets its own folder named by a new Guid, so two
                        // sources with the same name do not overwrite each other's output.
                        string Directory = Path.Combine(Path.GetTempPath(), "AlvavexPdfBrewer", "MergeSplit", Guid.NewGuid().ToString());
                        System.IO.Directory.CreateDirectory(Directory);
                        PageToMerge PlaceholderPage = null;
                        try
                        {
                            //Create a placeholder page while we convert the non-PDF source to a PDF - this is necessary so that the concatenated PDFs remain in the right order
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // The three-argument constructor leaves Page and TotalPages at 1,
                                // and its image has no Source, so ThumbnailNotReady is true for
                                // the placeholder. It is created on the UI thread because Image is
                                // a UI element and the list is bound.
                                PlaceholderPage = new PageToMerge(File, Guid.NewGuid(), new Image() { Width = ThumbWidth, Height = ThumbHeight });
                                PagesToMerge.Add(PlaceholderPage);
                            });

                            //Create a PDF from the non-PDF file
                            using (Alvavex.Wrappers.BrewerApi.AlvavexPdfbrewerApiJob ConvertJob = new Alvavex.Wrappers.BrewerApi.AlvavexPdfbrewerApiJob())
                            {
                                // All job properties are set before start() and print(); the
                                // numeric settings are passed as the literal strings shown.
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.LicenseCompany, AlvavexPdfBrewerApiLibrary.LicenseCompany);
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.LicenseKey, AlvavexPdfBrewerApiLibrary.LicenseKey);
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.InputFilename, File);
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.UsedProfile, "Default");
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.SaveLocation, "2");
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.FileExistsAction, "1");
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.PdfVersion, "20");
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.StartAction, "0");
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.FileQuery, "0");
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.DestinationFilename, SourceFile);
                                ConvertJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.DestinationDirectory, Directory);
                                ConvertJob.start();
                                // A true result from print() is treated as success; the
                                // placeholder is removed before ProcessPagesFromFile appends the
                                // real pages.
                                if (ConvertJob.print())
                                {
                                    //Remove the placeholder page if we have successfully converted the non-PDF to a PDF so that the actual page is in the right position
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        return PagesToMerge.Remove(PlaceholderPage);
                                    });
                                    //Process the PDF file that we created from the non-PDF page or pages
                                    ProcessPagesFromFile(System.IO.Path.Combine(Directory, SourceFile));
                                }
                                else
                                {
                                    // On failure the placeholder is removed and a toast names the
                                    // file that could not be added.
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        PagesToMerge.Remove(PlaceholderPage);
                                        ShowToast.Invoke(ToastType.Error, string.Format(Localize.Get("FileMergingCannotAddFile"), Path.GetFileName(File)));
                                    });
                                }
                            }
                        }
                        finally
                        {
                            // Removes the placeholder if it is still present, e.g. after the
                            // conversion threw; such an exception still ends the task, so the
                            // remaining files of the same drop are not processed.
                            if (PagesToMerge.Contains(PlaceholderPage))
                            {
                                PagesToMerge.Remove(PlaceholderPage);
                            }
                        }
                    }
                }
            });
        }
        /// <summary>
        /// The dragged data is either a List&lt;object&gt; from a multi-selection or a single
        /// PageToMerge; anything else is ignored. The sources are sorted by their current index so
        /// the moved block keeps its relative order.
        /// </summary>
        private void LocalDropProcess(IDropInfo Info)
        {
            //Determine what is being dragged - a single page or all of the pages from a multi-page file
            List<PageToMerge> SourcePages = null;
            if (ShowPagesToMerge)
            {
                List<object> PagesList;
                PageToMerge Page;
                if ((PagesList = Info.Data as List<object>) != null)
                {
                    SourcePages = PagesList.Cast<PageToMerge>().ToList();
                }
                else if ((Page = Info.Data as PageToMerge) != null)
                {
                    SourcePages = new List<PageToMerge> { Page };
                }
                else
                {
                    return;
                }
                // Example: entries at indices 4 and 1 dragged to InsertIndex 2 are ordered as [1,
                // 4] and placed before the entry now at index 2; an index at or past the count
                // appends them.
                MovePages(SourcePages.OrderBy(Item => PagesToMerge.IndexOf(Item)).ToList(), (Info.InsertIndex >= PagesToMerge.Count) ? null : PagesToMerge[Info.InsertIndex]); //When dragging to the end of the collection, we don"t get an insertion index for the PagesToMerge, so we set it to null
            }
            else
            {
                List<object> PagesList;
                PageToMerge Page;
                if ((PagesList = Info.Data as List<object>) != null)
                {
                    SourcePages = new List<PageToMerge>();
                    foreach (var Cover in PagesList.Cast<PageToMerge>())
                    {
                        // In file mode each dragged entry stands for its whole file, so every
                        // entry with the same FileID is collected.
                        SourcePages.AddRange(PagesToMerge.Where(Item => Item.FileID == Cover.FileID).ToList());
                    }
                }
                else
                {
                    if ((Page = Info.Data as PageToMerge) != null)
                    {
                        SourcePages = PagesToMerge.Where(Item => Item.FileID == Page.FileID).ToList();
                    }
                    else
                    {
                        return;
                    }
                }
                // Here InsertIndex is compared with the number of distinct FileIDs, e.g. 3 files
                // with 10 entries in all: an index of 3 or more appends, and a smaller index is
                // used directly as an index into PagesToMerge.
                MovePages(SourcePages.OrderBy(Item => PagesToMerge.IndexOf(Item)).ToList(), (Info.InsertIndex >= PagesToMerge.GroupBy(Item => Item.FileID).Count()) ? null : PagesToMerge[Info.InsertIndex]); //When dragging to the end of the collection, we don"t get an insertion index for the PagesToMerge, so we set it to null
            }            
        }

        /// <summary>
        /// Removes the sources, then either appends them or inserts them before DstPage. DstIndex
        /// is taken before removal as a fallback for when DstPage was itself among the sources;
        /// e.g. in A B C D, moving [C] onto C gives DstIndex 2, A B D after removal, then insert at
        /// 2, so the order stays A B C D.
        /// </summary>
        private void MovePages(List<PageToMerge> SrcPages, PageToMerge DstPage)
        {
            if (SrcPages == null) return;
            int DstIndex = PagesToMerge.IndexOf(DstPage);

            foreach (PageToMerge Page in SrcPages)
            {
                PagesToMerge.Remove(Page);
            }
            if (DstPage == null)
            {
                for (int n = 0; n < SrcPages.Count; n++)
                {
                    PagesToMerge.Add(SrcPages[n]);
                }
            }
            else
            {
                //Since the models might have been removed from the collection before inserting them, the index might have changed
                int NewDstIndex = PagesToMerge.IndexOf(DstPage);
                if (NewDstIndex == -1)
                {
                    NewDstIndex = DstIndex;
                }
                // Inserting in reverse at one index keeps the source order, e.g. inserting C then
                // B at index 1 leaves B before C.
                for (int n = SrcPages.Count - 1; n >= 0; n--)
                {
                    PagesToMerge.Insert(NewDstIndex, SrcPages[n]);
                }
            }
        }
        /// <summary>
        /// The setter raises PagesToMerge as well as the two visibilities so bound views refresh
        /// for the new mode; it raises them even when the value does not change.
        /// </summary>
        public bool ShowPagesToMerge
        {
            get
            {
                return ShowPagesToMergeInternal;
            }
            set
            {
                ShowPagesToMergeInternal = value;
                OnPropertyChanged("PagesToMerge");
                OnPropertyChanged("ShowPagesToMerge");
                OnPropertyChanged("ShowPagesVisibility");
                OnPropertyChanged("ShowDocumentsVisibility");
            }
        }
        public bool ShowGrid
        {
            get
            {
                return PagesToMerge.Count > 0;
            }
        }


        public Visibility PreviewPanelVisibility
        {
            get
            {
                return PreviewPanelVisibilityInternal;
            }
            set
            {
                PreviewPanelVisibilityInternal = value;
                OnPropertyChanged("PreviewPanelVisibility");
            }
        }

		private Image PreviewInternal;
        public Image Preview
        {
            get
            {
                return PreviewInternal;
            }
            set
            {
                PreviewInternal = value;
                OnPropertyChanged("Preview");
            }
        }

        /// <summary>
        /// Hooks PropertyChanged on each added entry and unhooks each removed one, so a change
        /// inside any entry re-raises PagesToMerge; then notifies listeners of the list change and
        /// refreshes ShowGrid and ShowMergeButton.
        /// </summary>
        private void PagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object Item in e.NewItems)
                {
                    (Item as System.ComponentModel.INotifyPropertyChanged).PropertyChanged += PagesItemPropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (object Item in e.OldItems)
                {
                    (Item as System.ComponentModel.INotifyPropertyChanged).PropertyChanged -= PagesItemPropertyChanged;
                }
            }
            PagesToMergeChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged("ShowGrid");
            OnPropertyChanged("ShowMergeButton");
        }
        /// <summary>
        /// Any change inside an entry, such as a new thumbnail or rotation, is reported as a change
        /// of the whole PagesToMerge property.
        /// </summary>
        private void PagesItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("PagesToMerge");
        }
        public event EventHandler PagesToMergeChanged;
        /// <summary>
        /// Set to true after the semaphore is acquired and back to false in the finally block;
        /// being a plain field, it raises no change notification.
        /// </summary>
        public bool IsProcessingInTheBackground = false;

        /// <summary>
        /// Reads out a PDF file into a list of single pages
        /// </summary>
        /// <param name="File">The file</param>
        private async void ProcessPagesFromFile(string File)
        {
            //Limit access to this bit of code (most of which is on the UI thread) - otherwise we can run into issues with sudden UI glitches, etc.
            await PageProcessingSemaphore.WaitAsync();
            // Opens the file, asks for passwords when needed, adds one entry per PDF page, or one
            // entry for an image, and starts thumbnail rendering.
            IsProcessingInTheBackground = true;

            // GenThumbs stays null unless thumbnail rendering starts; that decides below whether
            // the module is disposed here or by GenerateThumbnails.
            Task GenThumbs = null;
            PdfModule Module = null;
            try
            {
                try
                {
                    // Backslashes are doubled only for the PdfModule calls, e.g. C:\a\b.pdf
                    // becomes C:\\a\\b.pdf; File itself stays unescaped for the entries and the
                    // extension test.
                    string EscapedFile = File.Replace("\\", "\\\\");
                    // One Guid per opened file, shared as FileID by all its entries; file mode
                    // groups, deletes and moves by this value.
                    Guid FileGuid = Guid.NewGuid();
                    try
                    {
                        //This is the normal process from the brewer - when the user wants to open a protected PDF for the first time, an exception is thrown and we ask the user for the password
                        Module = new PdfModule(EscapedFile, PdfLicenseUtils.GetLicenseCompany(), PdfLicenseUtils.GetLicenseKey(), "", true);

                        //If we get here, we passed the owner password, so we test to see if the user password is the same, and if it isn"t we ask the user for the file password
                        if (Module.GetPropertyAsBool(AlvavexProperty.Encrypted, false))
                        {
                            string LC = PdfLicenseUtils.GetLicenseCompany();
                            string LK = PdfLicenseUtils.GetLicenseKey();
                            string FileName = Path.GetFileName(File);
                            // Attempts starts at 0 and grows with each prompt; the loop repeats
                            // until TestFileOwnerPassword accepts the password. A null dialog
                            // result returns, and the finally block still disposes the module and
                            // releases the semaphore.
                            int Attempts = 0;
                            LoginDialogData DialogData;
                            do
                            {
                                // Dispatcher.Invoke runs AskPassword on the UI thread and hands
                                // back its Task, which is awaited here off the UI thread.
                                DialogData = await Application.Current.Dispatcher.Invoke(() => 
                                {
                                    return AskPassword(FileName, Attempts++, true);
                                });
                                if (DialogData == null)
                                {
                                    return;
                                }
                            } while (!PdfModule.TestFileOwnerPassword(EscapedFile, DialogData.Password, LC, LK));
                        }
                    }
                    catch (JobException Ex)
                    {
                        // Only error code 20011 takes the password path; any other JobException is
                        // rethrown to the outer catch, which shows the cannot-add toast.
                        if (Ex.ErrorCode == 20011)
                        {
                            //We either have a file with a file-password
                            string LK = PdfLicenseUtils.GetLicenseCompany();
                            string LC = PdfLicenseUtils.GetLicenseKey();
                            string FileName = Path.GetFileName(File);
                            int Attempts = 0;
                            LoginDialogData DialogData;
                            do
                            {
                                DialogData = await Application.Current.Dispatcher.Invoke(() =>
                                {
                                    return AskPassword(FileName, Attempts++, false);
                                });
                                if (DialogData == null)
                                {
                                    return;
                                }
                            } while (!PdfModule.TestFilePassword(EscapedFile, DialogData.Password, LK, LC));
                            
                            //This is a special situation for files that have an end-user password, but are not (yet?) optimized for the
                            //end-user. That is, they are opened with a password, but contain additional text/images that cannot be opened
                            //and need to be removed with the PdfModule.
                            Module = new PdfModule(EscapedFile, LK, LC, DialogData.Password, true);
                            // With the accepted password the file is written to a temp folder
                            // named by the file's Guid and reopened from there with an empty
                            // password; File now points at that copy, so the entries and the later
                            // merge use it.
                            string TempPath = System.IO.Path.GetTempPath() + FileGuid.ToString();
                            Directory.CreateDirectory(TempPath);
                            File = Path.Combine(TempPath, FileName);
                            Module.SetProperty(AlvavexProperty.OutputFilename, File);
                            Module.Execute();
                            Module = new PdfModule(File, PdfLicenseUtils.GetLicenseCompany(), PdfLicenseUtils.GetLicenseKey(), "", true);
                        }
                        else
                        {
                            throw;
                        }
                    }
                    // This test is case sensitive, so a path ending in ".PDF" takes the
                    // single-image branch below.
                    if (System.IO.Path.GetExtension(File) == ".pdf")
                    {
                        int PageCount = Module.GetPageCount();
                        List<PageToMerge> CurrentPages = new List<PageToMerge>();
                        for (int i = 0; i < PageCount; i++)
                        {
                            PageToMerge Page = null;

                            //Get the rotation from the module for offset purposes
                            string PageInfo = Module.GetProperty("PageInfo." + i);

                            // Entries are created on the UI thread because they hold an Image and
                            // the list is bound; page numbers are 1-based, hence i + 1.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                Page = new PageToMerge(File, i + 1, PageCount, FileGuid, new Image() { Width = ThumbWidth, Height = ThumbHeight });
                                // The rotation is parsed from the text after "Rotate=" to the end
                                // of the page info, e.g. "...Rotate=90" gives 90; a parse failure
                                // reaches the outer catch and shows the cannot-add toast. Rotation
                                // starts equal to the original, so RotationOffset starts at 0.
                                Page.RotationOriginal = int.Parse(PageInfo.Substring(PageInfo.IndexOf("Rotate=") + ("Rotate=").Length));
                                Page.Rotation = Page.RotationOriginal;
                                PagesToMerge.Add(Page);
                            });

                            // Invoke is synchronous, so Page has been assigned by the time it is
                            // added here.
                            CurrentPages.Add(Page);
                        }
                        //Generate previews for all pages from the new file
                        GenThumbs = Task.Run(() => { GenerateThumbnails(Module, CurrentPages, ThumbWidth, ThumbHeight); });
                    }
                    else
                    {
                        // Image files are rendered once at thumbnail size and become a single
                        // entry with Page 1; the return still runs the finally block, which
                        // disposes the module because GenThumbs is null.
                        BitmapSource Bitmap = Module.RenderAsBitmapImage(1, Convert.ToUInt32(ThumbWidth), Convert.ToUInt32(ThumbHeight));
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            PageToMerge Page = new PageToMerge(File, FileGuid, new Image() { Source = Bitmap, Width = ThumbWidth, Height = ThumbHeight });
                            PagesToMerge.Add(Page);
                        });
                        return;
                    }
                }
                catch
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ShowToast.Invoke(ToastType.Error, string.Format(Localize.Get("FileMergingCannotAddFile"), Path.GetFileName(File)));
                    });
                }
            }
            finally
            {
                // A started thumbnail task owns the module and disposes it itself. The semaphore
                // is released even on cancel or error, and the thumbnail task may still be running
                // after the release.
                if ((Module != null) && (GenThumbs == null))
                {
                    Module.Dispose();
                }
                PageProcessingSemaphore.Release();
                IsProcessingInTheBackground = false;
            }
        }
        /// <summary>
        /// Runs on a thread-pool task: renders each page, rotates it by RotationDrawingOffset,
        /// freezes it so the UI thread may use it, then sets the preview and notifies so
        /// ThumbnailNotReady turns false. Example: Rotation 90 gives Rotation360 90 and an offset
        /// of 270. The module is disposed after the last page.
        /// </summary>
        private void GenerateThumbnails(PdfModule Module, List<PageToMerge> Pages, double Width, double Height)
        {
            foreach (PageToMerge Page in Pages)
            {
                BitmapSource Bitmap = new TransformedBitmap(Module.RenderAsBitmapImage(Page.Page, Convert.ToUInt32(Width), Convert.ToUInt32(Height)), new RotateTransform(Page.RotationDrawingOffset));
                if (Bitmap.CanFreeze)
                {
                    Bitmap.Freeze();
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Page.Preview.Source = Bitmap;
                    Page.NotifyPropertyChange();
                });
            }
            Module.Dispose();
        }
    }
    /// <summary>
    /// One entry per PDF page, or one entry for an image or placeholder, where Page and TotalPages
    /// keep their default of 1. Equality uses FileID and Page, so Remove, Contains and IndexOf on
    /// the list match on those two values.
    /// </summary>
    public class PageToMerge : System.ComponentModel.INotifyPropertyChanged, IEquatable<PageToMerge>
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public int Page { get; } = 1;
        public int TotalPages { get; } = 1;
        private int RotationInternal = 0;
        public PageToMerge(string Path, Guid FileID, Image Preview)
        {
            this.Path = Path;
            this.Preview = Preview;
            this.FileID = FileID;
        }
        public PageToMerge(string FileName, int Page, int TotalPages, Guid FileID, Image Preview)
            : this(FileName, FileID, Preview)
        {
            this.Page = Page;
            this.TotalPages = TotalPages;
        }
        /// <summary>
        /// True for the first page of each PDF and for every image or placeholder entry.
        /// </summary>
        public bool IsCoverPage
        {
            get
            {
                return Page == 1;
            }
        }
        public string Path { get; }
        public string FileName
        {
            get
            {
                return System.IO.Path.GetFileName(Path);
            }
        }
        public string Directory
        {
            get
            {
                return System.IO.Path.GetDirectoryName(Path);
            }
        }
        /// <summary>
        /// Always in the range 1 to 360: Rotation 0 gives 360 and Rotation 270 gives 90.
        /// </summary>
        public int RotationDrawingOffset
        {
            get
            {
                return 360 - Rotation360;
            }
        }
        //The rotational offset
        public int Rotation
        {
            get
            {
                return RotationInternal;
            }
            set
            {
                RotationInternal = value;
                NotifyPropertyChange();
            }
        }
        /// <summary>
        /// C# % keeps the sign of the dividend, so negatives are shifted into 0 to 359: -90 % 360
        /// is -90, returned as 270; 450 gives 90.
        /// </summary>
        public int Rotation360
        {
            get
            {
                int Rotated = RotationInternal % 360;
                if (Rotated >= 0)
                {
                    return Rotated;
                }
                else
                {
                    return Rotated + 360;
                }
            }
        }
        /// <summary>
        /// The user's turn relative to the file's own rotation, normalized the same way: original
        /// 90 and current 0 give -90, returned as 270.
        /// </summary>
        public int RotationOffset
        {
            get
            {
                int Rotated = (Rotation - RotationOriginal) % 360;
                if (Rotated >= 0)
                {
                    return Rotated;
                }
                else
                {
                    return Rotated + 360;
                }
            }
        }
        public int RotationOriginal { get; set; }
        public int RotationOriginal360
        {
            get
            {
                int Rotated = RotationOriginal % 360;
                if (Rotated >= 0)
                {
                    return Rotated;
                }
                else
                {
                    return Rotated + 360;
                }
            }
        }
        public Image Preview { get; }
        /// <summary>
        /// True until GenerateThumbnails sets the image source; placeholders never get one.
        /// </summary>
        public bool ThumbnailNotReady
        {
            get
            {
                return Preview.Source == null;
            }
        }
        public Guid FileID { get; set; }

        /// <summary>
        /// An empty property name tells bindings that every property of the entry may have changed.
        /// </summary>
        public void NotifyPropertyChange()
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(""));
        }

        /// <summary>
        /// Same instance is equal at once; otherwise two entries are equal when they share FileID
        /// and Page number.
        /// </summary>
        public bool Equals(PageToMerge Other)
        {
            if (Other == null) { return false; }
            if (Object.ReferenceEquals(this, Other)) { return true; }
            return (FileID == Other.FileID && Page == Other.Page);
        }
    }
}
