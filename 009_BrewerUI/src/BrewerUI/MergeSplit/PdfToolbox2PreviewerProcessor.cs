/*
 * Opens a document through PasswordOverlaysUtil and turns it into preview pages. It retries while
 * a password prompt is still needed, and removes the placeholder when no job results. For PDFs it
 * fills the placeholder as the cover page with count, rotation and password, and renders its
 * thumbnail at once. It then builds pages 2..N, inserts them after the cover on the UI thread, and
 * renders their thumbnails in a background task registered through AddLiveProcess. Other formats
 * get one bitmap. The document job is disposed by the finally block unless the background task was
 * started, in which case that task owns it.
 */
using Alvavex.UI.Neo;
using Alvavex.Wrappers;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using BrewerUI.Utils;
using BrewerUI.MergeSplit;
using BrewerUI.Localization;
using Application = System.Windows.Application;

namespace BrewerUI.MergeSplit
{
    internal class PdfToolbox2PreviewerProcessor : IPreviewerProcessor
    {
        private string File;
        private ProcessFileInfo Info;
        private PageToMerge Placeholder;
        private Action<Task> AddLiveProcess;

        public PdfToolbox2PreviewerProcessor(string File, ProcessFileInfo Info, PageToMerge Placeholder, Action<Task> AddLiveProcess)
        {
            this.File = File;
            this.Info = Info;
            this.Placeholder = Placeholder;
            this.AddLiveProcess = AddLiveProcess;
        }

        public async Task<bool> Process(CancellationTokenSource CancelToken)
        {
            Task t = null;

            BrewerUI.Utils.PasswordOverlaysUtil.DocumentResult DocumentResult = default;
            try
            {
                // Up to 50 attempts, 100 ms apart, while the result still needs UI; after the last
                // attempt whatever result came back is used, and a null job is handled just below.
                int RetryLimit = 50;
                while (RetryLimit-- > 0)
                {
                    if (CancelToken.IsCancellationRequested) return false;
                    WindowNeo Host = null;
                    // The host is resolved on the UI thread on each attempt: Info.Host if set,
                    // else the single active WindowNeo; more than one active window makes
                    // SingleOrDefault throw, which the catch below handles.
                    await Application.Current.Dispatcher.BeginInvoke(
                        DispatcherPriority.Send,
                        new MethodInvoker(() => Host = Info.Host ?? Application.Current.Windows.OfType<WindowNeo>().SingleOrDefault(x => x.IsActive))
                        );

                    DocumentResult = await PasswordOverlaysUtil.CreateDocumentJob(Host, File);
                    if (!DocumentResult.UIRequired) break;
                    else Thread.Sleep(100);
                }

                // Without a job nothing can be rendered, so the placeholder is removed and its
                // locker burned down instead of left.
                if (DocumentResult.Job == null)
                {
                    await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                        new MethodInvoker(() =>
                        {
                            Info.Collection.Remove(Placeholder);
                            Info.UndoRedoManager?.LockerBurnDown(Placeholder.FileId);
                        })
                        );

                    return false;
                }

                if (Path.GetExtension(File).ToLower() == ".pdf")
                {
                    int PageCount = DocumentResult.Job.GetPageCount();
                    string rawRotations = DocumentResult.Job.GetProperty(FreeLocalVars.kPropertyKeyRotation);
                    // With no placeholder a new cover page with a fresh FileId is built; it is
                    // added to the collection below, whereas an existing placeholder only gets its
                    // path set.
                    PageToMerge _CoverPage = Placeholder ?? Info.Factory.Build(File, null, Guid.NewGuid());

                    // Only an unset count (0) is replaced, so a value already on the placeholder
                    // is kept.
                    if (_CoverPage.TotalPages == 0) _CoverPage.TotalPages = PageCount;

                    // Parses the integer that follows the first "0:" marker in the rotation
                    // property; text that does not parse throws into the catch.
                    _CoverPage.RotationOriginal = int.Parse(rawRotations.Substring(rawRotations.IndexOf("0:") + 2));
                    _CoverPage.Rotation = _CoverPage.RotationOriginal;
                    _CoverPage.Password = DocumentResult.Password;

                    if (Placeholder == null)
                    {
                        await Application.Current.Dispatcher.BeginInvoke(
                            DispatcherPriority.Send,
                            new MethodInvoker(() =>
                            {
                                if (Info.InsertBefore == null)
                                {
                                    Info.Collection.Add(_CoverPage);
                                }
                                else
                                {
                                    Info.Collection.Insert(
                                        Info.Collection.IndexOf(Info.InsertBefore),
                                        _CoverPage
                                        );
                                }
                            })
                            );
                    }
                    else
                    {
                        _CoverPage.Path = File;
                    }

                    // The cover is rendered first and inline with AutoDispose false, because the
                    // job is still needed for the remaining pages.
                    await GenerateThumbnails(DocumentResult.Job, new List<PageToMerge> { _CoverPage }, false, CancelToken);

                    if (PageCount > 1)
                    {
                        PriorityStack<PageToMerge> PagesStack = new PriorityStack<PageToMerge>();
                        // The loop index is zero-based for the page rotation key but Page is
                        // one-based: i = 1 reads key suffix 1 and builds page 2, so a 5-page file
                        // yields pages 2 to 5.
                        for (int i = 1; i < PageCount; i++)
                        {
                            if (CancelToken.IsCancellationRequested) return false;

                            PageToMerge Page = null;

                            string RawRotation = DocumentResult.Job.GetProperty(FreeLocalVars.kPropertyKeyPageRotation + i);

                            Page = Info.Factory.Build(File, null, _CoverPage.FileId);
                            Page.Page = i + 1;
                            Page.TotalPages = PageCount;
                            Page.RotationOriginal = int.Parse(RawRotation.Substring(RawRotation.IndexOf("90:") + 3));
                            Page.Rotation = Page.RotationOriginal;
                            Page.Password = DocumentResult.Password;

                            // Promoting the page in the stack lets a page the UI asks for jump
                            // ahead of the render order.
                            Page.ThumbGenerationBumper += () =>
                            {
                                PagesStack.Promote(Page);
                            };

                            if (Info.UndoRedoManager != null)
                            {
                                Page.NewUndoRedoRecord += Action => Info.UndoRedoManager.AddAction(Action, default(Guid));
                            }

                            PagesStack.UnlockedPush(Page);
                        }

                        // The inserted pages share the cover's FileId, so later lookups by FileId
                        // (such as the page-count pass in the PostScript processor) see them all.
                        await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                            new MethodInvoker(() =>
                            {
                                Info.Collection.InsertAfter(_CoverPage, PagesStack.AsEnumerable(), Info.UndoRedoManager, _CoverPage.FileId);
                            })
                            );

                        // Reversed only after the awaited insert has run, so the insert sees the
                        // push order and GenerateThumbnails2 pops from the reversed order.
                        PagesStack.Reverse();

                        // Once t is set, the finally block leaves the job alone and
                        // GenerateThumbnails2 disposes it when it finishes or is cancelled.
                        t = Task.Run(() => GenerateThumbnails2(DocumentResult.Job, PagesStack, CancelToken), CancelToken.Token);
                        AddLiveProcess(t);
                    }
                }
                else
                {
                    // Non-PDF formats get a single preview of page 1 on the placeholder, with no
                    // extra pages.
                    System.Windows.Media.Imaging.BitmapSource bit = DocumentResult.Job.RenderAsBitmapImage(1, 0, 0, 100);
                    await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                        new ThreadStart(() =>
                        {
                            Placeholder.Preview = bit;
                        })
                        );
                }

                return true;
            }
            catch (System.Exception)
            {
                // Cleanup and the error message run only when a toast handler is set; without one
                // the placeholder stays and false is returned.
                if (Info.ShowErrorToast != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                        {
                            Info.Collection.Remove(Placeholder);
                            Info.UndoRedoManager?.LockerBurnDown(Placeholder.FileId);
                            Info.DisplayError(string.Format((string)PublicVoidProxyElements.Peek(ala.bat.JJ()), Path.GetFileName(File)));
                        });
                }

                return false;
            }
            finally
            {
                // Disposes here only when no background task took over the job; the null check
                // covers failures before a job existed.
                if (t == null && DocumentResult.Job != null) DocumentResult.Job.Dispose(true);
            }
        }

        private async Task GenerateThumbnails(AlvavexPdfToolbox2 Job, List<PageToMerge> Pages, bool AutoDispose, CancellationTokenSource CancelToken)
        {
            if (Pages.Count > 0)
            {
                int BlockSize = 50; // block processing  
                // Ceiling division: 120 pages gives 3 blocks of 50, 50 and 20.
                int NumBlocks = (Pages.Count + BlockSize - 1) / BlockSize;

                for(int BlockIndex = 0; BlockIndex < NumBlocks; BlockIndex++)
                {
                    // Cancellation disposes the job and stops at a block boundary, whatever
                    // AutoDispose says.
                    if (CancelToken.IsCancellationRequested)
                    {
                        Job.Dispose(true);
                        return;
                    }

                    int StartIndex = BlockIndex * BlockSize;
                    int EndIndex = Math.Min(StartIndex + BlockSize, Pages.Count);

                    List<System.Windows.Media.Imaging.BitmapSource> BlockBitmaps = new List<System.Windows.Media.Imaging.BitmapSource>();

                    for (int i = StartIndex; i < EndIndex; i++) //process rendering operations in the current block
                    {
                        PageToMerge Page = Pages[i];
                        // Rendered off the UI thread at size 36 and rotated by the page's drawing
                        // offset; freezing lets the bitmap be used by the UI thread that assigns
                        // it.
                        BitmapSource PreRendered = new TransformedBitmap(Job.RenderAsBitmapImage(Page.Page, default, default, 36), new RotateTransform(Page.RotationDrawingOffset));

                        if (PreRendered.CanFreeze) PreRendered.Freeze();

                        BlockBitmaps.Add(PreRendered);
                    }

                    // A whole block is assigned in one UI call, and awaiting it keeps the next
                    // block from starting first.
                    await Application.Current.Dispatcher.BeginInvoke( DispatcherPriority.Background,
                        new MethodInvoker(() =>
                            {
                                for (int i = StartIndex; i < EndIndex; i++)
                                {
                                    Pages[i].Preview = BlockBitmaps[i - StartIndex];
                                }
                            })
                    );
                }
            }

            if (AutoDispose) Job.Dispose(true);
        }

        private async Task GenerateThumbnails2(AlvavexPdfToolbox2 Job, PriorityStack<PageToMerge> Pages,CancellationTokenSource CancelToken)
        {
            while (!Pages.IsEmpty())
            {
                if (CancelToken.IsCancellationRequested)
                {
                    Job.Dispose(true);
                    return;
                }

                List<System.Windows.Media.Imaging.BitmapSource> BlockBitmaps = new List<System.Windows.Media.Imaging.BitmapSource>();

                // Pops a fresh batch on each round, so pages promoted while the last batch
                // rendered are taken next.
                IList<PageToMerge> DequeuedPages = Pages.Pop(6);
                foreach (PageToMerge Page in DequeuedPages) 
                {
                    BitmapSource PreRendered = new TransformedBitmap(Job.RenderAsBitmapImage(Page.Page, default, default, 36), new RotateTransform(Page.RotationDrawingOffset));

                    if (PreRendered.CanFreeze) PreRendered.Freeze();

                    BlockBitmaps.Add(PreRendered);
                }

                await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new MethodInvoker(() =>
                    {
                        for (int i = 0; i < DequeuedPages.Count; i++)
                        {
                            DequeuedPages[i].Preview = BlockBitmaps[i];
                        }
                    })
                );
            }

            // Reached only when the stack is empty; this task owns the job and releases it here.
            Job.Dispose(true);
        }
    }
}
