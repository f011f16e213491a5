/*
 * Keeps the list of pages or files picked for merging and writes the selected ones out as one PDF.
 * Every addition, every removal, every change a page reports and every switch of the view mode is
 * recorded in one UndoRedoManager. Items that arrive through CollectionChanged get a
 * property-change hook. Unless their FileId is in the ignore set, they also get an undo record and
 * a subscription to their own undo notifications. Saving takes the selected items and gets an
 * output path from UIHelper.SavePDFAs. It builds password, page and rotation strings through
 * FileMerging, sets them with the path as SettingsConnector properties, and then calls execute.
 */
using Alvavex.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.IO;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Security.Policy;
using System.Windows.Input;
using ala;

namespace BrewerUI.MergeSplit
{
    public class FileMergingViewModel : ViewModelBase
    {
        #region Constructors

        /// <summary>
        /// Starts empty and attaches the handler before any page exists, so every later addition
        /// goes through PagesCollectionChanged.
        /// </summary>
        public FileMergingViewModel(SettingsConnector Connector, ShowErrorToastDel ShowErrorToast)
        {
            this.Connector = Connector;
            this.ShowErrorToast = ShowErrorToast;
            PagesToMerge = new RangeObservableCollection<PageToMerge>();
            PagesToMerge.CollectionChanged += PagesCollectionChanged;
            this.SaveSelectionCommand = new RelayCommand(SaveSelectionCommandFn);
        }


        /// <summary>
        /// Reuses a filled collection and puts all its FileIds in the ignore set, so later
        /// additions of pages from those files create no undo record. The items already in the list
        /// get their property-change hook here; Subscribe attaches their undo notifications.
        /// </summary>
        public FileMergingViewModel(SettingsConnector Connector, ShowErrorToastDel ShowErrorToast, RangeObservableCollection<PageToMerge> ExistingCollection)
        {
            this.Connector = Connector;
            this.ShowErrorToast = ShowErrorToast;
            IgnoreAdditionsOfIds(ExistingCollection.Select(P => P.FileId).Distinct());
            PagesToMerge = ExistingCollection;
            foreach (var P in PagesToMerge)
                (P as INotifyPropertyChanged).PropertyChanged += PagesItemPropertyChanged;
            PagesToMerge.CollectionChanged += PagesCollectionChanged;
            this.SaveSelectionCommand = new RelayCommand(SaveSelectionCommandFn);
        }

        #endregion

        #region UndoRedo + Subscribe

        /// <summary>
        /// Add and remove records carry the page's FileId, while page-level and view-mode records
        /// are stored with Guid.Empty.
        /// </summary>
        public UndoRedoManager URManager { get; } = new UndoRedoManager();

        private void PageNewUndoRedoRecord(UndoRedo Action)
        {
            URManager.AddAction(Action, default(Guid));
        }

        /// <summary>
        /// Attaches the page undo handler to items that are already in the collection; Unsubscribe
        /// detaches the same handler from the same items.
        /// </summary>
        public void Subscribe()
        {
            foreach (var P in PagesToMerge)
                P.NewUndoRedoRecord += PageNewUndoRedoRecord;
        }

        public void Unsubscribe()
        {
            foreach (var P in PagesToMerge)
                P.NewUndoRedoRecord -= PageNewUndoRedoRecord;
        }

        #endregion

        #region Save Selection
        public ShowErrorToastDel ShowErrorToast { get; set; }
        public ICommand SaveSelectionCommand { get; }
        /// <summary>
        /// Acts only when Parameter is a non-empty ObservableCollection&lt;object&gt; of selected
        /// items; each element is cast to PageToMerge.
        /// </summary>
        private void SaveSelectionCommandFn(object Parameter)
        {
            if (Parameter is ObservableCollection<object> Data && Data.Count > 0)  
            {
                Collection<PageToMerge> Pages = new Collection<PageToMerge>();

                // Uses the first page's FileId as the reference; for ids A, A, B the flag turns
                // false at the third page.
                bool OnlyOneFileSelected = true;
                Guid GuidOfPreviousFile = Guid.Empty;
                foreach (PageToMerge Page in Data.Cast<PageToMerge>().ToList())
                {
                    Pages.Add(Page);

                    if (GuidOfPreviousFile == Guid.Empty)
                        GuidOfPreviousFile = Page.FileId;

                    if (OnlyOneFileSelected && Page.FileId != GuidOfPreviousFile)
                        OnlyOneFileSelected = false;
                }
                // A single source file gives a title formatted with its FileName; a mixed
                // selection gets the fixed string. Only page view uses Title, and file view always
                // passes Default.
                string Title = OnlyOneFileSelected ? string.Format((string)BrewerUI.Localization.PublicVoidProxyElements.Peek(bat.JO()), Pages[0].FileName) : (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(bat.Jj());
                string Default = (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(bat.Jj());
                // Pages has at least one entry because the selection was non-empty, so the first
                // page's directory is the starting folder.
                string OutFile = UIHelper.SavePDFAs(ShowPagesToMerge ? Title : Default, Pages[0].Directory);

                // An empty or whitespace result from SavePDFAs means nothing is merged or written.
                if (!string.IsNullOrWhiteSpace(OutFile))
                {
                    string InputFilenames, PageRotations, FilePasswords;
                    // The mode picks DoMergePageWise or DoMergeFileWise; both fill the same three
                    // out strings that are passed on below.
                    if (ShowPagesToMerge)
                        FileMerging.DoMergePageWise(Pages, out InputFilenames, out PageRotations, out FilePasswords);
                    else
                        FileMerging.DoMergeFileWise(Pages, out InputFilenames, out PageRotations, out FilePasswords);

                    // The path is lowercased before its extension is taken. When that extension
                    // differs from bat.BM(), the string is appended to the path as typed.
                    if (Path.GetExtension(OutFile.ToLower()) != bat.BM())
                        OutFile += bat.BM();

                    // All four values are set before execute is called.
                    Connector.setProperty(bat.adS(), OutFile);
                    Connector.setProperty(bat.ads(), InputFilenames);
                    Connector.setProperty(bat.adT(), PageRotations);
                    Connector.setProperty(bat.adt(), FilePasswords);

                    // When execute returns false, the reason read back from the connector is
                    // placed between two fixed parts after the base message, but only if it is not
                    // blank.
                    if (!Connector.execute(bat.adU()))
                    {
                        string Failure = bat.FH();
                        string FailureReason = Connector.getProperty(bat.adu());
                        if (!string.IsNullOrWhiteSpace(FailureReason))
                            Failure += bat.fe() + FailureReason + bat.fF();

                        ShowErrorToast(Failure);
                    }
                }
            }
        }
        #endregion

        #region Pages

        /// <summary>
        /// A union, so duplicate ids collapse; no ids are ever taken out of the set.
        /// </summary>
        public void IgnoreAdditionsOfIds(IEnumerable<Guid> Ids)
        {
            IgnoreAdditionList.UnionWith(Ids);
        }
        private readonly System.Collections.Generic.HashSet<Guid> IgnoreAdditionList = new System.Collections.Generic.HashSet<Guid>();
        public SettingsConnector Connector { get; set; }
        public RangeObservableCollection<PageToMerge> PagesToMerge { get; set; }
        /// <summary>
        /// Computed on every read, so it is false for an empty list and also when every page is
        /// marked Removed.
        /// </summary>
        public bool ShowMergeButton => PagesToMerge.Any(Page => !Page.Removed);
        private bool ShowPagesToMergeInternal = false;

        public PageToMergeCreator PageCreator {get; set;} = new PageToMergeBuilder();
        public bool ShowPagesToMerge
        {
            get => ShowPagesToMergeInternal;
            set
            {
                // Undo and redo call this setter again, and the equality check turns a repeated
                // value into a no-op.
                if (ShowPagesToMergeInternal != value)
                {
                    // Copies the old value into a local before the field changes, so the undo
                    // lambda restores it instead of reading the new field.
                    var OldRemoved = ShowPagesToMergeInternal;
                    URManager.AddAction(new UndoRedo(() => ShowPagesToMerge = OldRemoved, () => ShowPagesToMerge = value, bat.adV()), default(Guid));
                    ShowPagesToMergeInternal = value;
                    OnPropertyChanged(bat.adK());
                    OnPropertyChanged(bat.adv());
                }
            }
        }

        private void PagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (var Item in e.NewItems)
                {
                    (Item as INotifyPropertyChanged).PropertyChanged += PagesItemPropertyChanged;

                    if (Item is PageToMerge Page && !IgnoreAdditionList.Contains(Page.FileId))
                    {
                        Page.NewUndoRedoRecord += PageNewUndoRedoRecord;
                        // The index is captured per event. Undo removes at that index while it is
                        // still in range, and otherwise removes the page by value through
                        // PageToMerge.Equals. For example, a page added at index 3 is removed at 3
                        // in a list of 5, but by value once the list has shrunk to 2.
                        var NewIndex = e.NewStartingIndex;
                        URManager.AddAction(new UndoRedo(() => { if (NewIndex > -1 && NewIndex < PagesToMerge.Count()) PagesToMerge.RemoveAt(NewIndex); else PagesToMerge.Remove(Page); },
                                                          () => { if (NewIndex > -1 && NewIndex < PagesToMerge.Count()) PagesToMerge.Insert(NewIndex, Page); else PagesToMerge.Add(Page); }, bat.adW()), Page.FileId);
                    }
                }

            if (e.OldItems != null)
                foreach (var Item in e.OldItems)
                {
                    (Item as INotifyPropertyChanged).PropertyChanged -= PagesItemPropertyChanged;

                    // Removals are recorded even for ignored FileIds. Undo reinserts at the old
                    // index, or appends when that index is no longer below Count.
                    if (Item is PageToMerge Page) // old removed item is always undoable 
                    {
                        Page.NewUndoRedoRecord -= PageNewUndoRedoRecord;
                        var OldIndex = e.OldStartingIndex;
                        URManager.AddAction(new UndoRedo(() => { if (OldIndex > -1 && OldIndex < PagesToMerge.Count()) PagesToMerge.Insert(OldIndex, Page); else PagesToMerge.Add(Page); },
                                                          () => { if (OldIndex > -1 && OldIndex < PagesToMerge.Count()) PagesToMerge.RemoveAt(OldIndex); else PagesToMerge.Remove(Page); }, bat.adw()), Page.FileId);
                    }
                }

            OnPropertyChanged(bat.adX());
        }

        /// <summary>
        /// Any change on any page re-raises two view-model notifications, because values such as
        /// ShowMergeButton are computed from page state on read.
        /// </summary>
        private void PagesItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(bat.adK());
            OnPropertyChanged(bat.adX());
        }
        #endregion
    }
}
