/*
 * Page for the ICC colour management card. Its DataContext is set before InitializeComponent so
 * the CMYKActive binding resolves on load, and LocalizedTitle casts it back, which needs that view
 * model still in place.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    using Localization;
    using ProfileEditor;

    /// <summary>
    /// Lógica de interacción para PageColorManagement.xaml
    /// </summary>
    public partial class PageColorManagement : UserControl, IProfilePage
    {
        public PageColorManagement(ProfileSettingsColorManagementViewModel VM)
        {
            this.DataContext = VM;
            InitializeComponent();
        }

        public string LocalizedTitle
        {
            get { return (this.DataContext as ProfileSettingsColorManagementViewModel).LocalizedTitle; }
        }
    }
}
