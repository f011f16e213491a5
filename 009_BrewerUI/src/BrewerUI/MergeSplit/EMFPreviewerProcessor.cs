/*
 * Produces thumbnails for print jobs captured as EMF, either as one metafile or as a series of
 * page metafiles that appear over time. In multi-page mode, Process polls the folder of File for
 * _1.emf, _2.emf and so on. It reuses the placeholder for the first page and, for each later page,
 * builds a new one and inserts it right after the previous page. A matching .enh file next to a
 * page marks it as the last one, after which every page of the job gets the final page count.
 * GenerateMetafileThumbnail renders each page at 36 DPI and assigns the preview through the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using BrewerUI.Localization;

namespace BrewerUI.MergeSplit
{
    public class EMFPreviewerProcessor : IPreviewerProcessor
    {
        #region Members

        private string File;
        private ProcessFileInfo Info;
        private PageToMerge Placeholder;

        #endregion Members

        #region Constructors

        public EMFPreviewerProcessor(string File, ProcessFileInfo Info, PageToMerge Placeholder)
        {
            this.File = File;
            this.Info = Info;
            this.Placeholder = Placeholder;
        }

        #endregion Constructors

        #region Methods

        public async Task<bool> Process(CancellationTokenSource CancelToken)
        {
            // In this mode the loop waits until a page marked with .enh appears, checking
            // cancellation every 100 ms; cancelling returns false and leaves the pages already
            // inserted in place.
            if (Info.MultipleEMF == true)
            {
                List<PageToMerge> PrintJobPages = new List<PageToMerge>();
                PageToMerge LastPage = Placeholder;
                // Every later page is built with the placeholder's FileId, so all pages of the job
                // share one id.
                Guid JobId = Placeholder.FileId;
                string JobAlias = Path.GetFileName(File);
                string DriverConversionPath = Path.GetDirectoryName(File);
                bool WaitingLast = true;
                int PageIndex = 1;
                while (WaitingLast == true)
                {
                    if (CancelToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    string FileName = string.Format("_{0}", PageIndex);
                    if (System.IO.File.Exists(DriverConversionPath + @"\" + FileName + ".emf") == true)
                    {
                        if (PageIndex == 1)
                        {
                            // The placeholder becomes page one; TotalPages stays 0 until the last
                            // page is known.
                            Placeholder.Path = DriverConversionPath + @"\" + FileName;
                            Placeholder.Alias = JobAlias;
                            Placeholder.TotalPages = 0;
                            PrintJobPages.Add(Placeholder);
                            GenerateMetafileThumbnail(Placeholder);
                        }
                        else
                        {
                            PageToMerge Page = Info.Factory.Build(DriverConversionPath + @"\" + FileName, null, JobId);
                            Page.Alias = JobAlias;
                            Page.Page = PageIndex;
                            PrintJobPages.Add(Page);
                            // Captured in a local so the queued insert uses this page's
                            // predecessor, even though LastPage moves on before the dispatcher
                            // runs it.
                            PageToMerge InsertAfterThis = LastPage;
                            await System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new MethodInvoker(() =>
                            {
                                Info.Collection.Insert(Info.Collection.IndexOf(InsertAfterThis) + 1, Page);
                            }));
                            LastPage = Page;
                            GenerateMetafileThumbnail(Page);
                        }
                        // Example: _1.emf, _2.emf and _3.emf together with _3.enh end the loop
                        // with PageIndex 3, so each of the three pages gets TotalPages 3.
                        if (System.IO.File.Exists(DriverConversionPath + @"\" + FileName + ".enh") == true)
                        {
                            WaitingLast = false;
                        }
                        else
                        {
                            PageIndex++;
                        }
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
                foreach (PageToMerge Page in PrintJobPages)
                {
                    Page.TotalPages = PageIndex;
                }
            }
            else
            {
                GenerateMetafileThumbnail(Placeholder);
            }
            return true;
        }

        /// <summary>
        /// Async void, so Process does not wait for it. The bitmap is frozen before the hand-off so
        /// the UI thread can use an object created on another thread.
        /// </summary>
        private async void GenerateMetafileThumbnail(PageToMerge Page)
        {
            BitmapSource Bitmap = ImageUtils.GetMetafileBitmapSource(Page.Path, 36);
            if (Bitmap.CanFreeze == true)
            {
                Bitmap.Freeze();
            }
            await System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new MethodInvoker(() =>
            {
                Page.Preview = Bitmap;
            }));
        }

        #endregion Methods
    }
}
