/*
 * Page for the hybrid output card, bound to its view model. After InitializeComponent,
 * ProxyFrameworkElement.Builder receives the HintMessage field by reference, the control name and
 * UpdateHint. UpdateHint copies HintMessage.Content into the hint box, so it needs HintMessage
 * assigned and the named control created.
 */
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Lógica de interacción para PageHybrid.xaml
    /// </summary>
    public partial class PageHybrid : UserControl, IProfilePage
    {
        public string LocalizedTitle
        {
            get { return VM.LocalizedTitle; }
        }
        private ProxyFrameworkElement HintMessage;
        private ProfileSettingsHybridViewModel VM;

        public PageHybrid(ProfileSettingsHybridViewModel VM)
        {
            this.VM = VM;
            this.DataContext = this.VM;
            InitializeComponent();
            ProxyFrameworkElement.Builder(ref HintMessage, "ProfileHybridHint", UpdateHint, true);
        }

        private void UpdateHint()
        {
            ProfileHybridHint.CustomContent = HintMessage.Content;
        }
    }
}
