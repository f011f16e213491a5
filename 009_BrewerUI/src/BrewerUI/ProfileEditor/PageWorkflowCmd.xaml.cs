/*
 * Hosts the edit page for a run-a-program step. Its DataContext is the WorkflowCmdViewModel passed
 * in, and the title is read back from that model on every call.
 */
using BrewerUI.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    /// <summary>
    /// Interaction logic for PageWorkflowCmd.xaml
    /// </summary>
    public partial class PageWorkflowCmd : UserControl, IProfilePage {
        public PageWorkflowCmd(WorkflowCmdViewModel Model) {
            DataContext = Model;

            InitializeComponent();
        }

        public String LocalizedTitle { get { return (DataContext as WorkflowCmdViewModel).LocalizedTitle; } }
    }
}
