/*
 * The ZUGFeRD settings page, bound to its card view model.
 */
using System.Windows.Controls;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public partial class PageZugferd : UserControl, IProfilePage
    {
        public PageZugferd(ProfileSettingsZugferdViewModel VM)
        {
            DataContext = VM;
            InitializeComponent();
        }

        public string LocalizedTitle => (DataContext as ProfileSettingsZugferdViewModel).LocalizedTitle;
    }
}
