/*
 * Drives the page label, page buttons, page count and file links of a document preview control.
 * FilePath and seven other properties that describe what to read share one change callback. That
 * callback recounts pages through UpdatePageCount, keeps CurrentPage in range and raises
 * PropertyChanged for the values the XAML binds to. UpdatePageCount asks a custom provider if one
 * is set, and otherwise runs a count job over FilePath plus any appended files. ShowPageLabel, a
 * System.Timers.Timer and two shared animations form a small state machine guarded by
 * AnimationMutex. The timer's elapse is marshalled back to the Dispatcher to start the fade-out.
 */
using Alvavex;
using Alvavex.Wrappers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Input;

namespace Alvavex.UI
{
    public partial class CustomThumbnailPreviewerNeo : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Phases of the page label fade: ShowPageLabel sets FadeIn, FadeIn.Completed sets
        /// WaitingFadeOut and FadeOut.Completed returns to Rest. ShowPageLabel starts a new fade-in
        /// in every phase except FadeIn.
        /// </summary>
        public enum AnimationState
        {
            Rest,
            FadeIn,
            WaitingFadeOut,
            FadeOut,
        }
        /// <summary>
        /// Shared by every fade-out of the page label. HoldEnd keeps opacity at 0 after it ends, so
        /// the label stays hidden until FadeIn is applied again. Its Completed handler is attached
        /// once, in the constructor.
        /// </summary>
        private DoubleAnimation FadeOut = new DoubleAnimation
        {
            To = 0,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.HoldEnd
        };

        /// <summary>
        /// Raises the label's opacity to 1 over 0.2 s and holds it there. Its Completed handler
        /// moves to WaitingFadeOut and arms the hide timer.
        /// </summary>
        private DoubleAnimation FadeIn = new DoubleAnimation
        {
            To = 1,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.HoldEnd
        };

        #region AtomicAnimationState
        /// <summary>
        /// Guards CurrentAnimation and ShowTimer, which both the UI thread and the timer's
        /// thread-pool callback touch.
        /// </summary>
        private object AnimationMutex = new object();
        #endregion

        /// <summary>
        /// Hide timer, set up in the constructor as a one-shot 3000 ms countdown that starts the
        /// fade-out when it elapses.
        /// </summary>
        private System.Timers.Timer ShowTimer = new System.Timers.Timer();

        /// <summary>
        /// Alignment value seen at the last reading callback. Comparing against it lets a change of
        /// PartialDocumentAlignment reset the page to 1 once, not on every later callback.
        /// </summary>
        private bool LastPartialDocumentAlignment = false;

        #region DependencyProperties
        /// <summary>
        /// FilePath and the next seven properties share OnCurrentReadingChanged, so a change to any
        /// of them recounts pages and re-checks the current page.
        /// </summary>
        public static readonly
            DependencyProperty FilePathProperty = DependencyProperty.Register(
            "FilePath", typeof(string), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                null, new PropertyChangedCallback(OnCurrentReadingChanged)));

        public static readonly
            DependencyProperty AlternativeFilePathProperty = DependencyProperty.Register(
            "AlternativeFilePath", typeof(string), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                null, new PropertyChangedCallback(OnCurrentReadingChanged)));

        public static readonly
            DependencyProperty FilePasswordProperty = DependencyProperty.Register(
            "FilePassword", typeof(string), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                null, new PropertyChangedCallback(OnCurrentReadingChanged)));

        public static readonly
            DependencyProperty DrawShapesProperty = DependencyProperty.Register(
            "DrawShapes", typeof(string), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                null, new PropertyChangedCallback(OnCurrentReadingChanged)));

        /// <summary>
        /// Both a replacement collection and a change inside the current one lead to a recount;
        /// changes inside it arrive through AppendPagesCollectionChanged.
        /// </summary>
        public static readonly
            DependencyProperty AppendPagesProperty = DependencyProperty.Register(
            "AppendPages", typeof(ObservableCollection<string>), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                null, new PropertyChangedCallback(OnCurrentReadingChanged)));

        /// <summary>
        /// Stored as a string and parsed both in the LayoutColor wrapper and in
        /// OnLayoutColorChanged. Only a value that parses to a LayoutColorType changes any brush.
        /// </summary>
        public static readonly
            DependencyProperty LayoutColorProperty = DependencyProperty.Register(
            "LayoutColor", typeof(string), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                "", new PropertyChangedCallback(OnLayoutColorChanged)));

        /// <summary>
        /// The default caption is read from the localization dictionary once, when the static field
        /// is initialised, and every instance that does not set its own shares it.
        /// </summary>
        public static readonly
            DependencyProperty PageStringProperty = DependencyProperty.Register(
            "PageString", typeof(string), typeof(CustomThumbnailPreviewerNeo), new UIPropertyMetadata(
                Strings.Main.Localization.Dictionary["PageCaption"]));

        public static readonly
            DependencyProperty PageOfStringProperty = DependencyProperty.Register(
            "PageOfString", typeof(string), typeof(CustomThumbnailPreviewerNeo), new UIPropertyMetadata(
                Strings.Main.Localization.Dictionary["PageOfCaption"]));

        /// <summary>
        /// Registered as CustomJobProvider to match its wrapper property, although the field is
        /// named CustomJobProperty.
        /// </summary>
        public static readonly
            DependencyProperty CustomJobProperty = DependencyProperty.Register(
            "CustomJobProvider", typeof(Func<AlvavexPdfToolbox2Job>), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                null, new PropertyChangedCallback(OnCurrentReadingChanged)));

        /// <summary>
        /// When set, this delegate replaces the count job in UpdatePageCount entirely.
        /// </summary>
        public static readonly
            DependencyProperty CustomPageCountProviderProperty = DependencyProperty.Register(
            "CustomPageCountProvider", typeof(Func<long>), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                null, new PropertyChangedCallback(OnCurrentReadingChanged)));

        public static readonly
            DependencyProperty PageAdditionalInfoProperty = DependencyProperty.Register(
            "PageAdditionalInfo", typeof(string), typeof(CustomThumbnailPreviewerNeo), new UIPropertyMetadata(
                ""));

        /// <summary>
        /// Company and key both go through LicenseChanged, which hands the current pair to
        /// PreviewThumbnail.
        /// </summary>
        public static readonly
            DependencyProperty LicenseCompanyProperty = DependencyProperty.Register(
            "LicenseCompany", typeof(string), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                null, new PropertyChangedCallback(LicenseChanged)));

        public static readonly
            DependencyProperty LicenseKeyProperty = DependencyProperty.Register(
            "LicenseKey", typeof(string), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                null, new PropertyChangedCallback(LicenseChanged)));

        /// <summary>
        /// The DPI and size properties have no change callback of their own; their PropertyChanged
        /// is raised from OnCurrentReadingChanged.
        /// </summary>
        public static readonly
            DependencyProperty PreviewDPIProperty = DependencyProperty.Register(
            "PreviewDPI", typeof(int), typeof(CustomThumbnailPreviewerNeo), new PropertyMetadata(
                150));

        public static readonly
            DependencyProperty PreviewHeightProperty = DependencyProperty.Register(
            "PreviewHeight", typeof(int), typeof(CustomThumbnailPreviewerNeo), new PropertyMetadata(
                0));

        public static readonly
            DependencyProperty PreviewWidthProperty = DependencyProperty.Register(
            "PreviewWidth", typeof(int), typeof(CustomThumbnailPreviewerNeo), new PropertyMetadata(
                0));

        /// <summary>
        /// A change here also resets the page to 1, through the comparison with
        /// LastPartialDocumentAlignment.
        /// </summary>
        public static readonly
            DependencyProperty PartialDocumentAlignmentProperty = DependencyProperty.Register(
            "PartialDocumentAlignment", typeof(bool), typeof(CustomThumbnailPreviewerNeo), new FrameworkPropertyMetadata(
                false, new PropertyChangedCallback(OnCurrentReadingChanged)));

        #endregion DependencyProperties

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notifies listeners of plain properties such as CurrentPage, PageCount and the path
        /// helpers, and re-announces dependency properties from the change callbacks.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region DependencyProperties Access
        [Bindable(true)]
        public string FilePath
        {
            get => (string)GetValue(FilePathProperty);
            // A binding or style sets the value without running this setter, so these path
            // notifications cover only direct assignments; OnCurrentReadingChanged raises them for
            // every change.
            set
            {
                SetValue(FilePathProperty, value);
                OnPropertyChanged("PathDirectory");
                OnPropertyChanged("PathFilename");
            }
        }

        [Bindable(true)]
        public string AlternativeFilePath
        {
            get => (string)GetValue(AlternativeFilePathProperty);
            set
            {
                SetValue(AlternativeFilePathProperty, value);
                OnPropertyChanged("PathDirectory");
                OnPropertyChanged("PathFilename");
            }
        }

        [Bindable(true)]
        public string FilePassword
        {
            get => (string)GetValue(FilePasswordProperty);
            set => SetValue(FilePasswordProperty, value);
        }

        [Bindable(true)]
        public string DrawShapes
        {
            get => (string)GetValue(DrawShapesProperty);
            set => SetValue(DrawShapesProperty, value);
        }

        [Bindable(true)]
        public ObservableCollection<string> AppendPages
        {
            get => (ObservableCollection<string>)GetValue(AppendPagesProperty);
            set => SetValue(AppendPagesProperty, value);
        }

        [Bindable(true)]
        public string PageString
        {
            get => (string)GetValue(PageStringProperty);
            set => SetValue(PageStringProperty, value);
        }

        [Bindable(true)]
        public string PageOfString
        {
            get => (string)GetValue(PageOfStringProperty);
            set => SetValue(PageOfStringProperty, value);
        }

        [Bindable(true)]
        public Func<AlvavexPdfToolbox2Job> CustomJobProvider
        {
            get => (Func<AlvavexPdfToolbox2Job>)GetValue(CustomJobProperty);
            set => SetValue(CustomJobProperty, value);
        }

        [Bindable(true)]
        public Func<long> CustomPageCountProvider
        {
            get => (Func<long>)GetValue(CustomPageCountProviderProperty);
            set => SetValue(CustomPageCountProviderProperty, value);
        }

        [Bindable(true)]
        public string PageAdditionalInfo
        {
            get => (string)GetValue(PageAdditionalInfoProperty);
            set => SetValue(PageAdditionalInfoProperty, value);
        }

        [Bindable(true)]
        public string LicenseCompany
        {
            get => (string)GetValue(LicenseCompanyProperty);
            set => SetValue(LicenseCompanyProperty, value);
        }

        /// <summary>
        /// Runs when either LicenseCompany or LicenseKey changes and passes both current values, so
        /// setting one while the other is unset passes null for the other. It does not recount
        /// pages, although the count job also reads both values.
        /// </summary>
        private static void LicenseChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (o is CustomThumbnailPreviewerNeo tPreview)
            {
                tPreview.PreviewThumbnail.SetLicense(tPreview.LicenseCompany, tPreview.LicenseKey);
            }
        }
        
        [Bindable(true)]
        public string LicenseKey
        {
            get => (string)GetValue(LicenseKeyProperty);
            set => SetValue(LicenseKeyProperty, value);
        }

        /// <summary>
        /// Prefers AlternativeFilePath over FilePath and returns an empty string when both are
        /// null, empty or whitespace. Example: AlternativeFilePath empty and FilePath
        /// D:\in\scan.pdf give D:\in here and scan.pdf from PathFilename.
        /// </summary>
        public string PathDirectory 
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(AlternativeFilePath))
                {
                    return System.IO.Path.GetDirectoryName(AlternativeFilePath);
                }
                else if (!string.IsNullOrWhiteSpace(FilePath))
                {
                    return System.IO.Path.GetDirectoryName(FilePath);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Checks the same two paths in the same order as PathDirectory, so both name parts of the
        /// same file.
        /// </summary>
        public string PathFilename 
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(AlternativeFilePath))
                {
                    return System.IO.Path.GetFileName(AlternativeFilePath);
                }
                else if (!string.IsNullOrWhiteSpace(FilePath))
                {
                    return System.IO.Path.GetFileName(FilePath);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Backing field for a plain property, not a dependency property. The page starts at 1 and
        /// each assignment raises PropertyChanged.
        /// </summary>
        private int InternalCurrentPage = 1;
        public int CurrentPage
        {
            get => InternalCurrentPage;
            set
            {
                InternalCurrentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// This auto property raises nothing when assigned; UpdatePageCount raises its notification
        /// itself.
        /// </summary>
        public long PageCount { get; set; }

        public int PreviewDPI 
        { 
            get => (int)GetValue(PreviewDPIProperty);
            set => SetValue(PreviewDPIProperty, value);
        }

        public int PreviewHeight
        {
            get => (int)GetValue(PreviewHeightProperty);
            set => SetValue(PreviewHeightProperty, value);
        }

        public int PreviewWidth
        {
            get => (int)GetValue(PreviewWidthProperty);
            set => SetValue(PreviewWidthProperty, value);
        }

        public bool PartialDocumentAlignment
        {
            get => (bool)GetValue(PartialDocumentAlignmentProperty);
            set => SetValue(PartialDocumentAlignmentProperty, value);
        }

        /// <summary>
        /// Shared callback for the eight reading properties. The count is refreshed first, so the
        /// range check below compares against the new PageCount. Example: the count drops from 12
        /// to 4 while CurrentPage is 9, and the page becomes 4. A new FilePath goes to page 1
        /// instead.
        /// </summary>
        private static void OnCurrentReadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomThumbnailPreviewerNeo tPreview = d as CustomThumbnailPreviewerNeo;

            tPreview.UpdatePageCount();

            if (e.Property == CustomThumbnailPreviewerNeo.FilePathProperty && e.NewValue != e.OldValue)
            {
                tPreview.CurrentPage = 1;
            }
            else if (tPreview.CurrentPage > tPreview.PageCount)
            {
                tPreview.CurrentPage = (int)tPreview.PageCount;
            }

            // These names are re-raised so INotifyPropertyChanged listeners see the change even
            // when the value arrived through a binding, which bypasses the CLR setters.
            tPreview.OnPropertyChanged("PreviewDPI");
            tPreview.OnPropertyChanged("PreviewHeight");
            tPreview.OnPropertyChanged("PreviewWidth");
            tPreview.OnPropertyChanged("PathDirectory");
            tPreview.OnPropertyChanged("PathFilename");
            tPreview.OnPropertyChanged("PartialDocumentAlignment");
            tPreview.OnPropertyChanged("CurrentPage");
            tPreview.OnPropertyChanged("FilePassword");
            tPreview.OnPropertyChanged("AppendPages");
            tPreview.OnPropertyChanged("CustomJobProvider");
            tPreview.OnPropertyChanged("CustomPageCountProvider");

            // Removing before adding keeps the handler from being attached twice when the callback
            // runs again for the same collection. A replaced collection has its handler removed.
            if (e.Property == AppendPagesProperty && e.OldValue is ObservableCollection<string> oldPages)
            {
                oldPages.CollectionChanged -= tPreview.AppendPagesCollectionChanged;
            }
            if (tPreview.AppendPages != null)
            {
                tPreview.AppendPages.CollectionChanged -= tPreview.AppendPagesCollectionChanged;
                tPreview.AppendPages.CollectionChanged += tPreview.AppendPagesCollectionChanged;
            }


            // Example: alignment switched from false to true resets the page to 1 and stores true,
            // so a later FilePassword change does not reset the page again. This step runs after
            // the range check and takes precedence over it.
            if (tPreview.PartialDocumentAlignment != tPreview.LastPartialDocumentAlignment)
            { 
                tPreview.CurrentPage = 1;
                tPreview.LastPartialDocumentAlignment = tPreview.PartialDocumentAlignment;
            }

            // Shows the label with the new page number. It does nothing unless the control is
            // enabled and FilePath names an existing file.
            tPreview.ShowPageLabel();
        }

        /// <summary>
        /// The getter parses the stored string on every read. The setter stores the enum name,
        /// which OnLayoutColorChanged parses again.
        /// </summary>
        [Bindable(true)]
        public LayoutColorType LayoutColor
        {
            get => (LayoutColorType)System.Enum.Parse(typeof(LayoutColorType), (string)GetValue(LayoutColorProperty));
            set => SetValue(LayoutColorProperty, value.ToString());
        }

        /// <summary>
        /// Only Default assigns brushes, taken from the control's own Resources. Any other parsed
        /// value, or a string that does not parse, leaves the current colours as they are.
        /// </summary>
        private static void OnLayoutColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is string strVal && System.Enum.TryParse(strVal, out LayoutColorType colorVal))
            {
                var thumbPreview = obj as CustomThumbnailPreviewerNeo;

                switch (colorVal)
                {
                    case LayoutColorType.Default:
                        thumbPreview.AdditionalInfoBorder.Background = thumbPreview.Resources["alvavexViewerDarkColor"] as SolidColorBrush;
                        thumbPreview.InfoIcon.Foreground = thumbPreview.Resources["alvavexViewerRedColor"] as SolidColorBrush;
                        thumbPreview.InfoLabel.Foreground = thumbPreview.Resources["alvavexViewerMediumColor"] as SolidColorBrush;

                        thumbPreview.CurrentPageBorder.Background = thumbPreview.Resources["alvavexViewerRedColor"] as SolidColorBrush;
                        thumbPreview.DocumentName.Foreground = thumbPreview.Resources["alvavexViewerMediumColor"] as SolidColorBrush;
                        thumbPreview.PageStringTextBlock.Foreground = thumbPreview.Resources["alvavexViewerPageTextColor"] as SolidColorBrush;
                        thumbPreview.CurrentPageTextBlock.Foreground = thumbPreview.Resources["alvavexViewerPageTextColor"] as SolidColorBrush;
                        thumbPreview.PageOfStringTextBlock.Foreground = thumbPreview.Resources["alvavexViewerPageTextColor"] as SolidColorBrush;
                        thumbPreview.PageCountTextBlock.Foreground = thumbPreview.Resources["alvavexViewerPageTextColor"] as SolidColorBrush;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Any change to the appended list, such as Add, Remove or Clear, goes back to page 1 and
        /// then recounts with the new list.
        /// </summary>
        private void AppendPagesCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {            
            CurrentPage = 1;
            UpdatePageCount();
            OnPropertyChanged("PathDirectory");
            OnPropertyChanged("PathFilename");
            OnPropertyChanged("CurrentPage");
            OnPropertyChanged("FilePassword");
            OnPropertyChanged("AppendPages");
            ShowPageLabel();
        }
        #endregion DependencyProperties Access
        /// <summary>
        /// Wires the Completed handlers once, because both animations are reused for the whole
        /// lifetime of the control.
        /// </summary>
        public CustomThumbnailPreviewerNeo()
        {
            InitializeComponent();

            // Fade-out finished: return to Rest and stop the timer.
            FadeOut.Completed += (s, _) =>
            {
                lock (AnimationMutex)
                {
                    CurrentAnimation = AnimationState.Rest;
                    ShowTimer.Enabled = false;
                }
            };
            // Fade-in finished: wait for the timer, whose elapse starts the fade-out.
            FadeIn.Completed += (s, _) =>
            {
                lock (AnimationMutex)
                {
                    CurrentAnimation = AnimationState.WaitingFadeOut;
                    ShowTimer.Enabled = true;
                }
            };

            // With AutoReset false the timer fires once per start; ShowPageLabel and
            // FadeIn.Completed arm it again.
            ShowTimer.Elapsed += OnTimedEvent;
            ShowTimer.AutoReset = false;
            ShowTimer.Interval = 3000;
            ShowTimer.Enabled = false;
        }

        /// <summary>
        /// Collapses the ExtraInformation element. Nothing in this class makes it visible again.
        /// </summary>
        public void HideExtraInformation()
        {
            this.ExtraInformation.Visibility = Visibility.Collapsed;
        }

        #region Animation_Logic
        /// <summary>
        /// Starts at Rest, the enum's first value. Reads and writes of this field in this class all
        /// happen under AnimationMutex.
        /// </summary>
        private AnimationState CurrentAnimation;

        /// <summary>
        /// Runs on a thread-pool thread, so the fade-out is queued to the Dispatcher rather than
        /// touching CurrentPageBorder directly. SnapshotAndReplace starts from the current opacity
        /// and replaces any running fade-in.
        /// </summary>
        void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            lock (AnimationMutex)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    this.CurrentPageBorder.BeginAnimation(UserControl.OpacityProperty, FadeOut, HandoffBehavior.SnapshotAndReplace);
                }));
            }
        }
        #endregion Animation_Logic

        #region ChangePage
        /// <summary>
        /// Moves forward only while below PageCount. Example: with PageCount 3 the page goes 1, 2,
        /// 3, and further clicks do nothing.
        /// </summary>
        private void IncreasePageClick(object sender, RoutedEventArgs e)
        {
            if (CurrentPage < PageCount)
            {
                ShowPageLabel();
                CurrentPage += 1;
            }
        }

        /// <summary>
        /// Stops at page 1. Like IncreasePageClick, it shows the label only when the page actually
        /// changes.
        /// </summary>
        private void DecreasePageClick(object sender, RoutedEventArgs e)
        {
            if (CurrentPage > 1)
            {
                ShowPageLabel();
                CurrentPage -= 1;
            }
        }
        #endregion ChangePage

        /// <summary>
        /// Called from the reading callback, collection changes, page buttons and mouse events.
        /// Turning the timer off and on restarts the 3000 ms countdown, so the label stays up about
        /// 3 s after the latest call. A new fade-in starts only when one is not already running.
        /// </summary>
        private void ShowPageLabel()
        {
            lock (AnimationMutex)
            {
                // Nothing happens when FilePath is not an existing file, even if a custom job or
                // page-count provider is set.
                if (this.IsEnabled && File.Exists(this.FilePath))
                {
                    ShowTimer.Enabled = false;
                    ShowTimer.Enabled = true;

                    if (CurrentAnimation != AnimationState.FadeIn)
                    {
                        CurrentAnimation = AnimationState.FadeIn;
                        this.CurrentPageBorder.BeginAnimation(UserControl.OpacityProperty, FadeIn, HandoffBehavior.SnapshotAndReplace);
                    }
                }
            }
        }

        /// <summary>
        /// Entering or moving over the preview restarts the hide countdown each time.
        /// </summary>
        private void PreviewGridMouseEnter(object sender, MouseEventArgs e)
        {
            ShowPageLabel();
        }

        private void PreviewGridMouseMove(object sender, MouseEventArgs e)
        {
            ShowPageLabel();
        }

        /// <summary>
        /// Opens Explorer with the current file selected. The quotes keep a path containing spaces
        /// together as one argument after /select.
        /// </summary>
        private void OpenPathMouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("explorer.exe", "/select,\"" + PathDirectory + @"\" + PathFilename + "\"");
        }

        /// <summary>
        /// Starts the file itself, using the same directory and name that the path helpers choose.
        /// </summary>
        private void OpenFileMouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(PathDirectory + @"\" + PathFilename);
        }

        /// <summary>
        /// Gets the count in one of three ways. A custom provider wins and skips the job. A blank
        /// FilePath returns at once and leaves PageCount and its notification untouched. Otherwise
        /// a count job runs, and any exception while building or running it sets PageCount to 1.
        /// </summary>
        private void UpdatePageCount()
        {
            if (this.CustomPageCountProvider != null)
            {
                PageCount = this.CustomPageCountProvider();
                OnPropertyChanged("PageCount");
                return;
            }
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                return;
            }
            AlvavexPdfToolbox2Job CountJob = null;
            try
            {
                CountJob = new AlvavexPdfToolbox2Job();
                // Each path is escaped and the parts are joined with commas. Example: FilePath
                // a.pdf with AppendPages b.pdf and c.pdf gives the three escaped names separated
                // by two commas.
                string Input = AlvavexPdfToolbox2.EscapeInputFilename(this.FilePath);
                if (this.AppendPages != null && this.AppendPages.Count > 0)
                {
                    foreach (string PageToAppend in this.AppendPages)
                    {
                        Input += "," + AlvavexPdfToolbox2.EscapeInputFilename(PageToAppend);
                    }
                }
                CountJob.SetProperty(AlvavexProperty.InputFilename, Input);
                CountJob.SetProperty(AlvavexProperty.LicenseCompany, LicenseCompany);
                CountJob.SetProperty(AlvavexProperty.LicenseKey, LicenseKey);
                // The three join options are added only when PartialDocumentAlignment is true, so
                // switching it can change the count.
                if (this.PartialDocumentAlignment == true)
                {
                    CountJob.SetProperty(AlvavexProperty.InsertEmptyPageAtJoinHistoryIfUneven, "1");
                    CountJob.SetProperty(AlvavexProperty.InsertEmptyPageOmitLast, "1");
                    CountJob.SetProperty(AlvavexProperty.JoinHistory, "1");
                }
                // A null, empty or whitespace password is not passed to the job.
                if (!string.IsNullOrWhiteSpace(FilePassword))
                {
                    CountJob.SetProperty(AlvavexProperty.EncryptDocumentPassword, FilePassword);
                }
                CountJob.Execute();

                // Defaults to 1 if the job reports no count. If Execute throws, the catch also
                // sets 1.
                PageCount = CountJob.GetPropertyAsLong(AlvavexProperty.PageCount, 1);
            }
            catch
            {
                PageCount = 1;
            }
            finally
            {
                // Disposes the job whether Execute succeeded or threw. The job is null only if its
                // constructor threw.
                CountJob?.Dispose();
            }
            // Raised after both the normal path and the fallback; the custom-provider branch
            // raises its own notification and returns earlier.
            OnPropertyChanged("PageCount");
        }
    }
}
