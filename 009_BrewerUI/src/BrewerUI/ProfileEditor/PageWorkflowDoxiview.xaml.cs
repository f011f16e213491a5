/*
 * Shows the Doxiview page bound to the given view model and takes its title from that model. A
 * click on the link button starts a process on the link text held in settings.
 */
using BrewerUI.Properties;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    /// <summary>
    /// Interaction logic for PageWorkflowDoxiview.xaml
    /// </summary>
    public partial class PageWorkflowDoxiview : UserControl, IProfilePage {
        public PageWorkflowDoxiview(WorkflowDoxiviewViewModel VM) {
            DataContext = VM;

            InitializeComponent();
        }

        private void LinkClick(object sender, RoutedEventArgs e) {
            Process.Start( Settings.Default.LinkDoxiviewGithub );
        }

        public string LocalizedTitle { get { return (DataContext as WorkflowDoxiviewViewModel).LocalizedTitle; } }
    }
}
