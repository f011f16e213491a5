/*
 * Renders a thumbnail of a file into ThumbnailImage. Every bindable property except FreeOnRender
 * goes through OnCurrentReadingChanged, which calls ProcessChange once both thumbnail sizes are
 * non-zero. PDF and TIF files are loaded, together with any appended files, into memory files
 * whose addresses open a PdfModule job. Rendered pages are cached by page and size, and the job is
 * rebuilt only when the file, password, appended count or alignment flag change or no job exists.
 * Other images are loaded directly, any other extension clears the image, and every image update
 * is queued onto the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Alvavex.Wrappers.UserControls
{
    /// <summary>
    /// Interaction logic for Thumbnail.xaml
    /// </summary>
    public partial class Thumbnail : UserControl
    {
        /// <summary>
        /// Passed to every PdfModule the control creates.
        /// </summary>
        private string LicenseCompany = "";
        private string LicenseKey = "";

        /// <summary>
        /// The inputs the current job was built from; ProcessChange compares them with the current
        /// properties to decide whether the job must be rebuilt.
        /// </summary>
        private string LastFilePath = "";
        private string LastFilePassword = "";
        private int LastAppendPagesCount = 0;
        private bool LastPartialDocumentAlignment = false;

        /// <summary>
        /// Memory copies of the main file and appended files that the current job was opened from;
        /// they are disposed and replaced on each rebuild.
        /// </summary>
        private List<MemoryWrapper.MemoryFile> JobFileMemory = new List< MemoryWrapper.MemoryFile>();
        /// <summary>
        /// Rendered pages keyed by (page, width, height) for the current job only, so it is cleared
        /// whenever the job is rebuilt.
        /// </summary>
        private Dictionary<Tuple<int, int, int>, System.Windows.Media.Imaging.BitmapSource> BitmapCache =
            new Dictionary<Tuple<int, int, int>, System.Windows.Media.Imaging.BitmapSource>();

        private PdfModule Job = null;

        /// <summary>
        /// Stays true until SetLicense runs; while true, PDF and TIF files are skipped and the
        /// shown image is left unchanged.
        /// </summary>
        public bool LicenseUnset = true;

        /// <summary>
        /// Shared change handler for the bindable properties. With a zero width or height nothing
        /// is processed, so a later size change triggers the first render.
        /// </summary>
        private static void OnCurrentReadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Thumbnail Control = d as Thumbnail;
            if (Control != null && Control.ThumbWidth != 0 && Control.ThumbHeight != 0)
            {
                Control.ProcessChange();
            }
        }

        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(Thumbnail),
            new FrameworkPropertyMetadata(OnCurrentReadingChanged)
        );
        public static readonly DependencyProperty PartialDocumentAlignmentProperty =
    DependencyProperty.Register("PartialDocumentAlignment", typeof(bool), typeof(Thumbnail),
    new FrameworkPropertyMetadata(OnCurrentReadingChanged)
);
        public static readonly DependencyProperty FilePasswordProperty =
            DependencyProperty.Register("FilePassword", typeof(string), typeof(Thumbnail),
            new FrameworkPropertyMetadata(OnCurrentReadingChanged)
        );
        public static readonly DependencyProperty AppendPagesProperty =
DependencyProperty.Register("AppendPages", typeof(ObservableCollection<string>), typeof(Thumbnail),
            new FrameworkPropertyMetadata(OnCurrentReadingChanged)
        );
        public static readonly DependencyProperty DrawShapesProperty =
            DependencyProperty.Register("DrawShapes", typeof(string), typeof(Thumbnail),
            new FrameworkPropertyMetadata(OnCurrentReadingChanged)
        );


        public static readonly DependencyProperty PdfPageProperty =
            DependencyProperty.Register("PdfPage", typeof(Int32), typeof(Thumbnail),
            new FrameworkPropertyMetadata(OnCurrentReadingChanged)
        );

        public static readonly DependencyProperty ThumbWidthProperty =
            DependencyProperty.Register("ThumbWidth", typeof(Int32), typeof(Thumbnail),
            new FrameworkPropertyMetadata(OnCurrentReadingChanged)
        );

        public static readonly DependencyProperty ThumbHeightProperty =
            DependencyProperty.Register("ThumbHeight", typeof(Int32), typeof(Thumbnail),
            new FrameworkPropertyMetadata(OnCurrentReadingChanged)
        );

        /// <summary>
        /// Defaults to true and has no change handler, so toggling it re-renders nothing by itself.
        /// </summary>
        public static readonly DependencyProperty FreeOnRenderProperty =
            DependencyProperty.Register("FreeOnRender", typeof(bool), typeof(Thumbnail),
            new FrameworkPropertyMetadata(true)
        );

        public Thumbnail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forces a rebuild so that a file bound before the license arrived is rendered now.
        /// </summary>
        public void SetLicense(string Company, string Key)
        {
            LicenseCompany = Company;
            LicenseKey = Key;
            LicenseUnset = false;

            ForceUpdate();
        }

        private void ForceUpdate()
        {
            // Clearing these makes ProcessChange see a changed file and rebuild the job. The
            // default event arguments are enough because the handler reads only the sender.
            LastFilePath = "";
            LastFilePassword = "";
            OnCurrentReadingChanged(this, default(DependencyPropertyChangedEventArgs));
        }

        [System.ComponentModel.Bindable(true)]
        public string FilePath
        {
            get { return ((string)(this.GetValue(FilePathProperty))); }
            set { SetValue(FilePathProperty, value); }
        }
        [System.ComponentModel.Bindable(true)]
        public bool PartialDocumentAlignment
        {
            get { return ((bool)(this.GetValue(PartialDocumentAlignmentProperty))); }
            set { SetValue(PartialDocumentAlignmentProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        public string FilePassword
        {
            get { return ((string)(this.GetValue(FilePasswordProperty))); }
            set { SetValue(FilePasswordProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        public ObservableCollection<string> AppendPages
        {
            get { return ((ObservableCollection<string>)(this.GetValue(AppendPagesProperty))); }
            set { SetValue(AppendPagesProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        public string DrawShapes
        {
            get { return ((string)(this.GetValue(DrawShapesProperty))); }
            set { SetValue(DrawShapesProperty, value); }
        }

        public string FileExtension
        {
            get
            {
                // Returns the extension lower-cased without its dot, e.g. Scan.PDF gives pdf; a
                // blank path or a name without an extension gives an empty string.
                string Extension = "";
                if (!String.IsNullOrWhiteSpace(FilePath))
                {
                    Extension = System.IO.Path.GetExtension(FilePath);
                    if (!String.IsNullOrWhiteSpace(Extension))
                    {
                        Extension = Extension.Substring(1).ToLower();
                    }
                }
                return Extension;
            }
        }

        [System.ComponentModel.Bindable(true)]
        public Int32 PdfPage
        {
            get { return ((Int32)(this.GetValue(PdfPageProperty))); }
            set { SetValue(PdfPageProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        public Int32 ThumbWidth
        {
            get { return ((Int32)(this.GetValue(ThumbWidthProperty))); }
            set { SetValue(ThumbWidthProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        public Int32 ThumbHeight
        {
            get { return ((Int32)(this.GetValue(ThumbHeightProperty))); }
            set { SetValue(ThumbHeightProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        public bool FreeOnRender
        {
            get { return ((bool)(this.GetValue(FreeOnRenderProperty))); }
            set { SetValue(FreeOnRenderProperty, value); }
        }

        public int PageCount
        {
            get
            {
                // Reports 1 while there is no job, including after FreeOnRender has disposed it.
                return Job == null ? 1 : Job.GetPageCount();
            }
        }

        /// <summary>
        /// Chooses the thumbnail kind from the extension. Any exception is swallowed, so a file
        /// that fails to load leaves the previous image in place.
        /// </summary>
        private void ProcessChange()
        {
            try
            {
                switch (FileExtension.ToLower())
                {
                    case "tif":
                    case "pdf":
                        if (LicenseUnset)
                        {
                            return;
                        }

                        // Only the count of appended files is compared, so a different list of the
                        // same length does not by itself cause a reload.
                        int AppendPagesCount = AppendPages == null? 0 : AppendPages.Count;

                        // A null job also forces a rebuild, which covers the first call and the
                        // state after FreeOnRender disposed the job.
                        if (LastFilePath != FilePath ||
                            LastFilePassword != FilePassword ||
                            LastAppendPagesCount != AppendPagesCount ||
                            LastPartialDocumentAlignment != PartialDocumentAlignment ||
                            Job == null)
                        {
                            LastFilePath = FilePath;
                            LastFilePassword = FilePassword;
                            LastAppendPagesCount = AppendPagesCount;
                            LastPartialDocumentAlignment = PartialDocumentAlignment;

                            // The cache goes first because its keys do not identify the document.
                            // The old job is then disposed before the memory files whose addresses
                            // it was opened with.
                            BitmapCache.Clear();
                            if (Job != null)
                            {
                                Job.Dispose();
                                Job = null;
                            }
                            foreach (MemoryWrapper.MemoryFile x in JobFileMemory)
                            {
                                x.Dispose();
                            }
                            JobFileMemory.Clear();

                            // The main file comes first, followed by each appended file in
                            // collection order.
                            JobFileMemory.Add(new MemoryWrapper.MemoryFile(FilePath));
                            if (AppendPagesCount > 0)
                                foreach (string File in AppendPages)
                                {
                                    JobFileMemory.Add(new MemoryWrapper.MemoryFile(File));
                                }

                            // Each memory file adds one "#;address#size;" segment, so two files
                            // give "#;A1#S1;#;A2#S2;" with the main file's segment first.
                            string FileName = "";
                            foreach (MemoryWrapper.MemoryFile x in JobFileMemory)
                            {
                                FileName += String.Format("#;{0}#{1};", x.Address, x.Size);
                            }

                            Job = new PdfModule(FileName, LicenseCompany, LicenseKey, FilePassword, false);
                            // DrawShapes is applied only while a job is being built; changing it
                            // alone does not rebuild an existing job.
                            if (!string.IsNullOrEmpty(DrawShapes))
                            {
                                Job.SetProperty(PdfModule.AlvavexProperty.DrawShape, DrawShapes);
                            }
                            // With alignment on, the three join properties are set before Execute;
                            // both branches run Execute once.
                            if (this.PartialDocumentAlignment)
                            {
                                Job.SetProperty(PdfModule.AlvavexProperty.JoinHistory, "1");
                                Job.SetProperty(PdfModule.AlvavexProperty.InsertEmptyPageAtJoinHistoryIfUneven, "1");
                                Job.SetProperty(PdfModule.AlvavexProperty.InsertEmptyPageOmitLast, "1");
                                Job.Execute();
                            }
                            else
                            {
                                Job.Execute();
                            }
                        }

                        GeneratePdfThumbnail();

                        break;

                    case "bmp":
                    case "jpg":
                    case "png":

                        // Recording the image path and clearing the password make a later switch
                        // back to a PDF count as a change.
                        LastFilePath = FilePath;
                        LastFilePassword = "";

                        GenerateImageThumbnail();
                        break;

                    default:

                        LastFilePath = FilePath;
                        LastFilePassword = "";

                        GenerateEmptyThumbnail();
                        break;
                }
            }
            catch
            {
                
            }
        }


        private void GenerateEmptyThumbnail()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new ThreadStart(() =>
                {
                    ThumbnailImage.Source = null;
                }));
        }

        private void GenerateImageThumbnail()
        {
            System.Windows.Media.Imaging.BitmapImage FileImage = new System.Windows.Media.Imaging.BitmapImage();
            FileImage.BeginInit();
            // The path must be absolute; otherwise the Uri constructor throws and ProcessChange's
            // catch drops the error.
            FileImage.UriSource = new Uri(FilePath, UriKind.Absolute);
            FileImage.EndInit();

            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new ThreadStart(() =>
                {
                    ThumbnailImage.Source = FileImage;
                }));
        }

        private void GeneratePdfThumbnail()
        {
            try
            {
                // Cache key, e.g. page 0 at 120 by 160 gives (0, 120, 160).
                Tuple<int, int, int> Key = Tuple.Create(PdfPage, ThumbWidth, ThumbHeight);

                if (!BitmapCache.ContainsKey(Key))
                {
                    // A negative width or height makes Convert.ToUInt32 throw, which lands in the
                    // catch below and clears the image.
                    BitmapCache[Key] = Job.RenderAsBitmapImage(PdfPage, Convert.ToUInt32(ThumbWidth),
                        Convert.ToUInt32(ThumbHeight));
                    // Freeing the job right after a render leaves Job null, so the next change
                    // rebuilds it and clears the cache.
                    if (FreeOnRender)
                    {
                        Job.Dispose();
                        Job = null;
                    }
                }

                // The bitmap is read into a local before the update is queued, so the queued
                // update shows the entry for this key.
                System.Windows.Media.Imaging.BitmapSource Bitmap = BitmapCache[Key];
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new ThreadStart(() => { ThumbnailImage.Source = Bitmap; }));
            }
            catch (Exception)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                        new ThreadStart(() =>
                        {
                            ThumbnailImage.Source = null;
                        }));
            }
        }
    }
}
