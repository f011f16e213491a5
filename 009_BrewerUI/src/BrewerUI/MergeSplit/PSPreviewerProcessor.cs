/*
 * Previews a PostScript source by polling the file system. First it waits for the signal file of a
 * temporary preview PDF in the same directory and runs BrewerPreviewerProcessor on that PDF. Then
 * it waits for the source's own ".stub" file and runs BrewerPreviewerProcessor on the source
 * itself. One PropertyExchanger carries the EnableProtection value across both passes. On success
 * every page that shares the placeholder's FileId gets the final page count.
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
using BrewerUI.Utils;
using BrewerUI.MergeSplit;
using BrewerUI.Localization;

namespace BrewerUI.MergeSplit
{
    public class PSPreviewerProcessor : IPreviewerProcessor
    {
        private string File;
        private ProcessFileInfo Info;
        private PageToMerge Placeholder;
        private Action<Task> AddLiveProcess;

        public PSPreviewerProcessor(string File, ProcessFileInfo Info, PageToMerge Placeholder, Action<Task> AddLiveProcess)
        {
            this.File = File;
            this.Info = Info;
            this.Placeholder = Placeholder;
            this.AddLiveProcess = AddLiveProcess;
        }

        public async Task<bool> Process(CancellationTokenSource CancelToken)
        {
            // Reset before either pass; the real count is written at the end from the pages
            // actually in the collection.
            Placeholder.TotalPages = 0;

            string CurrentDir = Path.GetDirectoryName(File);
            string PreviewFile = CurrentDir + "\\ALVAVEX_Temp_Preview.pdf";
            string PreviewFileSignal = PreviewFile + ".stub";

            PropertyExchanger Exchanger = new PropertyExchanger(null, new List<string> { "EnableProtection" });

            bool Success = true;
            // If the source's stub already exists, the preview phase is skipped and only the main
            // pass runs.
            bool WaitPreview = !System.IO.File.Exists(File + ".stub");
            // Polls every 150 ms and checks cancellation on each round; a cancel returns false
            // without running a pass.
            while (WaitPreview)
            {
                if (CancelToken.IsCancellationRequested)
                    return false;

                if (System.IO.File.Exists(PreviewFileSignal))
                {
                    BrewerPreviewerProcessor PP = new BrewerPreviewerProcessor(PreviewFile, Info, Placeholder, AddLiveProcess, Exchanger);
                    Success = await PP.Process(CancelToken);
                    // Copies the value reported by the preview pass to the Set side before the
                    // same exchanger is handed to the main pass.
                    Exchanger.Set["EnableProtection"] = Exchanger.Get["EnableProtection"];

                    if (Exchanger.Get["EnableProtection"] == "YES")
                    {
                        Info.LiftProtection();
                    }
                    
                    // Only one preview pass runs; its result stays in Success, so a failed preview
                    // skips the main loop and the method returns false.
                    break;
                }

                Thread.Sleep(150);
            }

            while (Success)
            {
                if (CancelToken.IsCancellationRequested)
                    return false;

                if (System.IO.File.Exists(File + ".stub"))
                {
                    BrewerPreviewerProcessor PP = new BrewerPreviewerProcessor(File, Info, Placeholder, AddLiveProcess, Exchanger);

                    Success = await PP.Process(CancelToken);

                    if (Success)
                    {
                        if (Exchanger.Get["EnableProtection"] == "YES")
                        {
                            Info.LiftProtection();
                        }

                        List<PageToMerge> Pages = Info.Collection.Where(P => P.FileId == Placeholder.FileId).ToList();
                        // For example, three pages with this FileId each get TotalPages = 3.
                        Pages.ForEach(P => P.TotalPages = Pages.Count);

                        return true;
                    }

                    // A failed main pass breaks out to the final return false.
                    break;
                }

                Thread.Sleep(150);
            }

            return false;
        }
    }
}
