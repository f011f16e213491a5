/*
 * Code-behind for the attachments settings page. It binds to the attachments view model and
 * forwards visibility updates and the XRechnung flag to its AttachmentsBlock control.
 */
using System.Windows.Controls;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Logical interaction for PageAttachments.xaml
    /// </summary>
    public partial class PageAttachments : UserControl, ProfileEditor.IProfilePage
    {
        public PageAttachments(ProfileSettingsAttachmentsViewModel VModel)
        {
            DataContext = VModel;
            InitializeComponent();
        }

        public void UpdateBlockVisibility()
        {
            AttachmentsBlock.UpdateVisibility();
        }
        /// <summary>
        /// Reads and writes straight through to AttachmentsBlock.XRechnungUsed; no value is kept
        /// here.
        /// </summary>
        public bool XRechungUsed { get { return AttachmentsBlock.XRechnungUsed; } set { AttachmentsBlock.XRechnungUsed = value; } }

        public string LocalizedTitle => (DataContext as ProfileSettingsAttachmentsViewModel).LocalizedTitle;
    }
}
