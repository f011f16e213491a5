/*
 * Shows one page of a PDF, optionally joined with appended files, and lets the user page through
 * it. A change to any document-describing dependency property runs OnCurrentReadingChanged. That
 * callback recounts pages with a PdfModuleJob, clamps CurrentPage and raises the change
 * notifications that the XAML bindings and the inner Thumbnail follow. A page label fades in on
 * mouse movement or navigation and fades out after three quiet seconds. The fade is coordinated by
 * a small state machine that the UI thread and a timer thread share under AnimationMutex. Two
 * links below the preview open the shown file or select it in its folder.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Timers;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;
using BrewerUI;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Alvavex.Wrappers.UserControls {
    /// <summary>
    /// Interaction logic for ThumbnailPreviewer.xaml
    /// </summary>
    public partial class ThumbnailPreviewer : UserControl, INotifyPropertyChanged {
        /// <summary>
        /// Phases of the page-label fade: Rest while hidden, FadeIn while appearing, WaitingFadeOut
        /// while fully shown with the hide timer running, and FadeOut while disappearing.
        /// </summary>
        public enum AnimationState { Rest, FadeIn, WaitingFadeOut, FadeOut }
        /// <summary>
        /// Main document path. Bindings write through SetValue and bypass this setter, so
        /// OnCurrentReadingChanged raises the derived path properties as well.
        /// </summary>
        [Bindable( true )]
        public string FilePath {
            get { return (string)GetValue(FilePathProperty); }
            set {
                SetValue(FilePathProperty, value);
                OnPropertyChanged( "PathDirectory" );
                OnPropertyChanged( "PathFilename" );
            }
        }
        /// <summary>
        /// Only affects the displayed name and folder links, where it takes precedence over
        /// FilePath; it is not bound to the Thumbnail and is not used for counting pages.
        /// </summary>
        [Bindable( true )]
        public string AlternativeFilePath {
            get { return (string)GetValue(AlternativeFilePathProperty); }
            set {
                SetValue( AlternativeFilePathProperty, value );
                OnPropertyChanged("PathDirectory");
                OnPropertyChanged("PathFilename");
            }
        }
        /// <summary>
        /// Bound to the Thumbnail and also passed to the page-count job, so an encrypted file can
        /// be both shown and counted.
        /// </summary>
        [Bindable( true )]
        public string FilePassword {
            get { return (string)GetValue(FilePasswordProperty); }
            set {
                SetValue( FilePasswordProperty, value );
            }
        }
        [Bindable( true )]
        public string DrawShapes {
            get { return (string)GetValue(DrawShapesProperty); }
            set {
                SetValue(DrawShapesProperty, value);
            }
        }
        /// <summary>
        /// Extra files joined after FilePath. Replacing the collection goes through
        /// OnCurrentReadingChanged; adding or removing items is caught by
        /// AppendPagesCollectionChanged, which that callback hooks onto the assigned collection.
        /// </summary>
        [Bindable( true )]
        public ObservableCollection<string> AppendPages {
            get { return (ObservableCollection<string>)GetValue(AppendPagesProperty); }
            set {
                SetValue( AppendPagesProperty, value );
            }
        }
        /// <summary>
        /// Word shown before the page number in the fading label. It starts from the metadata
        /// default and hosts overwrite it with translated text.
        /// </summary>
        [Bindable( true )]
        public string PageString {
            get { return (string)GetValue(PageStringProperty); }
            set {
                SetValue(PageStringProperty, value);
            }
        }
        [Bindable( true )]
        public string PageOfString {
            get { return (string)GetValue(PageOfStringProperty); }
            set {
                SetValue(PageOfStringProperty, value);
            }
        }
        /// <summary>
        /// Text for the overlay at the top of the preview; empty by default.
        /// </summary>
        [Bindable( true )]
        public string PageAdditionalInfo {
            get { return (string)GetValue(PageAdditionalInfoProperty); }
            set {
                SetValue(PageAdditionalInfoProperty, value);
            }
        }
        /// <summary>
        /// Expose the license values from PdfLicenseUtils for binding.
        /// </summary>
        public string LicCompany { get { return PdfLicenseUtils.GetLicenseCompany(); } }
        public string LicKey { get { return PdfLicenseUtils.GetLicenseKey(); } }
        /// <summary>
        /// Folder of AlternativeFilePath when set, otherwise of FilePath, otherwise empty;
        /// PathFilename uses the same order, so both links always refer to the same file.
        /// </summary>
        public string PathDirectory {
            get {
                if( !String.IsNullOrWhiteSpace( AlternativeFilePath ) ) {
                    return Path.GetDirectoryName( AlternativeFilePath );
                } else if ( !String.IsNullOrWhiteSpace( FilePath ) ) {
                    return Path.GetDirectoryName( FilePath );
                } else {
                    return "";
                }
            }
        }
        public string PathFilename {
            get {
                if ( !String.IsNullOrWhiteSpace( AlternativeFilePath ) ) {
                    return Path.GetFileName( AlternativeFilePath );
                } else if ( !String.IsNullOrWhiteSpace( FilePath ) ) {
                    return Path.GetFileName( FilePath );
                } else {
                    return "";
                }
            }
        }
        /// <summary>
        /// Backing field for a 1-based page number. CurrentPage is a plain CLR property, so the
        /// XAML binding that moves the Thumbnail only sees changes through the PropertyChanged
        /// raised in its setter.
        /// </summary>
        private int InternalCurrentPage = 1;
        public int CurrentPage {
            get {
                return InternalCurrentPage;
            }
            set {
                InternalCurrentPage = value;
                OnPropertyChanged( "CurrentPage" );
            }
        }
        /// <summary>
        /// Total pages of FilePath plus AppendPages as counted by GetPageCount. It raises nothing
        /// itself, so GetPageCount raises PageCount after assigning it.
        /// </summary>
        public Int64 PageCount { get; set; }
        public int PreviewHeight {
            get { return (int)GetValue( PreviewHeightProperty ); }
            set { SetValue( PreviewHeightProperty, value ); }
        }
        public int PreviewWidth {
            get { return (int)GetValue( PreviewWidthProperty ); }
            set { SetValue( PreviewWidthProperty, value ); }
        }
        /// <summary>
        /// When true, GetPageCount adds the join options to its job and the same flag is bound to
        /// the Thumbnail; toggling it sends the view back to page 1.
        /// </summary>
        public bool PartialDocumentAlignment {
            get { return (bool)GetValue( PartialDocumentAlignmentProperty ); }
            set { SetValue( PartialDocumentAlignmentProperty, value ); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName would fill in the caller's name, but every call in this class passes
        /// the property name explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged( [CallerMemberName] string propertyName = null ) {
            if ( PropertyChanged != null )
                PropertyChanged( this,
                    new PropertyChangedEventArgs( propertyName ) );
        }
        /// <summary>
        /// All document-describing properties share OnCurrentReadingChanged, so changing any of
        /// them recounts pages and flashes the label.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register( "FilePath", typeof(string), typeof(ThumbnailPreviewer),
                new FrameworkPropertyMetadata ( OnCurrentReadingChanged ) );
        public static readonly DependencyProperty AlternativeFilePathProperty =
            DependencyProperty.Register( "AlternativeFilePath", typeof( string ), typeof( ThumbnailPreviewer ),
                new FrameworkPropertyMetadata( OnCurrentReadingChanged ) );
        public static readonly DependencyProperty FilePasswordProperty =
            DependencyProperty.Register( "FilePassword", typeof( string ), typeof( ThumbnailPreviewer ),
                new FrameworkPropertyMetadata( OnCurrentReadingChanged ) );
        public static readonly DependencyProperty DrawShapesProperty =
            DependencyProperty.Register( "DrawShapes", typeof( string ), typeof( ThumbnailPreviewer ),
                new FrameworkPropertyMetadata( OnCurrentReadingChanged ) );
        public static readonly DependencyProperty AppendPagesProperty =
            DependencyProperty.Register( "AppendPages", typeof( ObservableCollection<string> ), typeof( ThumbnailPreviewer ),
                new FrameworkPropertyMetadata( OnCurrentReadingChanged ) );
        /// <summary>
        /// Default label words; ProfileStationeryViewModel replaces them with translated text.
        /// </summary>
        public static readonly DependencyProperty PageStringProperty =
            DependencyProperty.Register( "PageString", typeof( string ), typeof( ThumbnailPreviewer ),
                new UIPropertyMetadata( "Seite" ) );
        public static readonly DependencyProperty PageOfStringProperty =
            DependencyProperty.Register( "PageOfString", typeof( string ), typeof( ThumbnailPreviewer ),
                new UIPropertyMetadata( "von" ) );
        public static readonly DependencyProperty PageAdditionalInfoProperty =
            DependencyProperty.Register( "PageAdditionalInfo", typeof( string ), typeof( ThumbnailPreviewer ),
                new UIPropertyMetadata( "" ) );
        /// <summary>
        /// Default preview size, bound by the Border in the XAML.
        /// </summary>
        public static readonly DependencyProperty PreviewHeightProperty =
            DependencyProperty.Register( "PreviewHeight", typeof( int ), typeof( ThumbnailPreviewer ),
                new PropertyMetadata( 505 ) );
        public static readonly DependencyProperty PreviewWidthProperty =
            DependencyProperty.Register( "PreviewWidth", typeof( int ), typeof( ThumbnailPreviewer ),
                new PropertyMetadata( 358 ) );
        public static readonly DependencyProperty PartialDocumentAlignmentProperty =
            DependencyProperty.Register( "PartialDocumentAlignment", typeof( bool ), typeof( ThumbnailPreviewer ), 
                new FrameworkPropertyMetadata( OnCurrentReadingChanged ) );
        /// <summary>
        /// Alignment value seen by the previous callback, used to detect a toggle and reset to page
        /// 1.
        /// </summary>
        private bool LastPartialDocumentAlignment = false;
        /// <summary>
        /// HoldEnd keeps the final opacity after each animation, so the label stays hidden or shown
        /// instead of falling back to the base Opacity of 0 set in the XAML.
        /// </summary>
        private DoubleAnimation FadeOut = new DoubleAnimation() { To = 0.0,
            Duration = TimeSpan.FromSeconds( 0.2 ), FillBehavior = FillBehavior.HoldEnd };
        private DoubleAnimation FadeIn = new DoubleAnimation() { To = 1.0,
            Duration = TimeSpan.FromSeconds( 0.2 ), FillBehavior = FillBehavior.HoldEnd };
        /// <summary>
        /// Guards CurrentAnimation and ShowTimer, which are touched both on the UI thread and on
        /// the timer's thread-pool thread.
        /// </summary>
        private object AnimationMutex = new object();
        private AnimationState CurrentAnimation = AnimationState.Rest;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why OnTimedEvent
        /// marshals the fade-out back to the dispatcher.
        /// </summary>
        private System.Timers.Timer ShowTimer = new System.Timers.Timer();
        public ThumbnailPreviewer() {
            InitializeComponent();
            // The Thumbnail receives the license values before any document is bound to it.
            PreviewThumbnail.SetLicense( PdfLicenseUtils.GetLicenseCompany(), PdfLicenseUtils.GetLicenseKey() );
            // Fade-out finished and the label is hidden: return to Rest and stop the countdown.
            FadeOut.Completed += ( s, _ ) => {
                lock ( AnimationMutex ) {
                    CurrentAnimation = AnimationState.Rest;
                    ShowTimer.Enabled = false;
                }
            };
            // Fade-in finished and the label is fully visible: start the three-second countdown to
            // hide it.
            FadeIn.Completed += ( s, _ ) => {
                lock ( AnimationMutex ) {
                    CurrentAnimation = AnimationState.WaitingFadeOut;
                    ShowTimer.Enabled = true;
                }
            };
            ShowTimer.Elapsed += new ElapsedEventHandler( OnTimedEvent );
            // One-shot timer: each elapse triggers a single fade-out, and ShowPageLabel re-arms
            // it.
            ShowTimer.AutoReset = false;
            ShowTimer.Interval = 3000;
            ShowTimer.Enabled = false;
        }
        /// <summary>
        /// Collapses the file and folder links for hosts that only want the page image.
        /// </summary>
        public void HideExtraInformation() {
            ExtraInformation.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Runs on a timer thread, and WPF elements may only be touched on their own dispatcher, so
        /// the fade-out is queued there. SnapshotAndReplace starts from the current opacity, so an
        /// interrupted fade-in turns into a smooth fade-out.
        /// </summary>
        private void OnTimedEvent( Object source, ElapsedEventArgs e ) {
            lock ( AnimationMutex ) {
                CurrentPageBorder.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new ThreadStart( delegate {
                        CurrentPageBorder.BeginAnimation( OpacityProperty, FadeOut, HandoffBehavior.SnapshotAndReplace );
                    } ) );
            }
        }
        /// <summary>
        /// Shared change callback. Order matters: a new file resets to page 1 before the recount,
        /// and the page is then clamped to the new count. For example, page 7 of a document that
        /// now has 4 pages becomes page 4. The CLR-only properties get their PropertyChanged calls
        /// here because the dependency property change bypasses their setters.
        /// </summary>
        private static void OnCurrentReadingChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
            var PreviewControl = d as ThumbnailPreviewer;
            if ( e.Property == FilePathProperty && e.NewValue != e.OldValue )
                PreviewControl.CurrentPage = 1;
            PreviewControl.GetPageCount();
            if ( PreviewControl.CurrentPage > PreviewControl.PageCount )
                PreviewControl.CurrentPage = (int)PreviewControl.PageCount;
            PreviewControl.OnPropertyChanged( "PathDirectory" );
            PreviewControl.OnPropertyChanged( "PathFilename" );
            PreviewControl.OnPropertyChanged( "PartialDocumentAlignment" );
            PreviewControl.OnPropertyChanged( "CurrentPage" );
            PreviewControl.OnPropertyChanged( "FilePassword" );
            PreviewControl.OnPropertyChanged( "AppendPages" );
            // Unsubscribing before subscribing keeps repeated callbacks for the same collection
            // from attaching the handler twice.
            var OldAppendPages = e.OldValue as ObservableCollection<string>;
            if ( e.Property == AppendPagesProperty && OldAppendPages != null )
                OldAppendPages.CollectionChanged -= PreviewControl.AppendPagesCollectionChanged;
            if ( PreviewControl.AppendPages != null ) {
                PreviewControl.AppendPages.CollectionChanged -= PreviewControl.AppendPagesCollectionChanged;
                PreviewControl.AppendPages.CollectionChanged += PreviewControl.AppendPagesCollectionChanged;
            }
            // A toggled alignment can change the page count, so the view restarts at page 1.
            if ( PreviewControl.PartialDocumentAlignment != PreviewControl.LastPartialDocumentAlignment ) {
                PreviewControl.CurrentPage = 1;
                PreviewControl.LastPartialDocumentAlignment = PreviewControl.PartialDocumentAlignment;
            }
            // Any document change flashes the label, provided the control is enabled and FilePath
            // exists.
            PreviewControl.ShowPageLabel();
        }
        /// <summary>
        /// Adding or removing appended files changes the joined document. The view goes back to
        /// page 1 and recounts with the same notifications as OnCurrentReadingChanged; no clamp is
        /// needed from page 1.
        /// </summary>
        private void AppendPagesCollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e ) {
            CurrentPage = 1;
            GetPageCount();
            OnPropertyChanged( "PathDirectory" );
            OnPropertyChanged( "PathFilename" );
            OnPropertyChanged( "CurrentPage" );
            OnPropertyChanged( "FilePassword" );
            OnPropertyChanged( "AppendPages" );
            ShowPageLabel();
        }
        /// <summary>
        /// Bounded by PageCount so the page never passes the last one. The CurrentPage notification
        /// moves the Thumbnail through its binding.
        /// </summary>
        private void IncreasePageClick( object sender, RoutedEventArgs e ) {
            if ( CurrentPage < PageCount ) {
                ShowPageLabel();
                CurrentPage++;
            }
        }
        /// <summary>
        /// Pages are 1-based, so page 1 is the lower limit.
        /// </summary>
        private void DecreasePageClick( object sender, RoutedEventArgs e ) {
            if ( CurrentPage > 1 ) {
                ShowPageLabel();
                CurrentPage--;
            }
        }
        /// <summary>
        /// Shows the label and restarts its hide countdown. Disabling and re-enabling the timer
        /// restarts its interval from zero, so each mouse move pushes the fade-out three seconds
        /// further away. The fade-in animation starts only when one is not already running, so
        /// continuous movement does not restart it on every event.
        /// </summary>
        private void ShowPageLabel() {
            lock ( AnimationMutex ) {
                if ( IsEnabled && File.Exists( FilePath ) ) {
                    ShowTimer.Enabled = false;
                    ShowTimer.Enabled = true;
                    if ( CurrentAnimation != AnimationState.FadeIn ) {
                        CurrentAnimation = AnimationState.FadeIn;
                        CurrentPageBorder.BeginAnimation( OpacityProperty, FadeIn, HandoffBehavior.SnapshotAndReplace );
                    }
                }
            }
        }
        /// <summary>
        /// Entering or moving over the preview keeps the label visible.
        /// </summary>
        private void PreviewGridMouseEnter( object sender, MouseEventArgs e ) {
            ShowPageLabel();
        }
        private void PreviewGridMouseMove( object sender, MouseEventArgs e ) {
            ShowPageLabel();
        }
        /// <summary>
        /// Opens Explorer with the shown file selected. The path is built from PathDirectory and
        /// PathFilename, so AlternativeFilePath takes precedence over FilePath here too.
        /// </summary>
        private void OpenPathMouseDown( object sender, MouseButtonEventArgs e ) {
            Process.Start( "explorer.exe", "/select,\"" + PathDirectory + "\\" + PathFilename + "\"" );
        }
        /// <summary>
        /// Opens the shown file through the shell with its associated application.
        /// </summary>
        private void OpenFileMouseDown( object sender, MouseButtonEventArgs e ) {
            Process.Start( PathDirectory + "\\" + PathFilename );
        }
        /// <summary>
        /// Counts pages by running a PdfModuleJob over FilePath and every appended file, each
        /// escaped and joined with semicolons. For example, a main file with two appended files
        /// gives three escaped names separated by two semicolons. Without a FilePath it returns at
        /// once and leaves PageCount unchanged.
        /// </summary>
        private void GetPageCount() {
            if ( String.IsNullOrWhiteSpace( FilePath ) ) return;
            PdfModuleJob JobPageCount = null;
            try {
                JobPageCount = new PdfModuleJob();
                string InputString = PdfModule.EscapeInputFilename( FilePath );
                if ( AppendPages != null && AppendPages.Count > 0 ) {
                    foreach ( var Page in AppendPages ) {
                        InputString += ";" + PdfModule.EscapeInputFilename( Page );
                    }
                }
                JobPageCount.SetProperty( AlvavexProperty.InputFilename, InputString );
                JobPageCount.SetProperty( AlvavexProperty.LicenseCompany, PdfLicenseUtils.GetLicenseCompany() );
                JobPageCount.SetProperty( AlvavexProperty.LicenseKey, PdfLicenseUtils.GetLicenseKey() );
                // Join options apply only when alignment is on, so the count follows the same flag
                // that the Thumbnail receives.
                if ( PartialDocumentAlignment ) {
                    JobPageCount.SetProperty( AlvavexProperty.InsertEmptyPageAtJoinHistoryIfUneven, "1" );
                    JobPageCount.SetProperty( AlvavexProperty.InsertEmptyPageOmitLast, "1" );
                    JobPageCount.SetProperty( AlvavexProperty.JoinHistory, "1" );
                }
                if ( !String.IsNullOrWhiteSpace( FilePassword ) ) {
                    JobPageCount.SetProperty( AlvavexProperty.EncryptDocumentPassword, FilePassword );
                }
                JobPageCount.Execute();
                PageCount = JobPageCount.GetPropertyAsLong( AlvavexProperty.PageCount, 1 );
            } catch {
                PageCount = 1;
            } finally {
                if ( JobPageCount != null ) JobPageCount.Dispose();
            }
            // Raised on both success and failure, because PageCount has no notification of its
            // own.
            OnPropertyChanged( "PageCount" );
        }
    }
}
