/*
 * Page for the embedded post-processing commands card. Its DataContext is the
 * WorkflowEmbeddedCommands view model, which LocalizedTitle reads back by casting.
 */
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Lógica de interacción para PageWorkflowEmbeddedCommands.xaml
    /// </summary>
    public partial class PageWorkflowEmbeddedCommands : UserControl, IProfilePage
    {
        public PageWorkflowEmbeddedCommands(WorkflowEmbeddedCommands ViewModel)
        {
            this.DataContext = ViewModel;
            InitializeComponent();
        }

        public string LocalizedTitle
        {
            get { return (this.DataContext as WorkflowEmbeddedCommands).LocalizedTitle; }
        }

        /// <summary>
        /// On .NET Framework, Process.Start hands the address to the shell, which opens the
        /// tutorial page in the default browser.
        /// </summary>
        private void ELearningClick(object sender, RoutedEventArgs e)
        {
            Process.Start("https://tutorial-pdfbrewer.helpjuice.com/es/17-comandos-post-procesado-del-documento-de-salida/1773-script-embebido");
        }
    }
}
