/*
 * Hosts the printer page, whose printer and duplex combos bind to the WorkflowPrinterViewModel set
 * as DataContext; the title comes from that model.
 */
using BrewerUI.Properties;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    /// <summary>
    /// Interaction logic for PageWorkflowPrinter.xaml
    /// </summary>
    public partial class PageWorkflowPrinter : UserControl, IProfilePage {
        public PageWorkflowPrinter(WorkflowPrinterViewModel VM) {
            DataContext = VM;

            InitializeComponent();
        }

        public string LocalizedTitle { get { return (DataContext as WorkflowPrinterViewModel).LocalizedTitle; } }
    }
}
