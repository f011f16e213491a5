/*
 * Hosts the mail page bound to WorkflowMailViewModel and lets the user check that a mail client
 * can be opened.
 */
using BrewerUI.Properties;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    /// <summary>
    /// Interaction logic for PageWorkflowMail.xaml
    /// </summary>
    public partial class PageWorkflowMail : UserControl, IProfilePage {
        public PageWorkflowMail(WorkflowMailViewModel VM) {
            DataContext = VM;

            InitializeComponent();
        }

        /// <summary>
        /// Asks the view model's connector to run the open-mail-client command named in settings. A
        /// false result shows a localized error overlay on the owning window.
        /// </summary>
        private void ProfileActionVisibleEmail_Click(object sender, RoutedEventArgs e) {
            if (!((DataContext as WorkflowMailViewModel).Connector.execute(Settings.Default.TryOpenEmailClient)) ) {
                Alvavex.UI.Neo.DialogOverlay.ShowErrorMessage(Window.GetWindow(this) as Alvavex.UI.Neo.WindowNeo,
                    Localization.PublicVoidProxyElements.Peek(IntString.eError),
                    Localization.PublicVoidProxyElements.Peek(IntString.HelpMessage38));
            }
        }

        public string LocalizedTitle { get { return (DataContext as WorkflowMailViewModel).LocalizedTitle; } }
    }
}
