/*
 * Hosts one post-save option page inside a shared frame and drives the saving workflow from its
 * buttons. setControl swaps the page through PostOptionsViewModel.OptionContent and shows or hides
 * the footer, save, update and skip buttons according to the page's type. Save and skip report the
 * current state to SavingWorkflow. Cancel either returns to profile selection or, while an update
 * downloads, stops it and moves on. DownloadingUpdate is the state shared between the update and
 * cancel handlers.
 */
using System.Windows;
using System.Windows.Controls;
using ProgressForm;

namespace BrewerUI
{
    internal class PostOptionsViewModel : ViewModelBase
    {
        public PostOptionsViewModel()
        {
        }

        private System.Windows.Controls.UserControl content_;
        public System.Windows.Controls.UserControl OptionContent
        {
            get
            {
                return content_;
            }
            set
            {
                content_ = value;
                // Raising the change lets the view bound to OptionContent replace the displayed
                // page.
                OnPropertyChanged("OptionContent");
            }
        }
    }

    /// <summary>
    /// Interaction logic for PostOptions.xaml
    /// </summary>
    public partial class PostOptions : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set when the control is loaded; the cancel path that does not stop a download depends on
        /// it.
        /// </summary>
        private MainWindow ParentWindow;
        private SavingWorkflow workflow_;
        private SettingsConnector connector_;
        private PostOptionsViewModel viewModel_;
        private bool DownloadingUpdate;

        public PostOptions(SavingWorkflow workflow, SettingsConnector connector, UserControl control)
        {
            this.connector_ = connector;
            this.workflow_ = workflow;
            this.viewModel_ = new PostOptionsViewModel();
            this.DataContext = viewModel_;
            this.DownloadingUpdate = false;

            InitializeComponent();

            setControl(control);
            TheHeader.SetConnector(connector);
        }

        public void commitChanges()
        {
            // Only the FatturaPA page has edits to commit; other pages are left alone.
            if (viewModel_.OptionContent is PostOptionFatturaPA)
                ((PostOptionFatturaPA)viewModel_.OptionContent).commitChanges();
        }

        public void setControl(UserControl control)
        {
            //nascondo footer x pagina actions
            if (control is PostOptionShowActions)
            {
                Footer.Visibility = Visibility.Collapsed;
            }
            else
            {
                Footer.Visibility = Visibility.Visible;
            }

            // Only these two cases touch SaveButton and UpdateButton, so for other pages those
            // buttons keep whatever visibility they already had.
            if (control is PostOptionUpdate)
            {
                SaveButton.Visibility = Visibility.Hidden;
                UpdateButton.Visibility = Visibility.Visible;
            }
            else if (control is PostOptionHybrid)
            {
                SaveButton.Visibility = Visibility.Hidden;
            }

            if (control is PostOptionFatturaPA)
            {
                ButtonSkip.Visibility = Visibility.Hidden;
            }
            else
            {
                //default
                ButtonSkip.Visibility = Visibility.Visible;
            }

            viewModel_.OptionContent = control;
        }

        private void PostOptionsLoaded(object sender, RoutedEventArgs e)
        {
            ParentWindow = Window.GetWindow(this) as MainWindow;
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // The flag is cleared here so that ButtonUpdateClick, when it resumes after its await,
            // sees the cancel and returns without opening the file or advancing the state a second
            // time.
            if (DownloadingUpdate)
            {
                // stop the download
                connector_.execute("stopdownload");
                DownloadingUpdate = false;
                // and skip to next option
                workflow_.stateAccomplished();
            }
            else
            {
                ParentWindow.NavigateToProfileSelection(workflow_, false);
            }
        }

        private void ButtonSaveClick(object sender, RoutedEventArgs e)
        {
            workflow_.stateAccomplished();
        }

        private void ButtonSkipClick(object sender, RoutedEventArgs e)
        {
            workflow_.stateSkipped();
        }

        public async void ButtonUpdateClick(object sender, RoutedEventArgs e)
        {
            this.DownloadingUpdate = true;
            UpdateButton.Visibility = Visibility.Hidden;
            ButtonSkip.Visibility = Visibility.Hidden;

            // Cancel can run while this awaits, since the handler yields to the UI thread.
            await PostOptionUpdate.StartDownload(this.viewModel_.OptionContent as PostOptionUpdate, this.connector_);

            if (!this.DownloadingUpdate)
                return;

            // Past this point the download finished without being cancelled. Cancel is hidden, the
            // downloaded file is opened with its associated program, and the state is marked
            // accomplished.
            ButtonCancel.Visibility = Visibility.Hidden;

            // apri file col programma associato
            System.Diagnostics.Process.Start(connector_.getProperty("update:response:downloadedfile"));

            // go to subsequent state
            workflow_.stateAccomplished();
        }
    }
}
