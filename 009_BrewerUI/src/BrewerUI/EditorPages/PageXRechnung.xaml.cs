/*
 * The XRechnung settings page, bound to its card view model.
 */
using System.Windows.Controls;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public partial class PageXRechnung : UserControl, IProfilePage
    {
        public PageXRechnung(ProfileSettingsXRechnungViewModel VM)
        {
            DataContext = VM;
            InitializeComponent();
        }

        public string LocalizedTitle => (DataContext as ProfileSettingsXRechnungViewModel).LocalizedTitle;
    }
}
