/*
 * Picks the preview processor for a file and defines the settings bag that every processor shares.
 * The checks run in order: a PostScript source wins over everything, then EMF, then the formats
 * and UNC paths handled by PdfToolbox2, and anything else falls to BrewerPreviewerProcessor.
 * ProcessFileInfo holds the target collection, the page factory, the insertion point, undo support
 * and the error callbacks used while pages are built.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using BrewerUI.Utils;
using System.IO;
using System.Windows.Automation;
using Alvavex.UI.Neo;
using Alvavex.Wrappers;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Diagnostics.Eventing.Reader;
using BrewerUI.ConcurrentInvoke;
using System.Windows.Controls;
using XMPClearDriverNS;
using System.Management;

namespace BrewerUI.MergeSplit
{
    public static class PreviewerProcessor
    {
        public static IPreviewerProcessor Create(string File, ProcessFileInfo Info, PageToMerge Placeholder, Action<Task> AddLiveProcess)
        {
            string Extension = Path.GetExtension(File).ToLower();

            if (!string.IsNullOrEmpty(Info.PostScriptSource))
            {
                // The processor is given the PostScript source path instead of File, so the alias
                // keeps the name the user added.
                Placeholder.Alias = File;
                return new PSPreviewerProcessor(Info.PostScriptSource, Info, Placeholder, AddLiveProcess);
            }
            else if (Extension == ".emf" || Info.MultipleEMF)
            {
                return new EMFPreviewerProcessor(File, Info, Placeholder);
            }
            else if (File.StartsWith(@"\\") || Extension == ".pdf" || Extension == ".pcl" || Extension == ".xps" || Extension == ".ti2" || Extension == ".ai" || Extension == ".tif" || Extension == ".tiff" || Extension == ".vfx" || Extension == ".jpf" || Extension == ".svg" || Extension == ".epsf") 
            {
                return new PdfToolbox2PreviewerProcessor(File, Info, Placeholder, AddLiveProcess);
            }
            else
            {
                return new BrewerPreviewerProcessor(File, Info, Placeholder, AddLiveProcess);
            }
        }
    }

    public class ProcessFileInfo
    {
        public RangeObservableCollection<PageToMerge> Collection;
        public PageToMergeCreator Factory;
        public WindowNeo Host;
        public PageToMerge InsertBefore;
        public UndoRedoManager UndoRedoManager;
        public ShowErrorToastDel ShowErrorToast;
        public ShowErrorOverlayDel ShowErrorOverlay;
        public bool MultipleEMF;
        public bool TrackProcessing;
        public string BaseOutputDir;
        public string PostScriptSource;
        public Action LiftProtection;

        public ProcessFileInfo(RangeObservableCollection<PageToMerge> Collection, PageToMergeCreator Factory)
        {
            this.Collection = Collection;
            this.Factory = Factory;
        }

        /// <summary>
        /// The toast is preferred over the overlay; with neither set the message is dropped.
        /// </summary>
        public void DisplayError(string Message)
        {
            if (ShowErrorToast != null)
            {
                ShowErrorToast(Message);
            }
            else if(ShowErrorOverlay != null)
            {
                ShowErrorOverlay(Message);
            }
        }
    }
}
