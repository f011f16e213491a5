/*
 * Backs a WPF merge view that gathers pages from dropped PDF and image files into one observable
 * list, lets the user reorder or delete them, and passes a selection to the settings connector as
 * a merge job. Dropped files load on background threads, one at a time through a shared semaphore,
 * and every change to the list is pushed through the UI dispatcher. ShowPagesToMerge switches
 * between page mode, where each page stands alone, and document mode, where delete, drag and save
 * act on all pages that share a FileID. PagesCollectionChanged hooks item notifications and raises
 * PagesToMergeChanged so that dependent bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using MahApps.Metro.Controls.Dialogs;
using Alvavex.Wrappers;
using System.Collections.Specialized;
using System.Threading;
using Alvavex.UI;
using System.Collections.Concurrent;

namespace BrewerUI
{
    /// <summary>
    /// Serves as the drop target both for external file drops and for drags that reorder pages
    /// inside the list.
    /// </summary>
    public class FileMergingViewModel : ViewModelBase, IDropTarget
    {
        SettingsConnector Connector;
        /// <summary>
        /// True means page mode and false means document mode; delete, drop and save all read it to
        /// decide whether an item stands for one page or for its whole file.
        /// </summary>
        bool ShowPagesToMergeInternal = false;
        Visibility PreviewPanelVisibilityInternal = Visibility.Collapsed;

        /// <summary>
        /// The field is static, so its single permit is shared by every instance: files are opened
        /// and their pages added one after another even when several drops overlap.
        /// </summary>
        private static SemaphoreSlim PageProcessingSemaphore = new SemaphoreSlim(1, 1);
        Action<ToastType, string> ShowToast;
        Func<string, int, Task<LoginDialogData>> AskPassword;
        Image PreviewInternal = null;

        /// <summary>
        /// Set once a file holds the semaphore in ProcessPagesFromFile and cleared in its finally
        /// block, which runs before a thumbnail task has finished.
        /// </summary>
        public bool IsProcessingInTheBackground = false;

        /// <summary>
        /// The view model only invokes these delegates, and it calls the toast and password prompts
        /// on the dispatcher.
        /// </summary>
        public FileMergingViewModel(SettingsConnector Connector, Action<ToastType, string> ShowToast, Func<string, int, Task<LoginDialogData>> AskPassword)
        {
            this.Connector = Connector;
            this.ShowToast = ShowToast;
            this.AskPassword = AskPassword;
            PagesToMerge = new ObservableCollection<PageToMerge>();
            // Subscribing here sends every later add or remove through PagesCollectionChanged,
            // which attaches item handlers and refreshes ShowGrid and ShowMergeButton.
            PagesToMerge.CollectionChanged += PagesCollectionChanged;

            DeleteCommand = new RelayCommand(DeleteCommandFn);
            SaveSelectionCommand = new RelayCommand(SaveSelectionCommandFn);
        }

        private void DeleteCommandFn(object Parameter)
        {
            // Only a selection passed as ObservableCollection<object> is handled; any other
            // parameter does nothing.
            if (Parameter is ObservableCollection<object>)
            {
                // The selection is copied into a list first, so the loop does not enumerate the
                // selection while the removals below may be changing it.
                var SelectedPages = (Parameter as ObservableCollection<object>).Cast<PageToMerge>().ToList();

                foreach (PageToMerge Page in SelectedPages)
                {
                    if (ShowPagesToMerge)
                    {
                        PagesToMerge.Remove(Page);
                    }
                    else
                    {
                        // In document mode a selected item stands for its file, so every page with
                        // the same FileID is removed; ToList takes a snapshot of the matches
                        // before removing them.
                        foreach (PageToMerge RemPage in PagesToMerge.Where(x => x.FileID == Page.FileID).ToList())
                        {
                            PagesToMerge.Remove(RemPage);
                        }
                    }
                }
            }
        }

        private void SaveSelectionCommandFn(object Parameter)
        {
            // A null or empty selection makes the command do nothing.
            ObservableCollection<object> SelectedPages = Parameter as ObservableCollection<object>;
            if (SelectedPages != null && SelectedPages.Count > 0)
            {
                Collection<PageToMerge> Pages = new Collection<PageToMerge>();
                // Records whether all selected pages come from one file: the first FileID seeds
                // the check and any later mismatch clears the flag. For example, pages from files
                // A, A and B leave SingleFileID false.
                bool SingleFileID = true;
                Guid FileID = Guid.Empty;
                foreach (PageToMerge Page in SelectedPages.Cast<PageToMerge>().ToList())
                {
                    Pages.Add(Page);
                    if (FileID == Guid.Empty)
                    {
                        FileID = Page.FileID;
                    }
                    if(SingleFileID && Page.FileID != FileID)
                    {
                        SingleFileID = false;
                    }
                }

                // The suggested name includes the source file name only when the whole selection
                // comes from one file; otherwise it is a generic localized name.
                string SingleSo = SingleFileID ? string.Format((string)Localize.PublicVoidProxyElements.Peek("FileMergingPagesFileName"), Pages[0].FileName) : (string)Localize.PublicVoidProxyElements.Peek("FileMergingDifferentPagesFileName");
                string HugeSo = (string)Localize.PublicVoidProxyElements.Peek("FileMergingDifferentPagesFileName");
                // Document mode always suggests the generic name, and the dialog starts in the
                // first selected page's directory. An empty or whitespace result stops the command
                // without merging.
                string FileName = UIHelper.SavePDFAs(ShowPagesToMerge ? SingleSo : HugeSo, Pages[0].Directory);

                if (!string.IsNullOrWhiteSpace(FileName))
                {
                    string Files, Rotations;
                    // The helper chosen by the mode fills the Files and Rotations strings that
                    // become the connector's merge inputs.
                    if (ShowPagesToMerge)
                    {
                        FileMerging.DoMergePageWise(Pages, out Files, out Rotations);
                    }
                    else
                    {
                        FileMerging.DoMergeFileWise(Pages, out Files, out Rotations);
                    }

                    // The extension is compared in lowercase, so "Out.PDF" is kept as it is, while
                    // "Out" becomes "Out.pdf".
                    if (Path.GetExtension(FileName.ToLower()) != ".pdf")
                    {
                        FileName += ".pdf";
                    }

                    // All three properties are set before execute so the merge command sees this
                    // output name, input list and set of rotations.
                    Connector.setProperty("MergeOutputFileName", FileName);
                    Connector.setProperty("MergeInputFileNames", Files);
                    Connector.setProperty("MergePageRotation", Rotations);
                    Connector.execute("mergefile");
                }
            }
        }

        #region "Properties"
        public ICommand DeleteCommand { get; }
        public ICommand SaveSelectionCommand { get; }
        /// <summary>
        /// Exactly one of this property and ShowPagesVisibility is Visible, depending on
        /// ShowPagesToMerge, whose setter raises change notifications for both.
        /// </summary>
        public Visibility ShowDocumentsVisibility
        {
            get
            {
                return !ShowPagesToMerge ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ShowPagesVisibility
        {
            get
            {
                return ShowPagesToMerge ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public ObservableCollection<PageToMerge> PagesToMerge { get; set; }
        /// <summary>
        /// Recomputed on every read; PagesCollectionChanged raises its change notification together
        /// with ShowGrid's.
        /// </summary>
        public bool ShowMergeButton
        {
            get
            {
                return PagesToMerge.Count > 0;
            }
        }

        void IDropTarget.DragOver(IDropInfo Info)
        {
            // The insert adorner is always shown. An external file drop gets the copy effect, and
            // any other drag data, such as pages being reordered, gets the move effect.
            Info.DropTargetAdorner = DropTargetAdorners.Insert;
            if (Info.Data as IDataObject != null
                && (Info.Data as IDataObject).GetDataPresent(DataFormats.FileDrop))
            {
                Info.Effects = DragDropEffects.Copy;
            }
            else
            {
                Info.Effects = DragDropEffects.Move;
            }
        }

        void IDropTarget.Drop(IDropInfo Info)
        {
            // A file drop list is processed on a worker task so that the handler returns at once;
            // any other data is treated as pages being moved within the list.
            if (Info.Data as DataObject != null
                   && (Info.Data as DataObject).ContainsFileDropList())
            {
                StringCollection Files = (Info.Data as DataObject).GetFileDropList();
                if (Files != null)
                {
                    Task.Run(() =>
                    {
                        foreach (string File in Files)
                        {
                            string Extension = Path.GetExtension(File).ToLower();
                            // The extension is lowercased, so ".PDF" is accepted; any extension
                            // outside this list, including ".tiff" or ".jpeg", gets an error
                            // toast.
                            if (Extension == ".pdf" || Extension == ".png" || Extension == ".bmp" || Extension == ".jpg" || Extension == ".tif")
                            {
                                // ProcessPagesFromFile is async void, so this loop does not wait
                                // for it; each call then waits its turn on the shared semaphore.
                                ProcessPagesFromFile(File);
                            }
                            else
                            {
                                // The toast touches the UI, so it runs on the dispatcher thread.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    ShowToast(ToastType.Error, string.Format((string)Localize.PublicVoidProxyElements.Peek("FileMergingCannotAddFile"), Path.GetFileName(File)));
                                });
                            }
                        }
                    });
                }
            }
            else
            {
                List<PageToMerge> Pages = null;

                if (ShowPagesToMerge)
                {
                    // A multi-item drag arrives as List<object> and a single item as the
                    // PageToMerge itself; any other data leaves Pages null, and MovePages then
                    // returns at once.
                    if (Info.Data is List<object>)
                    {
                        Pages = (Info.Data as List<object>).Cast<PageToMerge>().ToList();
                    }
                    else if (Info.Data is PageToMerge)
                    {
                        Pages = new List<PageToMerge> { (Info.Data as PageToMerge) };
                    }

                    // The dragged pages are sorted into their current list order so they keep that
                    // order after the move; an insert index at or past the end passes null, which
                    // appends them.
                    MovePages(Pages?.OrderBy(Item => PagesToMerge.IndexOf(Item)).ToList(), Info.InsertIndex >= PagesToMerge.Count ? null : PagesToMerge[Info.InsertIndex]);
                }
                else
                {
                    if (Info.Data is List<object>)
                    {
                        Pages = new List<PageToMerge>();
                        foreach (PageToMerge Cover in (Info.Data as List<object>).Cast<PageToMerge>())
                        {
                            // Each dragged item in document mode expands to every page of its
                            // file.
                            Pages.AddRange(PagesToMerge.Where(Item => Item.FileID == Cover.FileID).ToList());
                        }
                    }
                    else if (Info.Data is PageToMerge)
                    {
                        PageToMerge Page = Info.Data as PageToMerge;
                        Pages = PagesToMerge.Where(Item => Item.FileID == Page.FileID).ToList();
                    }

                    // The end-of-list test compares the insert index with the number of distinct
                    // files, because document mode shows one item per file; a smaller index still
                    // selects the page at that index in the full list.
                    MovePages(Pages?.OrderBy(Item => PagesToMerge.IndexOf(Item)).ToList(), Info.InsertIndex >= PagesToMerge.GroupBy(Item => Item.FileID).Count() ? null : PagesToMerge[Info.InsertIndex]);
                }

            }
        }

        /// <summary>
        /// Moves source pages to the destination position
        /// </summary>
        /// <param name="SrcPages">A collection of pages to be moved</param>
        /// <param name="DstPage">Destination page wherefore a collection is to be moved</param>
        private void MovePages(List<PageToMerge> SrcPages, PageToMerge DstPage)
        {
            if (SrcPages == null)
            {
                return;
            }

            // The destination index is read before any removal and is used as the insert point if
            // the destination is itself among the moved pages and leaves the list.
            int NewIndex = PagesToMerge.IndexOf(DstPage);

            foreach (PageToMerge Page in SrcPages)
            {
                PagesToMerge.Remove(Page);
            }

            if (DstPage == null)
            {
                for (int i = 0; i < SrcPages.Count; i++)
                {
                    PagesToMerge.Add(SrcPages[i]);
                }
            }
            else
            {
                // Read again after the removals, because removing pages that sat before the
                // destination shifts it left. For example, in A B C D, moving A before D lowers
                // D's index from 3 to 2, and A is inserted at 2, giving B C A D.
                int Index = PagesToMerge.IndexOf(DstPage);
                if (Index == -1)
                {
                    Index = NewIndex;
                }

                // Inserting in reverse at one fixed index keeps the moved pages in order:
                // inserting Y at 2 and then X at 2 leaves X at 2 and Y at 3.
                for (int i = SrcPages.Count - 1; i >= 0; i--)
                {
                    PagesToMerge.Insert(Index, SrcPages[i]);
                }
            }
        }

        public bool ShowPagesToMerge
        {
            get
            {
                return ShowPagesToMergeInternal;
            }
            set
            {
                ShowPagesToMergeInternal = value;
                // Raising a change for PagesToMerge makes bindings that take the collection, such
                // as the SkipMergePageConverter input, work out again which pages to show.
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
        /// Attaches the item handler to each added page and detaches it from each removed one, so a
        /// page's changes re-notify PagesToMerge only while the page is in the list.
        /// </summary>
        private void PagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object newItem in e.NewItems)
                {
                    (newItem as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(PagesItemPropertyChanged);
                }
            }
            if (e.OldItems != null)
            {
                foreach (object oldItem in e.OldItems)
                {
                    (oldItem as INotifyPropertyChanged).PropertyChanged -= new PropertyChangedEventHandler(PagesItemPropertyChanged);
                }
            }
            PagesToMergeChanged?.Invoke(this, EventArgs.Empty);

            OnPropertyChanged("ShowGrid");
            OnPropertyChanged("ShowMergeButton");
        }

        private void PagesItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any page is reported as a change of PagesToMerge, so
            // converters bound to the collection run again.
            OnPropertyChanged("PagesToMerge");
        }

        public event EventHandler PagesToMergeChanged;
        #endregion

        /// <summary>
        /// Callers cannot await this async void method, so its failures are caught here and shown
        /// as a toast. The semaphore is held from the start until finally, which covers the
        /// password prompt and page creation but not thumbnail rendering.
        /// </summary>
        public async void ProcessPagesFromFile(string File)
        {
            await PageProcessingSemaphore.WaitAsync();
            IsProcessingInTheBackground = true;

            Task GenThumbs = null;
            PdfModule Module = null;

            try
            {
                // Backslashes are doubled only in the path handed to PdfModule; the pages record
                // the unescaped File.
                string EscapedFile = File.Replace("\\", "\\\\");
                // One GUID per loaded file becomes the FileID of all of its pages, and
                // document-mode operations group by it.
                Guid FileGuid = Guid.NewGuid();

                try
                {
                    Module = new PdfModule(EscapedFile, PdfLicenseUtils.GetLicenseCompany(), PdfLicenseUtils.GetLicenseKey(), true);
                }
                catch (JobException ex)
                {
                    // Only this error code starts the password prompt; any other JobException is
                    // rethrown and ends in the error toast below.
                    if (ex.ErrorCode == 20011)
                    {
                        //File is password protected, query the user for a password
                        LoginDialogData CredentialsResponse;

                        string LC = PdfLicenseUtils.GetLicenseCompany();
                        string LK = PdfLicenseUtils.GetLicenseKey();

                        string FileName = Path.GetFileName(File);
                        int Attempts = 0;

                        do
                        {
                            // The prompt runs on the dispatcher and receives the attempt count: 0
                            // the first time, then one more on each retry. A null answer returns
                            // at once, and finally still releases the semaphore. The loop repeats
                            // until TestFilePassword accepts the password.
                            CredentialsResponse = await Application.Current.Dispatcher.Invoke(async () => { return await AskPassword(FileName, Attempts++); });
                            if (CredentialsResponse == null)
                            {
                                return;
                            }
                        } while (!PdfModule.TestFilePassword(EscapedFile, CredentialsResponse.Password, LC, LK));

                        //User entered a valid password, open the document to merge
                        Module = new PdfModule(EscapedFile, LC, LK, CredentialsResponse.Password, true);

                        //Save the unencrypted version of the PDF file to TEMP directory
                        string PartialDirectoryRoot = Path.GetTempPath() + FileGuid;
                        // A folder named by the file's GUID under the temp path keeps same-named
                        // files from overwriting each other. From the next line on, File points at
                        // the temp copy, so the pages and the merge use that copy.
                        Directory.CreateDirectory(PartialDirectoryRoot);
                        File = Path.Combine(PartialDirectoryRoot, FileName);
                        Module.SetProperty(AlvavexProperty.OutputFilename, File);
                        Module.Execute();

                        //Open the unencrypted version of PDF file
                        Module = new PdfModule(File, PdfLicenseUtils.GetLicenseCompany(), PdfLicenseUtils.GetLicenseKey(), true);
                    }
                    else
                    {
                        throw;
                    }
                }


                // Only a ".pdf" extension takes the multi-page branch; image files become a single
                // page rendered from page 1.
                if (Path.GetExtension(File) == ".pdf")
                {
                    int PageCount = Module.GetPageCount();
                    List<PageToMerge> CurrentPages = new List<PageToMerge>();

                    for (int i = 0; i < PageCount; i++)
                    {
                        PageToMerge Page = null;

                        // PageInfo is read on the worker thread, while the page and its
                        // placeholder Image are built on the dispatcher because WPF elements
                        // belong to the UI thread.
                        string PageInfo = Module.GetProperty("PageInfo." + i);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Page = new PageToMerge(File, i + 1, PageCount, FileGuid, new Image { Width = 105, Height = 148 });
                            // The rotation is the integer that runs from after "Rotate=" to the
                            // end of the info string, so "...Rotate=90" gives 90; the original and
                            // current rotation start out equal.
                            Page.RotationOriginal = int.Parse(PageInfo.Substring(PageInfo.IndexOf("Rotate=") + "Rotate=".Length));
                            Page.Rotation = Page.RotationOriginal;
                            PagesToMerge.Add(Page);
                        });
                        // Dispatcher.Invoke is synchronous, so Page is already set when it is
                        // added here.
                        CurrentPages.Add(Page);
                    }

                    // Thumbnails render on a separate task after every page is listed, and that
                    // task disposes the module; a non-null GenThumbs tells finally not to dispose
                    // it.
                    GenThumbs = Task.Run(() =>
                    {
                        GenerateThumbnails(Module, CurrentPages, 105, 148);
                    });
                }
                else
                {
                    // An image is rendered straight to a 105x148 bitmap on the worker thread; only
                    // creating the Image and the page runs on the dispatcher.
                    BitmapSource Bitmap = Module.RenderAsBitmapImage(1, Convert.ToUInt32(105), Convert.ToUInt32(148));
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        PageToMerge Page = new PageToMerge(File, FileGuid, new Image
                        {
                            Source = Bitmap,
                            Width = 105,
                            Height = 148
                        });
                        PagesToMerge.Add(Page);
                    });
                }
            }
            catch
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowToast(ToastType.Error, string.Format((string)Localize.PublicVoidProxyElements.Peek("FileMergingCannotAddFile"), Path.GetFileName(File)));
                });
            }
            finally
            {
                // The module is disposed here only when no thumbnail task has taken it over.
                if (Module != null && GenThumbs == null)
                {
                    Module.Dispose();
                }

                PageProcessingSemaphore.Release();
                IsProcessingInTheBackground = false;
            }
        }

        /// <summary>
        /// Renders each page at the given size and rotates it by the page's RotationDrawingOffset.
        /// It freezes the bitmap so the UI thread can use it even though a worker thread made it,
        /// then sets it as the page's preview source on the dispatcher. The module is disposed
        /// after the last page.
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

                Application.Current.Dispatcher.Invoke(() => { return Page.Preview.Source = Bitmap; });
            }

            Module.Dispose();
        }
    }
}
