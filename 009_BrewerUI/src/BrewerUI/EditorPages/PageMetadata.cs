/*
 * Code-behind for the metadata page: every field is bound in XAML to the view model passed in, and
 * the title is read back from DataContext on each call, so no field is kept.
 */
using System.Windows.Controls;
using BrewerUI.ProfileEditor;
using static BrewerUI.UIHelper;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Interaction logic for PageMetadata.xaml
    /// </summary>
    public partial class PageMetadata : UserControl, IProfilePage
    {
        public PageMetadata(ProfileSettingsMetadataViewModel ViewModel)
        {
            DataContext = ViewModel;
            InitializeComponent();
        }

        // INTERFACE: IProfilePage ////////////////////////////////////////////
        public string LocalizedTitle
        {
            get { return (DataContext as ProfileSettingsMetadataViewModel).LocalizedTitle; }
        }
    }
}
