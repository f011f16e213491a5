using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Alvavex.UI;
using Alvavex.Wrappers;
using BrewerUI.Localize;
using System.IO;

namespace BrewerUI.Windows.MergeSplit
{
    public partial class FileMerging : MetroWindow
    {
        private ProxyFrameworkElement WindowTitleHandler;
        private SettingsConnector Connector;
        private FileMergingViewModel VM;

        // Used for resizing
        private PageToMerge CurrentZoomedPage;
        private PdfModule ZoomedPagePdfModule;

        private bool DnDStyleActive;

        public FileMerging(SettingsConnector Connector, string Files)
        {      
            VM = new FileMergingViewModel(Connector, ShowToast, AskForPassword);
            VM.PagesToMergeChanged += ViewModelPagesToMergeChanged;
            DataContext = VM;

            this.Connector = Connector;

            ProxyFrameworkElement.Builder(ref WindowTitleHandler, "FileMergingTitle", UpdateTitle, true);

            // Allow merging again once a dialog is closed
            MahApps.Metro.Controls.Dialogs.DialogManager.DialogClosed += DialogManagerDialogClosed;
            Closed += (s, e) => MahApps.Metro.Controls.Dialogs.DialogManager.DialogClosed -= DialogManagerDialogClosed;

            // The view model and title handler are created before InitializeComponent, so bindings
            // find a DataContext as soon as the controls exist.
            InitializeComponent();

            // Files comes in as one '|'-separated string and must not be null. An empty string
            // still gives one empty entry.
            VM.OutsideDropProcess(Files.Split('|'));
        }

        /// <summary>
        /// Try to remove the temporary merge files
        /// </summary>
        ~FileMerging()
        {
            try
            {
                // A finalizer runs on the finalizer thread at a time the GC chooses, perhaps never
                // before exit. Any failure, such as the folder being missing or in use, is
                // swallowed.
                Directory.Delete(Path.Combine(Path.GetTempPath(), "AlvavexPdfBrewer", "MergeSplit"), true);
            }
            catch { }
        }

        #region Flow Controls

        /// <summary>
        /// Ask for Passwords
        /// </summary>
        private Task<LoginDialogData> AskForPassword(string FileName, int Attempts, bool ProtectedPrompt)
        {
            AllowMerge = false;
            return this.ShowLoginAsync(
                ProtectedPrompt ? (string)PublicVoidProxyElements.Peek("FileMergingPasswordTitleProtected") : (string)PublicVoidProxyElements.Peek("FileMergingPasswordTitle"),
                ((Attempts > 0 ? (string)PublicVoidProxyElements.Peek("GlobalWrongPassword") + ". " : "") + string.Format((string)PublicVoidProxyElements.Peek("FileMergingPasswordMessage"), FileName)),
                new LoginDialogSettings { ShouldHideUsername = true, EnablePasswordPreview = true, PasswordWatermark = (string)PublicVoidProxyElements.Peek("GlobalPassword"),
                    DefaultButtonFocus = MessageDialogResult.Affirmative, AffirmativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalOk"),
                    NegativeButtonVisibility = Visibility.Visible, NegativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalSkip"),                
                });
        }
        private void DialogManagerDialogClosed(object sender, DialogStateChangedEventArgs e)
        {
            // Merging was blocked while the dialog was open
            AllowMerge = true;
        }

        /// <summary>
        /// Update the tutorial box and the drop area whenever the pages change
        /// </summary>
        private void ViewModelPagesToMergeChanged(object sender, EventArgs e)
        {
            HandleTutorialBoxVisibility();
            UIDragLeave();
        }

        /// <summary>
        /// Initialized when setting the proxy controls variables
        /// </summary>
        public void UpdateTitle()
        {
            Title = "ALVAVEX pdf brewer | " + WindowTitleHandler.Content;
        }

        private bool AllowMerge = true;

        #endregion

        #region UI Events

        public void ShowToast(ToastType Type, string Message)
        {
            Toasty.ShowToast(Type, Message, true);
        }

        private void MergeClick(object sender, RoutedEventArgs e)
        {
            // AskForPassword clears this flag while its login dialog is open, and
            // DialogManagerDialogClosed sets it again.
            if (!AllowMerge) return;

            if (VM.IsProcessingInTheBackground)
            {
                Toasty.ShowToast(ToastType.Information, (string)PublicVoidProxyElements.Peek("FileMergingStillProcessing"), true);
                return;
            }

            // Index 0 needs at least one page loaded; with an empty list nothing is done.
            if (VM.PagesToMerge.Count == 0) return;
            string File = UIHelper.SavePDFAs((string)PublicVoidProxyElements.Peek("FileMergingDifferentPagesFileName"), VM.PagesToMerge[0].Directory);

            if (string.IsNullOrWhiteSpace(File)) return;

            // The whole grid stays disabled until the worker finishes. On success the window
            // closes; on error the grid is enabled again.
            MainGrid.IsEnabled = false;

            var Worker = new BackgroundWorker();

            Worker.DoWork += (sender2, e2) =>
            {
                string mergeInputFilename;
                string mergePageRotation;

                // Files view sends only the cover pages, one per document, so whole documents are
                // merged with their file-level rotation. Pages view sends each page and its
                // position.
                if (VM.ShowPagesToMerge)
                {
                    DoMergePageWise(VM.PagesToMerge, out mergeInputFilename, out mergePageRotation);
                }
                else
                {
                    // Only take the cover pages
                    DoMergeFileWise(VM.PagesToMerge.Where(Item => Item.IsCoverPage), out mergeInputFilename, out mergePageRotation);
                }

                // The extension is only checked now, after the save dialog, so "out" becomes
                // "out.pdf". The value stored is the name with the extension added.
                if (Path.GetExtension(File.ToLower()) != ".pdf") File += ".pdf";
                Connector.setProperty("MergeOutputFileName", File);
                Connector.setProperty("MergeInputFileNames", mergeInputFilename);
                Connector.setProperty("MergePageRotation", mergePageRotation);

                Connector.execute("mergefile");
            };

            Worker.RunWorkerCompleted += (sender2, e2) =>
            {
                // RunWorkerCompleted normally runs on the thread that started the worker. Invoke
                // makes sure Close runs on the UI dispatcher either way.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (e2.Error != null)
                    {
                        MainGrid.IsEnabled = true;
                        this.ShowMessageAsync((string)PublicVoidProxyElements.Peek("GlobalWarning"), e2.Error.Message);
                        return;
                    }
                    Close();
                });
            };

            Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Merging file by file has the advantage of adding the full doc.
        /// </summary>
        public static void DoMergeFileWise(IEnumerable<PageToMerge> Source, out string StringInputFilename, out string StringPageRotation)
        {
            StringInputFilename = string.Empty;
            StringPageRotation = string.Empty;

            int i = 0;
            foreach (var Item in Source)
            {
                StringInputFilename += Item.Path + ";";

                if (Item.RotationOffset != 0)
                {
                    // Output positions are 1-based and cumulative: files of 3 and 2 pages take
                    // positions 1-3 and 4-5, so a rotated second file gives "{4-5};90;".
                    int start = i + 1;
                    int end = i + Item.TotalPages;
                    StringPageRotation += "{" + start + "-" + end + "};" + Item.RotationOffset + ";";
                }

                // Every file moves the counter, rotated or not, or later ranges would point at the
                // wrong pages.
                i += Item.TotalPages;
            }
        }

        /// <summary>
        /// Logic to prepare string params
        /// </summary>
        public static void DoMergePageWise(IEnumerable<PageToMerge> Source, out string StringInputFilename, out string StringPageRotation)
        {
            StringInputFilename = string.Empty;
            StringPageRotation = string.Empty;

            int Counter = 0;
            string StringInputFilenameCache = null;
            int PageRangeCacheStart = 1;
            int PageRangeCacheEnd = 0;
            int? StringPageRotationCache = null;
            int StartPageRangeCachePageRotation = 1;
            int EndPageRangeCachePageRotation = 0;

            #region Params string preparation

            foreach (PageToMerge Item in Source)
            {
                Counter++;

                // A page extends the current run only when it comes from the same file and
                // directly follows the last page, so A:1,A:2,A:3 gives "{1-3};A;" while A:1,A:3
                // gives "{1};A;{3};A;". The null check takes the first page of the whole list; &&
                // binds tighter than ||.
                if (StringInputFilenameCache == Item.Path && PageRangeCacheEnd + 1 == Item.Page || StringInputFilenameCache == null)
                {
                    // Update the page range cache if the page is the reference file and the page is the most recent page as well
                    PageRangeCacheEnd = Item.Page;

                    if (StringInputFilenameCache == null)
                    {
                        // This one only for the first time
                        StringInputFilenameCache = Item.Path;
                        PageRangeCacheStart = Item.Page;
                    }
                }
                else
                {
                    // Store the input filename page ranges
                    StringInputFilename += "{" + ((PageRangeCacheStart == PageRangeCacheEnd) ? PageRangeCacheStart.ToString() : PageRangeCacheStart + "-" + PageRangeCacheEnd) + "};" + StringInputFilenameCache + ";";

                    StringInputFilenameCache = Item.Path;
                    PageRangeCacheStart = Item.Page;
                    PageRangeCacheEnd = PageRangeCacheStart;
                }

                // Check the rotation page ranges
                if (StringPageRotationCache == Item.RotationOffset || StringPageRotationCache == null)
                {
                    // Update the end of the rotation cache always
                    EndPageRangeCachePageRotation = Counter;

                    if (StringPageRotationCache == null)
                    {
                        // This one only for the first time
                        StringPageRotationCache = Item.RotationOffset;
                        StartPageRangeCachePageRotation = Counter;
                    }
                }
                else
                {
                    // Store the rotation page cache ranges (to keep strings shorter, the {} 1-1 will just be 1)
                    if (StringPageRotationCache != 0)
                    {
                        StringPageRotation += "{" + (StartPageRangeCachePageRotation == EndPageRangeCachePageRotation ? StartPageRangeCachePageRotation.ToString() : StartPageRangeCachePageRotation + "-" + EndPageRangeCachePageRotation) + "};" + StringPageRotationCache + ";";
                    }

                    StringPageRotationCache = Item.RotationOffset;
                    StartPageRangeCachePageRotation = Counter;
                    EndPageRangeCachePageRotation = StartPageRangeCachePageRotation;
                }
            }

            // Always this last one, regardless of object enumeration
            StringInputFilename += "{" + ((PageRangeCacheStart == PageRangeCacheEnd) ? PageRangeCacheStart.ToString() : PageRangeCacheStart + "-" + PageRangeCacheEnd) + "};" + StringInputFilenameCache + ";";
            if (StringPageRotationCache != 0)
            {
                StringPageRotation += "{" + ((StartPageRangeCachePageRotation == EndPageRangeCachePageRotation) ? StartPageRangeCachePageRotation.ToString() : StartPageRangeCachePageRotation + "-" + EndPageRangeCachePageRotation) + "};" + StringPageRotationCache + ";";
            }

            #endregion
        }

        private void SwitchModeClick(object sender, RoutedEventArgs e)
        {
            VM.ShowPagesToMerge = ViewPagesMode.IsChecked == true;
            MergingList.SelectedIndex = -1;

            HandleTutorialBoxVisibility();
        }

        /// <summary>
        /// Show the tutorial box while the items fill two rows or less
        /// </summary>
        public void HandleTutorialBoxVisibility()
        {
            // A single item always shows the box, so no layout lookup is needed.
            int ItemsCount = VM.ShowPagesToMerge ?
                VM.PagesToMerge.Count
                : (from Page in VM.PagesToMerge
                   group Page by Page.FileID).Count();

            if (ItemsCount > 1)
            {
                var Wrapper = MahApps.Metro.Controls.TreeHelper.FindChild<WrapPanel>(MergingList, "MainWrapPanel");
                // Before the item template is loaded the panel or grid may not exist. Then
                // visibility is left unchanged.
                if (Wrapper == null) return;
                var Grid = MahApps.Metro.Controls.TreeHelper.FindChild<Grid>(Wrapper, "MainItemGrid");
                if (Grid == null) return;
                // Integer division counts only whole tiles: a 900-wide panel with 180-wide items
                // gives 5 per row. The box hides once the items fill more than two rows.
                int ItemsPerRow = (int)(Wrapper.ActualWidth / Grid.ActualWidth);

                TutorialBox.Visibility = ItemsCount > ItemsPerRow * 2 ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                TutorialBox.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Validate if all pages are loaded and in sequence.
        /// The logic is, in sequence, if then first page is the first file again, that file is complete.
        /// </summary>
        private bool PagesInSequenceAndComplete()
        {
            int TotalPages = 0;
            int CurrentPage = 0;
            foreach (var Item in VM.PagesToMerge)
            {
                if (TotalPages == 0)
                {
                    // Every file must start at page 1. Otherwise the file is missing its start or
                    // is interleaved with another.
                    if (Item.Page != 1) return false;
                    TotalPages = Item.TotalPages;
                    CurrentPage = 1;
                }
                else
                {
                    if (Item.Page != CurrentPage + 1) return false;
                    CurrentPage = Item.Page;
                }

                if (CurrentPage == TotalPages)
                {
                    TotalPages = 0;
                    CurrentPage = 0;
                }
            }

            // True on an empty list, and true once the last file has ended, because both counters
            // reset to 0.
            return CurrentPage == TotalPages;
        }

        private bool PagesInSequenceAndComplete2()
        {
            // new Guid() is all zeros, so the first page always starts a group. The check then
            // compares 0 with 0 and passes.
            Guid fileId = new Guid();
            int CurrentPage = 0;
            int TotalPages = 0;

            foreach (var Item in VM.PagesToMerge)
            {
                if (fileId == Item.FileID)
                {
                    if (Item.Page != ++CurrentPage) return false;
                }
                else
                {
                    // A new file starts before the previous one reached its page count, so it is
                    // incomplete or out of order. Pages within a file must follow one another in
                    // page order.
                    if (CurrentPage != TotalPages) return false;

                    fileId = Item.FileID;
                    CurrentPage = 1;
                    TotalPages = Item.TotalPages;
                }
            }

            return CurrentPage == TotalPages;
        }

        /// <summary>
        /// Auxiliary method for FixPages to check if the pages of a file are complete and ordered sequentially
        /// </summary>
        private bool FileIsComplete(List<PageToMerge> Pages)
        {
            if (Pages.Count < 1) return false;
            int Page = 1;

            foreach (var Item in Pages)
            {
                if (Item.Page != Page++) return false;
            }
            // After the loop Page equals Count+1, so this needs exactly TotalPages pages numbered
            // 1..TotalPages. For 3 pages: 1,2,3 then Page=4=3+1.
            if (Page != Pages[0].TotalPages + 1) return false;

            return true;
        }

        /// <summary>
        /// Apply the rotation and show it
        /// </summary>
        private void RotateClick(object sender, RoutedEventArgs e)
        {
            var ButtonSource = sender as Button;
            if (ButtonSource == null) return;

            PageToMerge Target = ButtonSource.DataContext as PageToMerge;
            // Clicking a button on an unselected item replaces the selection, so only that item is
            // acted on and not an unrelated selection.
            if (!MergingList.SelectedItems.Contains(Target))
            {
                MergingList.SelectedItems.Clear();
                MergingList.SelectedItems.Add(Target);
            }

            // Each click turns 90 degrees left or right. The rotation is added to every page in
            // the selection.
            int Direction = ButtonSource.Name == "RotateLeft" ? -90 : 90;

            foreach (var SelectedItem in GetSelectedPages(Target))
            {
                SelectedItem.Rotation += Direction;
            }
        }

        private void AddFile()
        {
            OpenFileDialog openFileDlg = new OpenFileDialog
            {
                CheckFileExists = true,
                CheckPathExists = true,
                DereferenceLinks = true,
                Multiselect = true,
                Filter = "Documents|*.pdf;*.tif;*.png;*.bmp;*.jpg"
            };

            bool? result = openFileDlg.ShowDialog();
            if (result == true)
            {
                VM.OutsideDropProcess(openFileDlg.FileNames);
            }
        }

        private void AddFileToMergeClick(object sender, RoutedEventArgs e)
        {
            AddFile();
        }

        /// <summary>
        /// Perform some logic/operations when the user switches to file view
        /// </summary>
        private async void ViewFilesModeMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This is a preview handler, so setting Handled stops the radio button from switching
            // until the pages are fixed.
            if (!PagesInSequenceAndComplete2())
            {
                // Prevent the click and warn the user that not all pages/doc are in sequence/complete
                e.Handled = true;

                var rst = await this.ShowMessageAsync((string)PublicVoidProxyElements.Peek("GlobalWarning"), (string)PublicVoidProxyElements.Peek("FileMergingUnorderedPagesMessage"), MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings()
                {
                    AffirmativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalOk"),
                    NegativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalCancel"),
                });

                if (rst == MessageDialogResult.Affirmative)
                {
                    // Reorder the sequence
                    FixPages();

                    // Switch to Files mode
                    VM.ShowPagesToMerge = false;
                    (sender as RadioButton).IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Reorder the pages by file and page number and only keep those that form a complete file
        /// </summary>
        private void FixPages()
        {
            // Get all file ids
            List<Guid> fileIds = new List<Guid>(VM.PagesToMerge.GroupBy(x => x.FileID).Select(x => x.FirstOrDefault().FileID));

            // Keep track of the good groups
            List<List<PageToMerge>> groupedPages = new List<List<PageToMerge>>();

            // Keep the complete files with their pages ordered
            foreach (var id in fileIds)
            {
                // Pages of one file are sorted by page number, so pages that were only reordered
                // still count as complete. Files with missing pages are dropped by FileIsComplete.
                var item = VM.PagesToMerge.Where(Item => Item.FileID == id).OrderBy(Item => Item.Page).ToList();
                if (FileIsComplete(item))
                {
                    groupedPages.Add(item);
                }
            }

            // Clearing and refilling raises collection change events for each page, which refresh
            // the view.
            VM.PagesToMerge.Clear();
            foreach (var file in groupedPages)
            {
                foreach (var page in file)
                {
                    VM.PagesToMerge.Add(page);
                }
            }
        }

        private void RemoveClick(object sender, RoutedEventArgs e)
        {
            var ButtonSource = sender as Button;
            if (ButtonSource == null) return;

            foreach (var Item in GetSelectedPages(ButtonSource.DataContext as PageToMerge))
            {
                VM.PagesToMerge.Remove(Item);
            }
        }

        /// <summary>
        /// When dealing with child controls and wanting to apply something to ListView parent
        /// </summary>
        private List<PageToMerge> GetSelectedPages(PageToMerge SourcePage)
        {
            // An empty list makes rotate and remove do nothing when the click has no page behind
            // it.
            if (SourcePage == null || MergingList == null || MergingList.SelectedItems == null) return new List<PageToMerge>();

            List<PageToMerge> ListOfPages = new List<PageToMerge>();

            // Get the pages/file to work with
            if (VM.ShowPagesToMerge)
            {
                if (!MergingList.SelectedItems.Contains(SourcePage))
                {
                    ListOfPages.Add(SourcePage);
                }
                else
                {
                    ListOfPages.AddRange(MergingList.SelectedItems.Cast<PageToMerge>());
                }
            }
            else
            {
                if (!MergingList.SelectedItems.Contains(SourcePage))
                {
                    // In files view an action on one cover applies to every page with the same
                    // FileID, so the whole document turns or is removed.
                    ListOfPages.AddRange(VM.PagesToMerge.Where(Item => Item.FileID == SourcePage.FileID));
                }
                else
                {
                    foreach (PageToMerge CoverPage in (MergingList.SelectedItems))
                    {
                        ListOfPages.AddRange(VM.PagesToMerge.Where(Item => Item.FileID == CoverPage.FileID));
                    }                    
                }
            }
            return ListOfPages;
        }

        /// <summary>
        /// Auxiliary method to get the thumnail proper width and height. This method guarantees the quality
        /// </summary>
        private void GetThumbWH(int Rotation360, double PaddingFactor, out double ThumbWidth, out double ThumbHeight)
        {
            double ZoomFactor;
            if (Rotation360 == 90 || Rotation360 == 270)
            {
                // A rotated page swaps the sides, so the fit is measured against a 297 by 210 box.
                // 210 by 297 is the A4 ratio in millimetres.
                ZoomFactor = Math.Min(Body.ActualHeight / (210 * PaddingFactor), Body.ActualWidth / (297 * PaddingFactor));
            }
            else
            {
                ZoomFactor = Math.Min(Body.ActualHeight / (297 * PaddingFactor), Body.ActualWidth / (210 * PaddingFactor));
            }

            // The result is cut to whole pixels, because it also sets the render size in pixels.
            // For a 600-high body and padding 1.15 with height limiting, zoom is about 1.757,
            // giving 521 by 368.
            ThumbHeight = (int)(297 * ZoomFactor);
            ThumbWidth = (int)(210 * ZoomFactor);
        }

        /// <summary>
        /// View the larger version of the page. The page is not rendered rotated, a layout rotation is applied instead
        /// </summary>
        private void ZoomClick(object sender, RoutedEventArgs e)
        {
            CurrentZoomedPage = (sender as Button).DataContext as PageToMerge;

            if (!MergingList.SelectedItems.Contains(CurrentZoomedPage))
            {
                MergingList.SelectedItems.Clear();
                MergingList.SelectedItems.Add(CurrentZoomedPage);
            }

            double Width, Height;
            GetThumbWH(CurrentZoomedPage.Rotation360, 1.15, out Width, out Height);

            // A new PdfModule is opened for every zoom and kept for re-rendering when the window
            // is resized.
            ZoomedPagePdfModule = new PdfModule(CurrentZoomedPage.Path, PdfLicenseUtils.GetLicenseCompany(), PdfLicenseUtils.GetLicenseKey(), "", true);
            VM.Preview = new Image
            {
                Source = new TransformedBitmap(
                    ZoomedPagePdfModule.RenderAsBitmapImage(CurrentZoomedPage.Page, Convert.ToUInt32(Width), Convert.ToUInt32(Height)),
                    new RotateTransform(-CurrentZoomedPage.RotationOriginal360)),
                Width = Width,
                Height = Height,
                LayoutTransform = new RotateTransform(CurrentZoomedPage.Rotation, .5, .5)
            };

            VM.PreviewPanelVisibility = Visibility.Visible;
        }

        private void PreviewPanelMouseUp(object sender, MouseButtonEventArgs e)
        {
            VM.PreviewPanelVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Resize the image being viewed only if the image can't fit in the viewport
        /// </summary>
        private void FileMergingWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Try to resize the current image
            if (VM.PreviewPanelVisibility == Visibility.Visible)
            {
                // Once the viewport has max width or max height, stop resizing
                double Width, Height;
                GetThumbWH(CurrentZoomedPage.Rotation360, 1.15, out Width, out Height);

                // The page is rendered again only when the fitted size has changed, so ordinary
                // resizes with the same size skip the costly render.
                if (Width != VM.Preview.Width || Height != VM.Preview.Height)
                {
                    VM.Preview = new Image
                    {
                        Source = new TransformedBitmap(
                        ZoomedPagePdfModule.RenderAsBitmapImage(CurrentZoomedPage.Page, Convert.ToUInt32(Width), Convert.ToUInt32(Height)),
                        new RotateTransform(-CurrentZoomedPage.RotationOriginal360)),
                        Width = Width,
                        Height = Height,
                        LayoutTransform = new RotateTransform(CurrentZoomedPage.Rotation, .5, .5)
                    };
                }
            }

            HandleTutorialBoxVisibility();
        }
        #endregion

        #region UI animation cosmetics

        /// <summary>
        /// Drag and drop UI effects
        /// </summary>
        private void UIDragEnter(bool Predicate = true)
        {
            if (!DnDStyleActive && Predicate)
            {
                DnDStyleActive = true;
                DragAndDropGrid.Background = (SolidColorBrush)FindResource("AccentColorBrush5");
                DragAndDropRectangle.Stroke = (SolidColorBrush)FindResource("AccentColorBrush");
                DragAndDropGrid.Cursor = Cursors.Hand;
            }
        }
        private void UIDragLeave()
        {
            if (DnDStyleActive)
            {
                DnDStyleActive = false;
                DragAndDropGrid.Background = Brushes.Transparent;
                DragAndDropRectangle.Stroke = Brushes.LightGray;
                DragAndDropGrid.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Capture when the mouse is hovering
        /// </summary>
        private void DragAndDropGridMouseEnter(object sender, MouseEventArgs e)
        {
            // MouseMove also calls this, but the flag limits the brush changes to one per hover.
            // Hover only highlights while the list is empty.
            UIDragEnter(VM.PagesToMerge.Count == 0);
        }
        private void DragAndDropGridMouseLeave(object sender, MouseEventArgs e)
        {
            UIDragLeave();
        }

        /// <summary>
        /// Capture when a drop is hovering
        /// </summary>
        private void DragAndDropGridPreviewDragEnter(object sender, DragEventArgs e)
        {
            // The highlight only appears for drags that offer a link effect.
            UIDragEnter(e.Effects.HasFlag(DragDropEffects.Link));
        }
        private void DragAndDropGridPreviewDragLeave(object sender, DragEventArgs e)
        {
            UIDragLeave();
        }

        /// <summary>
        /// When nothing is added prompt the button to add documents
        /// </summary>
        private void MergingListMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The empty drop area acts as an add button, but only while it is highlighted.
            if (DnDStyleActive && VM.PagesToMerge.Count == 0)
            {
                AddFile();
            }

            UIDragLeave();
        }

        #endregion

        /// <summary>
        /// The click is subscribed at the MergingList level to intercept the image in the button's content presenter.
        /// When several items are selected, a click on the image raises the click of its button.
        /// </summary>
        private void MergingListPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Image ImageClickOriginHandled = null;
            Button ButtonClickOriginHandled = null;

            // This If and Button operations allows to intercept the click between the image and the button, prioritizing the image
            if (MergingList.SelectedItems.Count > 1 && (ImageClickOriginHandled = e.OriginalSource as Image) != null && (ButtonClickOriginHandled = ImageClickOriginHandled.Parent as Button) != null)
            {
                ButtonClickOriginHandled.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, ButtonClickOriginHandled));
                e.Handled = true;
            }
        }
    }
}
