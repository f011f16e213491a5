/*
 * Hosts two cover/footer blocks on one page bound to the supplements view model, and refreshes
 * both on request.
 */
namespace BrewerUI.EditorPages
{
    using Alvavex.UI.Neo;
    using BrewerUI.ProfileEditor;
    using System.Windows;
    using System.Windows.Controls;

    public partial class PageSupplements : UserControl, IProfilePage
    {
        public string LocalizedTitle
        {
            get
            {
                return (this.DataContext as ProfileSettingsSupplementsViewModel).LocalizedTitle;
            }
        }

        public PageSupplements(ProfileSettingsSupplementsViewModel VModel)
        {
            this.DataContext = VModel;
            this.InitializeComponent();
        }

        /// <summary>
        /// Lets callers refresh both blocks at once, always the cover block first and then the
        /// footer block.
        /// </summary>
        public void UpdateBlockVisibility()
        {
            CoverBlock.UpdateVisibility();
            FooterBlock.UpdateVisibility();
        }
    }
}
