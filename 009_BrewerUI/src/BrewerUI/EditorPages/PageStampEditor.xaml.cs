/*
 * The page that edits one stamp (its text, transparency and orientation) through a
 * StampEditorViewModel; Done goes back to the stamps page.
 */
using System.Windows;
using System.Windows.Controls;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public partial class PageStampEditor : UserControl, IProfilePage
    {
        private readonly NavigatorHelper.GoBackAction GoBack;

        public PageStampEditor(Stamp Stamp, NavigatorHelper.GoBackAction GoBack)
        {
            this.GoBack = GoBack;
            DataContext = new StampEditorViewModel(Stamp);
            InitializeComponent();
        }

        private void DoneClick(object sender, RoutedEventArgs e)
        {
            GoBack?.Invoke();
        }

        public string LocalizedTitle => (DataContext as ViewModelBase).LocalizedTitle;
    }
}
