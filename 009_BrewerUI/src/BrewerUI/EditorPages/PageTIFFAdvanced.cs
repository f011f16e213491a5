/*
 * Hosts the TIFF advanced settings page: the view model passed in becomes the DataContext for the
 * XAML bindings and also supplies the page title.
 */
namespace BrewerUI.EditorPages
{
    using System.Windows.Controls;
    using Localization;

    /// <summary>
    /// Interaction logic for PageTIFFAdvanced.xaml
    /// </summary>
    public partial class PageTIFFAdvanced : UserControl, ProfileEditor.IProfilePage
    {
        private ProfileSettingsTIFFAdvancedViewModel VM;

        public PageTIFFAdvanced(ProfileSettingsTIFFAdvancedViewModel VM)
        {
            this.VM = VM;
            DataContext = VM;
            InitializeComponent();
        }

        public string LocalizedTitle => VM.LocalizedTitle;
    }
}
