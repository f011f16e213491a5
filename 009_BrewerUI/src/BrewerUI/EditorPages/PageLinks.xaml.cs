/*
 * Code-behind for a profile-editor page. The links view model becomes the DataContext, the color
 * button edits its Background through a color dialog helper, and clicked hyperlinks are handed to
 * the operating system instead of navigating inside the page.
 */
using BrewerUI.ProfileEditor;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    public partial class PageLinks : UserControl, IProfilePage
    {
        ProfileSettingsLinksViewModel VM;
        public PageLinks(ProfileSettingsLinksViewModel VM)
        {
            this.VM = VM;
            this.DataContext = VM;
            InitializeComponent();
        }

        private void Button_Click_Color(object sender, RoutedEventArgs e)
        {
            System.Windows.Media.Color color = VM.Background;
            VM.Background = UIHelper.AskForColor(color, this);
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Starts the link's absolute URI through Process.Start.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled keeps the Hyperlink from also trying to navigate by
            // itself.
            e.Handled = true;
        }
        public string LocalizedTitle
        {
            get
            {
                return VM.LocalizedTitle;
            }
        }
    }

}
