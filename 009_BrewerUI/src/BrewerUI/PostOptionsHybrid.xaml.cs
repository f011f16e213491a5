/*
 * Offers candidate source files for a hybrid PDF and records the one the user picks. The view
 * model has the connector detect hybrid files unless a flag shows detection already ran. It then
 * turns the semicolon-separated result into entries with a name and an icon. Picking a proposal or
 * browsing for a file writes the path into the job configuration and tells the saving workflow
 * this step is done.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace BrewerUI
{
    public class HybridFileModel
    {
        public string SourceFile { get; set; } = "";
        private BitmapSource fileIcon_ = null;

        public HybridFileModel(string File)
        {
            this.SourceFile = File;
        }

        public string SourceFileName
        {
            get { return System.IO.Path.GetFileName(SourceFile); }
        }

        /// <summary>
        /// The icon is fetched on first read and kept in fileIcon_; a null result is fetched again
        /// on the next read.
        /// </summary>
        public BitmapSource ImageFileIcon
        {
            get
            {
                if (this.fileIcon_ == null)
                    this.fileIcon_ = getFileIcon(this.SourceFile);
                return this.fileIcon_;
            }
        }

        private BitmapSource getFileIcon(string path)
        {
            string extension = System.IO.Path.GetExtension(path);
            return pinvoke.user32.getIcon(path, true);
        }
    }


    class PostOptionHybridViewModel : ViewModelBase
    {

        public ObservableCollection<HybridFileModel> HybridFiles { get; set; } = new ObservableCollection<HybridFileModel>();

        public PostOptionHybridViewModel(SettingsModel model)
        {
            this.model_ = model;
            var Connector = model.Connector;
            // Detection is skipped when the connector reports that it has already been executed.
            if (Connector.getProperty("other:DetectHybridFileExecuted") != "1")
                Connector.execute("detecthybridfile");
            // Blank parts are skipped, so "a.docx;;b.odt;" yields two entries.
            var files = Connector.getProperty("other:HybridFiles").Split(';');
            foreach (var file in files)
            {
                if (!String.IsNullOrWhiteSpace(file))
                    this.HybridFiles.Add(new HybridFileModel(file));
            }
        }

        public Visibility HasProposalsVisibility
        {
            get { return (this.HybridFiles.Count > 0 ? Visibility.Visible : Visibility.Collapsed); }
        }

        private SettingsModel model_;
    }

    public partial class PostOptionHybrid : UserControl
    {
        public PostOptionHybrid(SettingsModel model, SavingWorkflow workflow)
        {
            this.DataContext = new PostOptionHybridViewModel(model);
            this.Connector = model.Connector;
            this.Workflow = workflow;
            InitializeComponent();
        }

        private SettingsConnector Connector;
        private SavingWorkflow Workflow;

        private void ProposedFileClick(object sender, RoutedEventArgs e)
        {
            var btn = (sender as Button);
            // Each proposal button carries the HybridFileModel it was generated from as its data
            // context.
            var proposedFile = btn.DataContext as HybridFileModel;
            Connector.setProperty(new String[] { "Job", "Configuration", "HybridPdfSourceFilename" }, proposedFile.SourceFile);
            Workflow.stateAccomplished();
            return;
        }

        private void BrowseSourceFileClick(object sender, RoutedEventArgs e)
        {
            var filePath = UIHelper.ExploreFile();
            // Uses the same configuration key as a proposed file, so both choices end the step the
            // same way.
            Connector.setProperty(new String[] { "Job", "Configuration", "HybridPdfSourceFilename" }, filePath);
            Workflow.stateAccomplished();
            return;
        }
    }
}
