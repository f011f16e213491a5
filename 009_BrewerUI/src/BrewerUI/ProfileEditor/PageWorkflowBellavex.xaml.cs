/*
 * Builds the filing page around its workflow view model, passing the model's settings to the
 * filing block and starting a fixed target through the shell when the more-about button is
 * clicked.
 */
using System.Diagnostics;
using System.Security.RightsManagement;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using BrewerUI.Localization;
using Alvavex.UI.CommonStyle;
using static Alvavex.UI.CommonStyle.GenericExtensions;
using Alvavex.UI.Neo;

namespace BrewerUI.ProfileEditor
{
    public partial class PageWorkflowBellavex : UserControl, IProfilePage
    {
        public PageWorkflowBellavex(WorkflowBellavexViewModel VM)
        {
            DataContext = VM;
            InitializeComponent();

            // The block exists only after InitializeComponent, so the model is set after that
            // call.
            BellavexBlock.SetModel(VM.SettingsModel);
        }

        public string LocalizedTitle => (DataContext as WorkflowBellavexViewModel).LocalizedTitle;

        private void LinkClick(object sender, RoutedEventArgs e)
        {
            Process.Start(Proxy.eZ);
        }
    }
}
