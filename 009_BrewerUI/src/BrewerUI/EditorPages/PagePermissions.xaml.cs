/*
 * Binds the PDF permissions page to its view model. Execute acts as a pre-action that warns when
 * the view model reports the PDF version is not the best one. usedAsPostOption switches the page
 * to a reduced layout, and visibility changes are passed on to the hint source.
 */
namespace BrewerUI.EditorPages
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Localization;

    /// <summary>
    /// Interaction logic for PagePermissions.xaml
    /// </summary>
    public partial class PagePermissions : UserControl, ProfileEditor.IPreAction, IPostOptionInterface, ProfileEditor.IProfilePage
    {
        private ProxyFrameworkElement HintMessage;
        ProfileSettingsPermissionsViewModel VM;

        private void UpdateHint()
        {
            ProfileSecuritHint.CustomContent = HintMessage.Content;
        }

        public PagePermissions(ProfileSettingsPermissionsViewModel ViewModel)
        {
            VM = ViewModel;
            DataContext = VM;
            InitializeComponent();
            ProxyFrameworkElement.Builder(ref HintMessage, Strings.PagePermissionsRestrictions(), UpdateHint, true);
            RightsPanel.Visibility = VM.PdfSecurityPermissionsVisibility ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Each read returns a new async lambda; as an Action it cannot be awaited, so the caller
        /// carries on once the lambda reaches its await. The message formats CurrentPDFVersion into
        /// the PreAction_Warning1 template.
        /// </summary>
        public Action<Window> Execute => new Action<Window>(async (Window) =>
        {
            if (!VM.UsingBestVersion)
                await Alvavex.UI.Neo.DialogOverlay.ShowInformationMessage(Window as Alvavex.UI.Neo.WindowNeo, string.Format((string)PublicVoidProxyElements.Peek(Strings.PreAction_Warning1()), VM.CurrentPDFVersion), (string)PublicVoidProxyElements.Peek(Strings.Note()), null, null, null);
            return;
        });

        public void usedAsPostOption()
        {
            VM.SetLockedInfoFromUsedProfile();
            // Recomputes the rights panel's visibility, which the constructor first set from
            // PdfSecurityPermissionsVisibility.
            RightsPanel.Visibility = VM.FetchSecurityPermissionsVisibility() ? Visibility.Visible : Visibility.Collapsed;
            ProfilePermissionsTitlePostOptions.Visibility = Visibility.Visible;
            // Hides the password prompt, hint, owner label and password-match text, shows the
            // post-option title and enables the password box through the view model.
            ProfileSecurityAskForPasswordPanel.Visibility = Visibility.Collapsed;
            ProfileSecuritHint.Visibility = Visibility.Collapsed;
            ProfileSecurityOwnerLabel.Visibility = Visibility.Collapsed;
            ProfileSecurityOwnerLabel.IsEnabled = false;
            ProfilePasswordSame.Visibility = Visibility.Collapsed;
            ProfilePasswordSame.IsEnabled = false;
            VM.IsEnabledPasswordBox = true;
        }

        private void PageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            HintMessage.IsVisible = IsVisible;
        }

        public string LocalizedTitle => VM.LocalizedTitle;
    }
}
