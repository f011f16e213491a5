/*
 * Code-behind for the page-numbering settings page, which binds entirely to the page-number view
 * model passed to its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BrewerUI.Profiles;
using BrewerUI.Utils;
using FontFamily = System.Drawing.FontFamily;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Logical interaction for PagePageNumber.xaml
    /// </summary>
    public partial class PagePageNumber : UserControl, ProfileEditor.IProfilePage
    {
        public PagePageNumber(ProfileSettingsPageNumberViewModel ViewModel)
        {
            DataContext = ViewModel;
            InitializeComponent();
        }

        /// <summary>
        /// Reads the title through DataContext, so it throws if DataContext is replaced by an
        /// object of another type.
        /// </summary>
        public string LocalizedTitle => (DataContext as ProfileSettingsPageNumberViewModel).LocalizedTitle;
    }
}
