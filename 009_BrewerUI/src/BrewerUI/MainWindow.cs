/*
 * Hosts a two-stage save dialog whose content, held by the view model, is swapped between a
 * profile selection control and a post-options control. Each navigation sets the content first,
 * then calls ShowDialog only when the window is hidden, so the first call blocks until the dialog
 * closes and later calls only swap content. Both controls share the profile manager.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace BrewerUI
{
    public partial class MainWindow : MahApps.Metro.Controls.MetroWindow
    {
        private ProfileManager manager_;
        private MainWindowViewModel vm_;
        public MainWindow(ProfileManager manager)
        {
            manager_ = manager;
            vm_ = new MainWindowViewModel();
            DataContext = vm_;

            InitializeComponent();

            Alvavex.UI.ImageColorSchemeConverter converter = new Alvavex.UI.ImageColorSchemeConverter();
            Icon = (ImageSource)converter.Convert(null, null, "Resources/brewer_256.png|#FFFFFFFF||1", null);
        }

        public void dispose()
        {
            manager_.dispose();
        }
        internal bool NavigateToProfileSelection(SavingWorkflow workflow, bool isFake = false)
        {
            workflow.setState(SavingState.SelectProfile);
            vm_.ContentWindow = new ProfileSelection(manager_, workflow, isFake);
            if (!IsVisible)
            {
                bool? open = ShowDialog();
                // A null or false result both count as not confirmed.
                if (open != true)
                {
                    return false;
                }
            }
            // When the window is already visible, the content is swapped and true is returned
            // without waiting.
            return true; 
        }
        internal void commitPostActions()
        {
            // Nothing is committed unless the post-options page is showing.
            if(vm_.ContentWindow is PostOptions)
            {
                (vm_.ContentWindow as PostOptions).commitChanges();
            }
        }

        internal void NavigateToPostOptionsAsync(System.Windows.Controls.UserControl control, SavingWorkflow workflow)
        {
            // An existing PostOptions is reused, and only its hosted control is replaced.
            if (vm_.ContentWindow is PostOptions)
            {
                (vm_.ContentWindow as PostOptions).setControl(control);
            }
            else
            {
                vm_.ContentWindow = new PostOptions(workflow, manager_.Connector, control);
            }
            if (!IsVisible)
            {
                ShowDialog();
            }
        }
    }
}
