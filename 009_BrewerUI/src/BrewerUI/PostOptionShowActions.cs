/*
 * The last step of "save and share": the document just saved, with the actions on it (open it,
 * show its folder).
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using BrewerUI.Localization;

namespace BrewerUI
{
    public partial class PostOptionShowActions : UserControl
    {
        private readonly string File;

        public PostOptionShowActions(SettingsConnector Connector)
        {
            InitializeComponent();
            File = Path.Combine(Connector.getProperty("Job/Configuration/DestinationDirectory"), Connector.getProperty("Job/Configuration/DestinationFilename"));
            PostOptionsShowActionsFile.Text = File;
            PostOptionsShowActionsOpen.Content = (string)PublicVoidProxyElements.Peek("PostOptionsShowActionsOpen");
            PostOptionsShowActionsFolder.Content = (string)PublicVoidProxyElements.Peek("PostOptionsShowActionsFolder");
        }

        private void OpenClick(object sender, RoutedEventArgs e)
        {
            Process.Start(File);
        }

        private void FolderClick(object sender, RoutedEventArgs e)
        {
            Process.Start("explorer.exe", "/select,\"" + File + "\"");
        }
    }
}
