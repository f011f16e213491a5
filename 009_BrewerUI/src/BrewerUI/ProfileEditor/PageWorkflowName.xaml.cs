/*
 * Shows the workflow name page. The view model is bound and stored before InitializeComponent,
 * then the macro block is set up for save-file macros over the model's connector. The page title
 * is read from the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Alvavex.UI.Neo;
using BrewerUI.Localization;

namespace BrewerUI.ProfileEditor
{
    /// <summary>
    /// Interaction logic for PageWorkflowName.xaml
    /// </summary>
    public partial class PageWorkflowName : UserControl, IProfilePage
    {
        public PageWorkflowName(WorkflowNameViewModel VM)
        {
            DataContext = VM;
            this.VM = VM;
            InitializeComponent();
            MacroBlock.SetupPredefinedMacroBlock(MyMacroBlockType.SaveFile, VM.Model.Connector);
        }

        public string LocalizedTitle
        {
            get
            {
                return VM.LocalizedTitle;
            }
        }

        private WorkflowNameViewModel VM;
    }
}
