/*
 * The PDF compression settings page, bound to its card view model.
 */
using System.Windows.Controls;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public partial class PagePDFCompress : UserControl, IProfilePage
    {
        public PagePDFCompress(ProfileSettingsCompressionViewModel VM)
        {
            DataContext = VM;
            InitializeComponent();
        }

        public string LocalizedTitle => (DataContext as ProfileSettingsCompressionViewModel).LocalizedTitle;
    }
}
